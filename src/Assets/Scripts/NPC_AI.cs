/*
 * Moves the object forward along its own z at Speed units a second until StunEnemy stops it for a
 * given number of seconds. Each FixedUpdate first checks the stun's end, so walking resumes on the
 * first step at or after that time and the effect is hidden again. A new stun replaces the end
 * time, even if it is shorter.
 */
using UnityEngine;

public class NPC_AI : MonoBehaviour
{
    [Tooltip("Walking speed")]
    public float Speed = 1;
    [Tooltip("Stun effect")]
    public GameObject StunEffect;
    public bool Walking;
    private float StunEndTime;

    // Use this for initialization
    void Start()
    {
        Walking = true;
        if (StunEffect != null)
        {
            StunEffect.SetActive(false);
        }
    }

    void FixedUpdate()
    {
        if (!Walking && Time.time >= StunEndTime)
        {
            Walking = true;
            if (StunEffect != null)
            {
                StunEffect.SetActive(false);
            }
        }
        if (Walking)
        {
            transform.Translate(Vector3.forward * Speed * Time.deltaTime);
        }
    }

    public void StunEnemy(float time, bool showEffect)
    {
        StunEndTime = Time.time + time;
        Walking = false;
        if (StunEffect != null)
        {
            StunEffect.SetActive(showEffect);
        }
    }
}
