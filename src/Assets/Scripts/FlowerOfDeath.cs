/*
 * A seed is thrown forward, lands, grows and is then replaced by FlowerOfDeathPrefab. Start
 * detaches it from its launcher, removes the launcher and gives it an impulse. On landing it
 * either plants, by removing its own rigidbody and showing a sprout, or breaks into debris when
 * the spot is crowded. Update treats the missing rigidbody as the planted state and grows the
 * sprout, then the leaves, until the prefab is spawned and GameController.FlowerOfDeathCount is
 * raised.
 */
using UnityEngine;

public class FlowerOfDeath : MonoBehaviour
{
    public GameObject DebrisEffect;

    public GameObject Sprout;
    public GameObject Leafs;
    public GameObject FlowerOfDeathPrefab;

    private Quaternion BaseRotation;
    /// <summary>
    /// Random per seed, so flowers finish growing at different times.
    /// </summary>
    private float GrowthRate;

    // Use this for initialization
    void Start()
    {
        GrowthRate = Random.Range(0.25f, 0.35f);
        Sprout.transform.localScale = Vector3.zero;
        Leafs.transform.localScale = Vector3.zero;
        Sprout.SetActive(false);
        Leafs.SetActive(false);
        // The parent's rotation is stored before detaching so the sprout can later stand upright
        // with it.
        BaseRotation = transform.parent.transform.rotation;
        Destroy(transform.parent.gameObject, 0.1f);
        transform.parent = null;
        GetComponent<Rigidbody>().AddForce(transform.forward * 5f, ForceMode.Impulse);
    }

    // Update is called once per frame
    void Update()
    {
        Rigidbody rgb = GetComponent<Rigidbody>();
        // The rigidbody is removed only when the seed plants, so its absence marks the growing
        // phase.
        if (rgb == null)
        {
            // Disabling the renderer makes the seed-to-debris swap happen once.
            if (GetComponent<Renderer>().enabled)
            {
                GetComponent<Renderer>().enabled = false;
                var obj = Instantiate(DebrisEffect, transform.position, transform.rotation) as GameObject;
                Destroy(obj, 2);
            }
            // Each frame closes deltaTime * GrowthRate of the gap to full scale, so growth slows
            // as it nears 1, e.g. about 26% of the gap per second at rate 0.3.
            Sprout.transform.localScale = Vector3.Lerp(Sprout.transform.localScale, Vector3.one, Time.deltaTime * GrowthRate);
            // Leaves appear only once the sprout passes 0.6 scale.
            if (Sprout.transform.localScale.x > 0.6f)
            {
                Leafs.SetActive(true);
                Leafs.transform.localScale = Vector3.Lerp(Leafs.transform.localScale, Vector3.one, Time.deltaTime * GrowthRate);
            }
            // At 0.99 leaf scale the seed is replaced by the full flower prefab.
            if (Leafs.transform.localScale.x > 0.99f)
            {
                Instantiate(FlowerOfDeathPrefab, Sprout.transform.position, Sprout.transform.rotation);
                Destroy(gameObject);
                GameController.FlowerOfDeathCount++;
            }
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        AudioSource asrc = GetComponent<AudioSource>();
        if (asrc != null && asrc.enabled)
        {
            asrc.Play();
        }
        // Only contacts with objects below y = -0.3, while the game is neither won nor lost, count
        // as landing.
        if (collision.gameObject.transform.position.y < -0.3f && !GameController.isDefeat && !GameController.isVictory)
        {
            var cols = Physics.OverlapSphere(transform.position, 1.5f);
            // Fewer than 3 colliders within 1.5 units, counting the seed and the ground it hit,
            // leaves room to plant.
            if (cols.Length < 3)
            {//virág esik a földre
                GetComponent<Collider>().enabled = false;
                Destroy(gameObject.GetComponent("Rigidbody"));
                Sprout.SetActive(true);
                // The sprout gets its own kinematic rigidbody at y = -0.4 after the seed's physics
                // body is removed.
                Sprout.AddComponent<Rigidbody>();
                Sprout.GetComponent<Rigidbody>().isKinematic = true;
                Sprout.transform.rotation = BaseRotation;
                Vector3 position = Sprout.transform.position;
                position.y = -0.4f;
                Sprout.transform.position = position;
            }
            else
            {//nincs elég hely a növény számára
                var obj = Instantiate(DebrisEffect, transform.position, transform.rotation) as GameObject;
                Destroy(obj, 2);
                Destroy(gameObject);
            }
        }
    }
}
