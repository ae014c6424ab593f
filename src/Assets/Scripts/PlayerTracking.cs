/*
 * Turns this object smoothly toward a target found by tag, the Player or, with OnPlayer, the Ball.
 * Each frame tracking pauses if a HeadObject set at start has since been destroyed, if with
 * OnPlayer the ball is behind this object in z, or if HealthObject's health is zero or below. A
 * missing Ball target is searched for again every frame.
 */
using UnityEngine;

public class PlayerTracking : MonoBehaviour {

    public float TrackingSpeed = 1;
    public bool OnPlayer;
    private GameObject player;
    public GameObject HeadObject;
    public GameObject HealthObject;
    private bool isHead;
	// Use this for initialization
	void Start () 
    {
        player = GameObject.FindGameObjectWithTag("Player");
        if (OnPlayer)
        {
            player = GameObject.FindGameObjectWithTag("Ball");
        }
        if (HeadObject != null)
        {
            // Remembering that a head was set lets Update tell a destroyed head, which then
            // compares equal to null, from one that was never set.
            isHead = true;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (player != null)
        {
            bool isTrack = true;
            if (isHead && HeadObject == null)
            {
                isTrack = false;
            }
            if (OnPlayer)
            {
                if (player.transform.position.z < transform.position.z)
                {
                    isTrack = false;
                }
            }
            if (HealthObject != null && HealthObject.GetComponent<ObjectHealthScript>().Health <= 0)
            {
                isTrack = false;
            }
            if (isTrack)
            {
                // Slerp by TrackingSpeed times deltaTime, e.g. speed 2 at 0.02 seconds turns 4% of
                // the remaining angle per frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), TrackingSpeed * Time.deltaTime);
            }
        }
        else if (OnPlayer)
        {
            player = GameObject.FindGameObjectWithTag("Ball");
        }
	}
}
