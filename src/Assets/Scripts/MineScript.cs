/*
 * Mine that explodes when its ObjectHealthScript health drops to zero, damaging Enemy and Border
 * objects within ExplosionRadius, igniting TNT and defeating the player if one is in range. During
 * the first second after spawning its health is held at 99999, so it cannot be set off. After
 * that, a mine lying below y = 1 has its health cut to 1, so one hit or any trigger contact other
 * than a "Bonus" object detonates it.
 */
using UnityEngine;

public class MineScript : MonoBehaviour {


    [Tooltip("Explosion Damage")]
    public float Damage;

    [Tooltip("Destroy mine after damage?")]
    public bool DestroyNow;

    [Tooltip("Explosion Effect")]
    public GameObject ExplosionEffect;

    [Tooltip("Explosion Radius")]
    public float ExplosionRadius = 5;

    /// <summary>
    /// Time the arming delay ends; the large initial value keeps the mine unarmed before Start
    /// runs.
    /// </summary>
    private float ExplosionTime = 99999f;
    // Use this for initialization
    void Start () {
        ExplosionTime = 99999f;
        if (transform.position.y < 1)
        {
            GetComponent<ObjectHealthScript>().Health = 1;
        }
        ExplosionTime = Time.time + 1;
    }

    // Update is called once per frame
    void Update () {

        if (Time.time < ExplosionTime)
        {
            // Holding health high each frame makes the mine immune to damage until armed.
            GetComponent<ObjectHealthScript>().Health = 99999;
        }
        // An armed mine near the ground is left with 1 health, so any damage sets it off.
        if (transform.position.y < 1 && GetComponent<ObjectHealthScript>().Health>1 && Time.time>ExplosionTime)
        {
            GetComponent<ObjectHealthScript>().Health = 1;
        }
        if (GetComponent<ObjectHealthScript>().Health <= 0)
        {
            // All colliders in the radius are checked, including whatever the mine rests on.
            var cols = Physics.OverlapSphere(transform.position, ExplosionRadius);//min mit talált, amire rakják
            for (int i = 0; i < cols.Length; i++)
            {
                var obj = cols[i].gameObject;
                if (obj.tag == "Enemy" || obj.tag=="Border")
                {
                    var hscr = obj.GetComponent<ObjectHealthScript>();
                    if (hscr != null)
                    {
                        hscr.Health -= Damage;
                    }
                    if (obj.GetComponent<ObjectHealthScript>() != null)
                    {
                        if (obj.GetComponent<ObjectHealthScript>().ItsTNT)
                        {
                            // TNT objects hit by the blast are set burning rather than only
                            // damaged.
                            obj.GetComponent<TNTScript>().SetFire = true;
                        }
                    }
                }
                else
                {
                    if (obj.tag == "Player")
                    {
                        GameController.isDefeat = true;
                    }
                }
            }
            var eff = Instantiate(ExplosionEffect, transform.position, transform.rotation) as GameObject;
            Destroy(eff, 1);
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // The same armed, grounded, low-health check as in Update guards trigger detonation;
        // setting health to 0 makes the next Update explode it.
        if (transform.position.y < 1 && GetComponent<ObjectHealthScript>().Health <= 1 && Time.time>ExplosionTime && other.tag!="Bonus")
        {
            GetComponent<ObjectHealthScript>().Health = 0;
        }
    }
}
