/*
 * A crate that explodes 3 seconds after SetFire becomes true. Update starts the wick animation and
 * sparks once, with active sparks marking it as lit; when the timer expires it damages every Enemy
 * or Border collider within ExplosionRadius, lights nearby crates marked ItsTNT so explosions
 * chain, sets defeat if the Player is in range, spawns a one-second explosion effect and destroys
 * itself.
 */
using UnityEngine;

public class TNTScript : MonoBehaviour {

    public bool SetFire;
    public GameObject SparksEffect;
    private float ExplosionTime;
    public float ExplosionRadius = 5;
    public float Damage;
    public GameObject ExplosionEffect;
	// Use this for initialization
	void Start () 
    {
        SparksEffect.SetActive(false);
        // A time far in the future keeps the explosion check false until the crate is lit.
        ExplosionTime = 999999;
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Active sparks mark the crate as lit, so setting SetFire again later does not restart the
        // 3-second timer.
        if (SetFire && !SparksEffect.activeSelf)
        {
            GetComponent<Animator>().SetBool("isFireWick", true);
            SparksEffect.SetActive(true);
            ExplosionTime = Time.time + 3;
        }
        if (Time.time > ExplosionTime)
        {
            Collider[] colliders = Physics.OverlapSphere(transform.position, ExplosionRadius);
            for(int i = 0; i < colliders.Length; i++)
            {
                GameObject obj = colliders[i].gameObject;
                if (obj.tag == "Enemy" || obj.tag == "Border")
                {
                    ObjectHealthScript Health = obj.GetComponent<ObjectHealthScript>();
                    if (Health != null)
                    {
                        Health.Health -= Damage;
                    }
                    if(obj.GetComponent<ObjectHealthScript>() != null && obj.GetComponent<ObjectHealthScript>().ItsTNT)
                    {
                        // Lighting a neighbour starts its own 3-second fuse, so chained crates go
                        // off one after another rather than all at once.
                        obj.GetComponent<TNTScript>().SetFire = true;
                    }
                }
                else if(obj.tag == "Player")
                {
                    //Damage destructive player
                    GameController.isDefeat = true;
                }
            }
            GameObject effect = Instantiate(ExplosionEffect,transform.position,transform.rotation) as GameObject;
            Destroy(effect,1);
            Destroy(gameObject);
        }
	}
}
