/*
 * Aims a ballista turret at a target and fires projectiles at a fixed interval. The target is
 * picked automatically as the nearest suitable "Enemy"-tagged object, or by the player holding the
 * left mouse button over an object on HitLayers. Each frame an aim marker and the turret rotation
 * ease toward the target, and a shot is fired only when a forward ray from FirePoint actually hits
 * something on HitLayers. The "isShoot" animator flag is raised on each shot and lowered 0.55
 * seconds later.
 */
using UnityEngine;

public class Ballista_Shoot : MonoBehaviour
{


    [Tooltip("Current Target")]
    public GameObject curTarget;
    [Tooltip("Aim Effect")]
    public Transform AimEffect;
    private GameObject Aim;

    [Tooltip("Fire Point")]
    public Transform FirePoint;
    [Tooltip("Bullet")]
    public GameObject bullet;

    [Tooltip("Rotation Speed")]
    public float rotationSpeed = 1.5f;
    [Tooltip("Bullet Impulse")]
    public float bulletImpulse = 300;
    [Tooltip("Shooting Speed")]
    public float shootSpeed = 1;
    private float lastShotTime;

    [Tooltip("Layers")]
    public LayerMask HitLayers;
    private RectTransform canvasRectT;
    private RectTransform AimBtn;

    // Use this for initialization
    void Start()
    {
        lastShotTime = Time.time;
        if (curTarget == null)
        {
            FindTarget();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (curTarget != null)
        {
            if (Input.GetMouseButton(0))
            {
                RaycastHit Hit = new RaycastHit();
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                if (Physics.Raycast(ray, out Hit, 50f, HitLayers.value))
                {
                    // Only objects below a height of 4 can be chosen by click, matching the limit
                    // FindTarget uses.
                    if (Hit.transform.position.y < 4)
                    {
                        curTarget = Hit.transform.gameObject;
                    }
                }
            }

            //célzás
            AimEffect.position = Vector3.Lerp(AimEffect.position, curTarget.transform.position, Time.deltaTime * 5);
            //forgás
            transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(curTarget.transform.position - transform.position), rotationSpeed * Time.deltaTime);
            //shoot,floor logika
            if (Time.time > lastShotTime + shootSpeed)
            {
                // Firing waits until the barrel, which rotates gradually, actually points at
                // something on HitLayers within 50 units.
                Vector3 fwd = FirePoint.TransformDirection(Vector3.forward);
                RaycastHit hit = new RaycastHit();
                if (Physics.Raycast(FirePoint.position, fwd, out hit, 50, HitLayers.value))
                {
                    Vector3 pos = FirePoint.position;
                    Quaternion rot = FirePoint.rotation;
                    GameObject bul = Instantiate(bullet, pos, rot) as GameObject;
                    // The impulse is applied along FirePoint's forward axis and the projectile is
                    // removed after 3 seconds if it has hit nothing.
                    bul.GetComponent<Rigidbody>().AddForce(FirePoint.forward * bulletImpulse, ForceMode.Impulse);
                    var asrc = gameObject.GetComponent<AudioSource>();
                    if (asrc!=null)
                    {
                        asrc.Play();
                    }
                    // The timer resets only on a real shot, so a blocked aim fires as soon as the
                    // ray finds a target.
                    lastShotTime = Time.time;
                    Animator anim = gameObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetBool("isShoot", true);
                    }
                    Destroy(bul, 3);
                }

            }else
            {
                // After 0.55 seconds the shoot animation flag is cleared, letting the animator
                // return to its idle pose.
                if (Time.time>lastShotTime+0.55f)
                {//visszatérés eredeti pozícióba
                    Animator anim = gameObject.GetComponent<Animator>();
                    if (anim != null)
                    {
                        anim.SetBool("isShoot", false);
                    }
                }
            }
        }
        else
        {
            // With no target, a search runs every frame until one appears.
            FindTarget();
        }
    }

    void FindTarget()
    {
        GameObject[] enemies;
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        if (curTarget != null)
        {
            curTarget = enemies[0];
        }

        // The 999 start value sets the search radius, and closer candidates replace the current
        // best.
        float dist = 999f;
        foreach (GameObject enemy in enemies)
        {
            float d;
            d = Vector3.Distance(transform.position, enemy.transform.position);
            if (d < dist)
            {
                // Enemies within 2 units or at height 4 or above are skipped; if none qualifies,
                // curTarget keeps its previous value.
                if (d > 2)
                {//min távolság,ahonnan lő
                    if (enemy.transform.position.y<4)
                    {//supermaximális távolságon belüli célpont,ahová lő
                        dist = d;
                        curTarget = enemy;
                    }
                }
            }
        }
    }
}
