/*
 * Ballista projectile: its first collision plays the struck object's sound, and on the next
 * physics step it subtracts Damage from that object's health, briefly spawns ReplacedObject for
 * 1.5 seconds and destroys itself.
 */
using UnityEngine;

public class BallistaBallScript : MonoBehaviour {

    private GameObject Block;

    [Tooltip("Ball damage")]
    public float Damage;

    [Tooltip("Replaced object")]
    public GameObject ReplacedObject;

    private void OnCollisionEnter(Collision collision)
    {
        Block = collision.gameObject;
        if (Block.transform.gameObject.GetComponent<AudioSource>() != null)
        {
            Block.transform.gameObject.GetComponent<AudioSource>().Play();
        }
    }

    private void FixedUpdate()
    {
        // Processing here rather than in OnCollisionEnter destroys the bolt after exactly one hit,
        // even on objects without health.
        if (Block != null)
        {
            var hscr = Block.GetComponent<ObjectHealthScript>();
            if (hscr != null)
            {
                hscr.Health -= Damage;
            }
            Block = null;
            if (ReplacedObject != null)
            {
                var obj = Instantiate(ReplacedObject, transform.position, transform.rotation) as GameObject;
                Destroy(obj, 1.5f);
            }
            Destroy(gameObject);
        }
    }
}
