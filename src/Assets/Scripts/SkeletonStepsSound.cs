/*
 * Loops a step sound on this object's AudioSource from 3 seconds after Start, then sets its pitch
 * each frame from the parent's NPC_AI: PitchFactor while walking and 0 otherwise, which halts the
 * sound without stopping the loop, so it resumes where it was. Update reads transform.parent, so
 * this needs a parent once the delay passes.
 */
using UnityEngine;

public class SkeletonStepsSound : MonoBehaviour {

    public float PitchFactor = 1;
    private AudioSource StepSound;
    private float StartTime;
	// Use this for initialization
	void Start () 
    {
        StepSound = GetComponent<AudioSource>();
        if (StepSound != null)
        {
            StepSound.playOnAwake = false;
            StepSound.loop = true;
            changePitch(PitchFactor);
        }
        StartTime = Time.time + 3;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (Time.time > StartTime)
        {
            if (StepSound != null)
            {
                if (!StepSound.isPlaying)
                {
                    StepSound.Play();
                }
            }
            NPC_AI NPCWalking = transform.parent.gameObject.GetComponent<NPC_AI>();
            if (NPCWalking != null)
            {
                if (NPCWalking.Walking)
                {
                    changePitch(PitchFactor);
                }
                else
                {
                    changePitch(0);
                }
            }
        }
	}

    /// <summary>
    /// Called from outside as well, so other code can set the step pitch, but after the delay
    /// Update overwrites it each frame whenever the parent has an NPC_AI.
    /// </summary>
    public void changePitch(float newPitch)
    {
        StepSound.pitch = newPitch;
    }
}
