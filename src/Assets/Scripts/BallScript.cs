/*
 * Controls the player ball and any other projectile carrying this component, keeping player-ball
 * speed near a target and reacting to collisions, triggers, falls and a timed power-up. Collisions
 * only record the object hit, and FixedUpdate applies damage, stun and self-destruction on the
 * next physics step. Balltype swaps the active visual and the speed, damage, layer, burning or
 * chain state, then starts a 20-second timer after which FixedUpdate restores the normal ball. A
 * ball falling below the floor, or a chain ball pulled home, is parked at the platform's start
 * point and sets GameController.StopGame.
 */
using UnityEngine;

public class BallScript : MonoBehaviour
{

    [Tooltip("Normal speed")] public float NormalSpeed;

    /// <summary>
    /// Copy of NormalSpeed taken in Start; power-ups scale from it and the reset restores it.
    /// </summary>
    private float BaseNormalSpeed;

    /// <summary>
    /// Index 0 is the normal visual; FixedUpdate and Balltype treat index 0 being inactive as "a
    /// power-up is active".
    /// </summary>
    [Tooltip("0-normalBall,1-bigBall,2-fireBall,3-chainBall,4-slowBall,5-speedBall,6-ghostBall")]
    public GameObject[] BallTypes;

    /// <summary>
    /// Game time when the current power-up expires.
    /// </summary>
    private float ResetBallTime;
    /// <summary>
    /// Object touched in the last collision, held until the next FixedUpdate processes it and then
    /// cleared.
    /// </summary>
    private GameObject Block;

    [Tooltip("Ball damage")] public float Damage;

    private float BaseDamage;

    /// <summary>
    /// Game time after which FixedUpdate clears the animator's "isJump" flag.
    /// </summary>
    private float EndAnimTime;

    [Tooltip("Destroy ball after damage?")] public bool DestroyAfterDamage;

    [Tooltip("Damage to static enemies or not")]
    public bool HitStaticEnemy;

    [Tooltip("Ball mask")] public LayerMask BallLayers;

    private Vector3 OldPos;
    private bool isChain;

    /// <summary>
    /// Set by hitting an Enemy or Border or by straying too far, but acted on only while the chain
    /// power-up is on.
    /// </summary>
    private bool MoveBack;

    private Transform StartPoint;

    /// <summary>
    /// Z position from the previous physics step, used to detect a ball bouncing without moving
    /// forward.
    /// </summary>
    private float OldZ;

    /// <summary>
    /// Count of consecutive physics steps with almost no change in z.
    /// </summary>
    private int PingPongRepeat;


    private void Start()
    {
        // Base values are captured before any power-up can change Damage or NormalSpeed.
        BaseDamage = Damage;
        BaseNormalSpeed = NormalSpeed;
        isChain = false;

        var platform = GameObject.Find("Platform");
        var plscript = platform.GetComponent<PlatformScript>();
        if (plscript != null)
        {
            StartPoint = plscript.BallStartPosition;
        }

        ResetBallTime = Time.time + 20;

        // Objects not tagged "Ball" are treated as fired shots: they get one forward push scaled
        // by mass and expire after 5 seconds.
        if (gameObject.tag != "Ball")
        {
            if (GetComponent<Rigidbody>() != null)
            {
                GetComponent<Rigidbody>().AddForce(Vector3.forward * GetComponent<Rigidbody>().mass * 10, ForceMode.Impulse);
            }

            Destroy(gameObject, 5);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the most recent hit is kept; if several collisions land before the next
        // FixedUpdate, only the last one is damaged.
        Block = collision.gameObject;
        if (Block.gameObject.tag == "Enemy" || Block.gameObject.tag=="Border")
        {
            MoveBack = true;
        }
        if (Block.transform.gameObject.GetComponent<AudioSource>() != null)
        {
            Block.transform.gameObject.GetComponent<AudioSource>().Play();
            var anim = gameObject.GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetBool("isJump", true);
                EndAnimTime = Time.time + 0.3f;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Damage through triggers applies only when this ball's own collider is a trigger, and the
        // hit counts only when the target's StaticEnemy flag equals HitStaticEnemy.
        if (GetComponent<Collider>().isTrigger)
        {
            var hscp = other.transform.gameObject.GetComponent<ObjectHealthScript>();
            if (hscp != null && hscp.StaticEnemy && HitStaticEnemy)
            {
                hscp.Health -= Damage * GameController.VoicePowerFactor;
            }
            else if (hscp != null && !hscp.StaticEnemy && !HitStaticEnemy)
            {
                hscp.Health -= Damage * GameController.VoicePowerFactor;
            }
            else if (hscp != null && hscp.StaticEnemy && !HitStaticEnemy && other.transform.gameObject.GetComponent<Rigidbody>() != null)
            {
                var mass = other.transform.gameObject.GetComponent<Rigidbody>().mass;
                other.transform.gameObject.GetComponent<Rigidbody>().AddForce(Vector3.forward * mass * 7, ForceMode.Impulse);
            }
        }
    }

    private void Update()
    {
        // A ball that falls below y = -1 is stopped and reattached, kinematic, to the platform's
        // start point.
        if (transform.position.y < -1)
        {
            GameController.StopGame = true;
            var platform = GameObject.Find("Platform");
            if (platform != null)
            {
                var plscript = platform.GetComponent<PlatformScript>();
                if (plscript != null)
                {
                    transform.position = plscript.BallStartPosition.position;
                    transform.parent = plscript.BallStartPosition.transform;
                    GetComponent<Rigidbody>().isKinematic = true;
                }
            }
        }

        if (transform.parent == null)
        {
            // A free ball has its rotation reset every frame; while parented it follows the
            // parent.
            transform.rotation = Quaternion.identity;
        }
    }

    private void FixedUpdate()
    {
        // When speed is changed by a power-up the tolerance is halved, so the stuck check counts
        // only smaller z changes.
        float zTolerance = 0.04f;
        if (NormalSpeed != BaseNormalSpeed)
        {
            zTolerance = 0.02f;
        }
        if (Mathf.Abs(OldZ - transform.position.z) < zTolerance)
        {
            PingPongRepeat++;
        }
        else
        {
            PingPongRepeat = 0;
        }

        // After more than 600 consecutive near-static physics steps the ball is kicked forward
        // with an impulse of 5 times its mass.
        if (PingPongRepeat > 10 * 60)
        {//pattog folosleg

            PingPongRepeat = 0;
            GetComponent<Rigidbody>().AddForce(Vector3.forward * GetComponent<Rigidbody>().mass * 5, ForceMode.Impulse);
        }

        OldZ = transform.position.z;

        // Power-up expiry: once the timer passes, every visual except the normal one is hidden and
        // damage, speed, layer, burning and chain state go back to base.
        if (BallTypes.Length > 0 && !BallTypes[0].activeSelf && Time.time >= ResetBallTime)
        {
            GetComponent<Collider>().enabled = true;
            gameObject.layer = 0;
            foreach (var item in BallTypes)
            {
                item.SetActive(false);
            }
            BallTypes[0].SetActive(true);
            Damage = BaseDamage;
            NormalSpeed = BaseNormalSpeed;
            var burn = gameObject.GetComponent<BurningFireScript>();
            if (burn != null)
            {
                burn.enabled = false;
            }
            var chain = GameObject.Find("PlayerBallChain");
            if (chain != null)
            {
                chain.SetActive(false);
            }
            isChain = false;
            if (!GameController.StopGame)
            {
                // A ball more than 0.4 units from its start point is released into physics; one
                // still at the start point instead stops the game.
                if (Vector3.Distance(transform.position, StartPoint.position) > 0.4)
                {
                    transform.parent = null;
                    GetComponent<Rigidbody>().isKinematic = false;
                }
                else
                {
                    GameController.StopGame = true;
                }
            }
        }
        if (gameObject.tag == "Ball")
        { //jatekos
            float curSpeed = GetComponent<Rigidbody>().velocity.magnitude;
            // Drag grows with the excess over target speed, e.g. NormalSpeed 10 and speed 12
            // exceed 10.5, giving drag (12 - 10) * 0.3 = 0.6.
            if (curSpeed > NormalSpeed + NormalSpeed * 0.05f)
            {
                GetComponent<Rigidbody>().drag = Mathf.Abs((GetComponent<Rigidbody>().velocity.magnitude - NormalSpeed) * 0.3f);
            }
            else
            {
                if (GetComponent<Rigidbody>().drag != 0)
                {
                    GetComponent<Rigidbody>().drag = 0;
                }
            }
            var curPos = transform.position;
            // Below 90% of target speed, e.g. under 9 for NormalSpeed 10, the ball is pushed along
            // its last step's displacement times twice its mass.
            if (curSpeed < NormalSpeed - NormalSpeed * 0.1f)
            {
                var curvect = curPos - OldPos;
                GetComponent<Rigidbody>().AddForce(curvect * GetComponent<Rigidbody>().mass * 2, ForceMode.Impulse);
            }
            OldPos = curPos;

        }

        if (Time.time > EndAnimTime)
        {
            var anim = gameObject.GetComponent<Animator>();
            if (anim != null)
            {
                anim.SetBool("isJump", false);
            }
        }

        if (Block != null)
        {
            var hscr = Block.GetComponent<ObjectHealthScript>();
            if (hscr != null)
            {
                // A ball that destroys itself on impact deals damage only to non-static targets; a
                // persistent ball damages anything with health.
                if ((!hscr.StaticEnemy && DestroyAfterDamage) || (!DestroyAfterDamage))
                {
                    // On the ghost layer (any non-zero layer) the ball takes no health from Border
                    // objects, though the stun still runs.
                    if (gameObject.layer != 0 && Block.tag == "Border")
                    {//ghost balltol nem eri barmi
                    }
                    else
                    {
                        hscr.Health -= Damage;
                    }
                    var stunned = Block.GetComponent<NPC_AI>();
                    if (stunned != null)
                    {
                        stunned.StunEnemy(0f, false);
                    }
                }
                if (DestroyAfterDamage)
                {
                    Destroy(gameObject, 0.025f);
                }
            }
            else
            {
                if (DestroyAfterDamage && Block.tag == "Border")
                {
                    Destroy(gameObject);
                }
            }
            // Clearing the hit makes each collision count exactly once.
            Block = null;
        }

        if (isChain)
        {
            // A chain ball beyond 8 units from the start point is forced to return.
            if (Vector3.Distance(transform.position, StartPoint.position) > 8)
            {
                MoveBack = true;
            }

            if (MoveBack)
            {
                if (!GetComponent<Rigidbody>().isKinematic)
                {
                    GetComponent<Rigidbody>().isKinematic = true;
                    GetComponent<Collider>().enabled = false;
                }
                // Lerping with factor 10 * deltaTime closes a fixed share of the remaining gap
                // each step, so the ball slows as it nears the start point.
                transform.position = Vector3.Lerp(transform.position, StartPoint.position, 10 * Time.deltaTime);
                // Within 0.3 units the return ends: the ball is reparented to the start point, its
                // collider comes back on and the game stops.
                if (Vector3.Distance(transform.position, StartPoint.position) < 0.3f)
                {
                    MoveBack = false;
                    GameController.StopGame = true;
                    transform.parent = StartPoint.transform;
                    GetComponent<Collider>().enabled = true;
                }
            }
        }
    }

    public void Balltype(int type)
    {
        var burn = gameObject.GetComponent<BurningFireScript>();
        if (burn != null)
        {
            burn.enabled = false;
        }
        // If a power-up is already active, base stats are restored first so power-up effects never
        // stack.
        if (BallTypes.Length > 0 && !BallTypes[0].activeSelf)
        { //back from another type
            Damage = BaseDamage;
            NormalSpeed = BaseNormalSpeed;
            isChain = false;
        }
        // Only the visual at index type is shown; a type outside the array's range leaves every
        // visual hidden.
        for (var i = 0; i < BallTypes.Length; i++)
        {
            if (type == i)
            {
                BallTypes[i].SetActive(true);
            }
            else
            {
                BallTypes[i].SetActive(false);
            }
        }
        gameObject.layer = 0;
        if (type == 1)
        { //big ball
            // Big ball: double damage at half speed.
            Damage = BaseDamage * 2;
            NormalSpeed = BaseNormalSpeed * 0.5f;
        }
        else
        {
            if (type == 2)
            { //fire ball
                if (burn != null)
                {
                    burn.enabled = true;
                }
            }
            else
            {
                if (type == 3)
                { //chain ball
                    isChain = true;

                }
                else
                {
                    if (type == 4)
                    { //slow ball
                        // Slow ball moves at 0.6 of base speed; speed ball below it at 1.5.
                        NormalSpeed = BaseNormalSpeed * 0.6f;
                    }
                    else
                    {
                        if (type == 5)
                        { //speed ball
                            NormalSpeed = BaseNormalSpeed * 1.5f;
                        }
                        else
                        {
                            if (type == 6)
                            { //ghost ball
                                // Ghost ball moves to the "Ghost" layer, which FixedUpdate reads
                                // as any non-zero layer.
                                gameObject.layer = LayerMask.NameToLayer("Ghost");
                            }
                        }
                    }
                }
            }
        }
        // Every call, including switching back to type 0, restarts the 20-second expiry timer.
        ResetBallTime = Time.time + 20;
    }
}
