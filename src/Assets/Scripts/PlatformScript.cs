/*
 * Drives the player's platform each physics step. Direction MoveObj comes from the mode in the
 * "Input" preference (1 on-screen buttons, 2 touch drag, 3 tilt), with arrow keys overriding in
 * the Windows editor; a per-step offset eases toward that direction inside MinMaxPosition's x
 * limits. MovePlatform false is a stun: StunEffect shows and movement stops until ResetStunTime.
 * ChangeSpeed scales speed and LerpFactor for a while, and LerpFactor at 0.5 or below switches to
 * a random wandering mode. StartGame schedules releasing the held ball, and knight sound and
 * animation follow the distance moved each step.
 */
using UnityEngine;

public class PlatformScript : MonoBehaviour
{
    public GameObject BallPrefab;
    public Transform BallStartPosition;
    public Transform StartChainPosition;
    /// <summary>
    /// x is the left limit and y the right limit of the platform's x position, also the range for
    /// random wandering targets.
    /// </summary>
    public Vector2 MinMaxPosition;
    public float PlatformSpeed = 0.2f;
    /// <summary>
    /// Snapshot of the inspector speed taken in Start; ChangeSpeed scales from it, so repeated
    /// calls do not compound.
    /// </summary>
    private float NormalPlatformSpeed;
    private float ResetSpeedTime;
    private float ResetStunTime;
    /// <summary>
    /// LerpFactor 1 is normal easing; it scales LerpSpeed, and at 0.5 or below selects the
    /// wandering branch instead of input.
    /// </summary>
    private float LerpSpeed;
    private float LerpFactor;
    private Vector3 drunkenPosition;
    private float drunkenRotation;
    private float drunkenSlope;
    public bool MovePlatform;
    public GameObject StunEffect;
    public float BallForce = 10.0f;
    public GameObject KnightObj;
    private GameObject BallObject;
    /// <summary>
    /// MoveObj is -1 for left, 0 for none and 1 for right.
    /// </summary>
    private int MoveObj;
    /// <summary>
    /// Touch target for input mode 2; y stays 0 and z stays the platform's starting z, only x is
    /// taken from raycast hits.
    /// </summary>
    private Vector3 MoveObjPosition;
    private float MoveAccel;
    public GameObject BaseShield;
    public GameObject BigShield;
    public GameObject ShieldCollider;
    public GameObject HelmetVings;

	// Use this for initialization
	void Start ()
    {
        HelmetVings.SetActive(false);
        drunkenPosition = new Vector3(Random.Range(MinMaxPosition.x, MinMaxPosition.y), transform.position.y, transform.position.z);
        NormalPlatformSpeed = PlatformSpeed;
        LerpFactor = 1;
        BaseShield.SetActive(true);
        BigShield.SetActive(false);
        if (BallPrefab != null)
        {
            // The ball is kinematic and parented to the start point so it rides with the platform
            // until the throw in FixedUpdate releases it.
            BallObject = Instantiate(BallPrefab, BallStartPosition.position, BallStartPosition.rotation) as GameObject;
            BallObject.GetComponent<Rigidbody>().isKinematic = true;
            BallObject.transform.parent = BallStartPosition;
        }
        else
        {
            print("No ball prefab");
        }
        MoveObjPosition.y = 0;
        MoveObjPosition.z = transform.position.z;
    }

    void FixedUpdate()
    {
        if(MovePlatform)
        {
            StunEffect.SetActive(false);
        }
        else
        {
            StunEffect.SetActive(true);
        }
        // While the game is over, ResetStunTime is pushed one second ahead every step, so the stun
        // never lifts.
        if(GameController.isDefeat || GameController.isVictory)
        {
            MovePlatform = false;
            ResetStunTime = Time.time + 1;
        }
        // Checking against the normal speed keeps the reset from running, and overwriting
        // LerpFactor, on every step after the window ends.
        if(Time.time > ResetSpeedTime && PlatformSpeed != NormalPlatformSpeed)
        {
            PlatformSpeed = NormalPlatformSpeed;
            LerpFactor = 1;
        }
        // Distance moved since the last step times 10, e.g. 0.05 units gives 0.5; it is the volume
        // target, sets pitch (1.5 gives 1.2, anything at 0.9 or below gives 0.9) and later the
        // animation speed.
        float Sound = Vector3.Distance(transform.position, OldPos) * 10;
        OldPos = transform.position;
        if (Sound != 0)
        {
            if (!KnightObj.GetComponent<AudioSource>().isPlaying)
            {
                KnightObj.GetComponent<AudioSource>().Play();
            }
        }
        KnightObj.GetComponent<AudioSource>().volume = Mathf.Lerp(KnightObj.GetComponent<AudioSource>().volume, Sound, Time.deltaTime * 8);
        if (Sound > 0.9f)
        {
            KnightObj.GetComponent<AudioSource>().pitch = Sound * 0.8f;
        }
        else
        {
            KnightObj.GetComponent<AudioSource>().pitch = 0.9f;
        }

        Animator anim = KnightObj.GetComponent<Animator>();
        // Before ThrowBallTime the Throw animation plays at normal speed; after it the ThrowBall
        // flag releases the ball once, and anything tagged "Ball" is thrown, not only the instance
        // made in Start.
        if (Time.time >= ThrowBallTime)
        {
            if (ThrowBall == true)
            {
                BallObject = GameObject.FindGameObjectWithTag("Ball");
                BallObject.GetComponent<Rigidbody>().isKinematic = false;
                BallObject.GetComponent<Rigidbody>().AddForce(BallStartPosition.transform.forward * BallForce, ForceMode.Impulse);
                BallObject.transform.parent = null;

                ThrowBall = false;
            }
            if (Time.time - ThrowBallTime > 0.15f)
            {
                // From 0.15 seconds after the throw the animation speed follows movement, so a
                // still platform freezes it (Sound 0 gives speed 0).
                anim.speed = Sound * 3.3f;
            }
            anim.SetBool("Throw", false);
        }
        else
        {
            anim.speed = 1;
            anim.SetBool("Throw", true);
        }

        
        int InputType = PlayerPrefs.GetInt("Input");
        if (Input.GetMouseButton(0))
        {
            // inpad input
            if (InputType == 1)
            {
                MoveObj = 0;
                // Direction comes from the currently selected UI object, whose name must be
                // exactly LeftButton or RightButton.
                GameObject ui = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
                if (ui != null)
                {
                    if (ui.name == "LeftButton")
                    {
                        MoveObj = -1;
                    }
                    if (ui.name == "RightButton")
                    {
                        MoveObj = 1;
                    }
                }
            }
            // touch screen input
            else if (InputType == 2)
            {
                Ray MouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit RayHit;
                // Touching the platform opens a 0.4 second window; a drag of more than one pixel
                // inside it sets the target x to the hit point and the direction from the change
                // in screen x.
                if (Physics.Raycast(MouseRay, out RayHit, 50))
                {
                    if (RayHit.transform.gameObject.name == "Platform")
                    {
                        stopInputTime = Time.time + 0.4f;
                    }
                    float Dist = Vector2.Distance(OldScreenPos, Input.mousePosition);
                    
                    if (Dist > 1 && stopInputTime >= Time.time)
                    {
                        MoveObjPosition.x = RayHit.point.x;
                        if (Input.mousePosition.x > OldScreenPos.x)
                        {
                            MoveObj = 1;
                        }
                        if (Input.mousePosition.x < OldScreenPos.x)
                        {
                            MoveObj = -1;
                        }
                    }
                        // Only updated when the ray hits something within 50 units.
                        OldScreenPos = Input.mousePosition;
                }
            }
        }
        else
        {
            MoveObj = 0;
        }
        // Tilt ignores the mouse and overrides it, with a dead zone of 0.1 either side.
        if (InputType == 3)
        {
            MoveObj = 0;
            if (Input.acceleration.x > 0.1f)
            {
                MoveObj = 1;
            }
            if (Input.acceleration.x < -0.1f)
            {
                MoveObj = -1;
            }
        }
        // keyboard input
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            MoveObj = 0;
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                MoveObj = -1;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                MoveObj = 1;
            }
        }

        // e.g. a 0.02 second step at LerpFactor 1 gives 0.06, the fraction of the remaining gap
        // closed per step.
        LerpSpeed = Time.deltaTime * 3 * LerpFactor;
        float TurnSpeed = 1;
        if (InputType == 3)
        {
            // In tilt mode the knight turns faster the harder the device is tilted.
            TurnSpeed = Mathf.Abs(Input.acceleration.x);
        }
        // move platform
        if (LerpFactor > 0.5f)
        {
            if (MoveObj == -1 && transform.position.x >= MinMaxPosition.x)
            {
                LerpVec = new Vector3(-PlatformSpeed, 0, 0);
                // Turning stops once the y component of the knight's local rotation quaternion
                // passes 0.3 either way.
                if (KnightObj.transform.localRotation.y >= -0.3f && MovePlatform)
                {
                    KnightObj.transform.RotateAround(KnightObj.transform.position, Vector3.up, -1 * TurnSpeed);
                }
            }
            // platform has stopped
            else if (MoveObj == -1 && transform.position.x < MinMaxPosition.x)
            {
                // At a limit the offset target is zero and easing is eleven times faster, so the
                // platform stops quickly instead of drifting past.
                LerpVec = Vector3.zero;
                LerpSpeed *= 11;
            }
            if (MoveObj == 1 && transform.position.x <= MinMaxPosition.y)
            {
                LerpVec = new Vector3(PlatformSpeed, 0, 0);
                if (KnightObj.transform.localRotation.y < 0.3f && MovePlatform)
                {
                    KnightObj.transform.RotateAround(KnightObj.transform.position, Vector3.up, 1 * TurnSpeed);
                }
            }
            // platform has stopped
            else if (MoveObj == 1 && transform.position.x > MinMaxPosition.y)
            {
                LerpVec = Vector3.zero;
                LerpSpeed *= 11;
            }
            // platform has stopped
            if (MoveObj == 0 || MovePlatform == false)
            {
                LerpVec = Vector3.zero;
                LerpSpeed *= 11;
                if (MovePlatform)
                {
                    KnightObj.transform.localRotation = Quaternion.Lerp(KnightObj.transform.localRotation, Quaternion.LookRotation(Vector3.forward), Time.deltaTime * 10);
                }
            }

            LerpTranslate = Vector3.Lerp(LerpTranslate, LerpVec, LerpSpeed);
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                transform.Translate(LerpTranslate);
            }

            //touchscreen and inpad
            if (InputType == 1)
            {
                transform.Translate(LerpTranslate);
            }
            else if (InputType == 2 && LerpVec != Vector3.zero)
            {
                // Touch mode ignores the eased offset and moves straight toward the touch target
                // at twice the easing rate, only while a direction is active.
                transform.position = Vector3.Lerp(transform.position, MoveObjPosition, LerpSpeed * 2);
            }
            else if (InputType == 3)
            {
                // Tilt scales the eased step by tilt strength, e.g. tilt 0.8 times 1.25 gives the
                // full step.
                transform.Translate(LerpTranslate * Mathf.Abs(Input.acceleration.x) * 1.25f);
            }
            // The stun lifts only in this branch; the wandering branch needs MovePlatform true, so
            // a stun that starts while wandering lasts until ChangeSpeed's window ends and
            // LerpFactor is back to 1.
            if (Time.time >= ResetStunTime)
            {
                MovePlatform = true;
            }
        }
        // "drunken" platform movement mode
        else if (MovePlatform)
        {
            Vector3 moveVec = transform.position;
            // A new random x target is picked once the platform is within one unit of the old one.
            if (Vector3.Distance(drunkenPosition, moveVec) < 1)
            {
                drunkenPosition = moveVec;
                drunkenPosition.x = Random.Range(MinMaxPosition.x, MinMaxPosition.y);
            }
            moveVec.x = Mathf.Lerp(moveVec.x, drunkenPosition.x, LerpSpeed);
            transform.position = moveVec;

            Quaternion rot = KnightObj.transform.localRotation;

            // Integer Random.Range excludes 2, so turn and tilt directions are each -1, 0 or 1,
            // chosen again when the turn nears its target or the rotation passes its limits.
            if (Mathf.Abs(drunkenRotation) - Mathf.Abs(rot.y) < 0.1f || Mathf.Abs(rot.z) > 0.1f || Mathf.Abs(rot.y) > 0.2f)
            {
                drunkenRotation = Random.Range(-1, 2);
                drunkenSlope = Random.Range(-1, 2);
            }
            KnightObj.transform.RotateAround(KnightObj.transform.position, Vector3.up, drunkenRotation * 0.2f);
            KnightObj.transform.RotateAround(KnightObj.transform.position, Vector3.forward, drunkenSlope * 0.1f);

        }
    }

    /// <summary>
    /// e.g. (3, 0.5, 1) halves the speed for 3 seconds; a FactorOfLerp of 0.5 or less also switches
    /// to wandering for that time.
    /// </summary>
    public void ChangeSpeed(float ReloadTime, float speedChange, float FactorOfLerp)
    {
        PlatformSpeed = NormalPlatformSpeed * speedChange;
        ResetSpeedTime = Time.time + ReloadTime;
        LerpFactor = FactorOfLerp;
    }

    /// <summary>
    /// LerpTranslate is the current eased offset per step and LerpVec the offset it eases toward.
    /// </summary>
    private Vector3 LerpTranslate;
    private Vector3 LerpVec;
    private Vector3 OldPos;

    /// <summary>
    /// Bonuses are collected through DestroyBonus(true); an enemy with nonzero health is killed,
    /// costs one life and stuns the platform for a second, and setting its health to 0 keeps the
    /// same enemy from counting twice.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Bonus")
        {
            BonusMoveScript Animation = other.gameObject.GetComponent<BonusMoveScript>();
            if(Animation != null)
            {
                Animation.DestroyBonus(true);
            }
        } 
        else if (other.tag == "Enemy")
        {
            ObjectHealthScript EnemyAlive = other.gameObject.GetComponent<ObjectHealthScript>();
            if (EnemyAlive != null && EnemyAlive.Health != 0)
            {
                EnemyAlive.Health = 0;
                MovePlatform = false;
                ResetStunTime = Time.time + 1;
                GameController.PlayerHealth--;
            }
        }
    }

    private Vector2 OldScreenPos;
    private float stopInputTime;
    private int oldDir;
    /// <summary>
    /// StartGame(false) does nothing; true schedules the throw 0.4 seconds ahead.
    /// </summary>
    public void StartGame(bool start)
    {
        if (start)
        {
            ThrowBallTime = Time.time + 0.4f;
            ThrowBall = true;
        }
    }

    private float ThrowBallTime;
    private bool ThrowBall;

}
