/*
 * Spawned quake object that lives for LifeTime seconds, holds the player's platform still while
 * attached to it, and damages Border or Enemy objects it touches. Start turns the delay into an
 * absolute time, and after that time FixedUpdate either turns on the single attached particle
 * effect once or, with isLeaveEffect, drops timed copies of it along the way. OnTriggerEnter
 * parents the quake to the Player, so FixedUpdate's parent lookup finds a PlatformScript and keeps
 * clearing MovePlatform every step until the quake is destroyed after StunPlayerTime.
 */
using UnityEngine;

public class GolemQuake : MonoBehaviour {

    public float StunPlayerTime;
    public float LifeTime;
    public float Damage;
    private bool onPlayer;

    public GameObject QuakeEffect;
    public bool isLeaveEffect;
    public float EffectLifeTime;
    private float NextEffectTime;
    public float DelayQuakeTime;
	// Use this for initialization
	void Start () 
    {
        onPlayer = false;
        Destroy(gameObject,LifeTime);
        if (!isLeaveEffect)
        {
            QuakeEffect.SetActive(false);
        }
        // DelayQuakeTime is a duration in the inspector but an absolute time from here on, e.g.
        // 0.5 set at time 10 becomes 10.5, so FixedUpdate compares it directly with Time.time.
        DelayQuakeTime = Time.time + DelayQuakeTime;
	}

    void FixedUpdate()
    {
        if (onPlayer && transform.parent != null)
        {
            PlatformScript Platform = transform.parent.gameObject.GetComponent<PlatformScript>();
            if (Platform != null)
            {
                // Set every physics step, so the platform stays stunned for as long as the quake
                // stays attached.
                Platform.MovePlatform = false;
            }
        }
        if (Time.time > DelayQuakeTime)
        {
            if (!isLeaveEffect && !QuakeEffect.activeSelf)
            {
                QuakeEffect.SetActive(true);
                QuakeEffect.GetComponent<ParticleSystem>().Play();
            }
            else if (isLeaveEffect && Time.time > NextEffectTime)
            {
                // Copies are dropped only while z is above -12, and at most one every 0.2 seconds.
                if (transform.position.z > -12)
                {
                    GameObject effect = Instantiate(QuakeEffect, transform.position, transform.rotation) as GameObject;
                    effect.GetComponent<ParticleSystem>().startLifetime = EffectLifeTime;
                    Destroy(effect, EffectLifeTime);
                    NextEffectTime = Time.time + 0.2f;
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            transform.parent = other.transform;
            onPlayer = true;
            Destroy(gameObject, StunPlayerTime);
        }
        else if((other.tag == "Border" && Damage > 0) || (other.tag == "Enemy" && Damage > 0))
        {
            ObjectHealthScript Health = other.transform.gameObject.GetComponent<ObjectHealthScript>();
            if (Health != null)
            {
                Health.Health -= Damage;
            }
            Destroy(gameObject, StunPlayerTime);
        }
    }
}
