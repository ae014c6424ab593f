/*
 * Runs a ballista's limited lifetime and draws it as a vertical UI bar sized by the time left.
 * Damage taken shortens the lifetime in proportion to lost health, and once time runs out or
 * health reaches zero the unmount animation starts and the object is destroyed half a second
 * later. The bar objects are looked up by name in Start, and SetEmptyLifeBar resizes the full bar
 * to either the empty bar's size or zero height.
 */
using UnityEngine;

public class BallistaScript : MonoBehaviour {

    public string LifeBarEmptyName, LifeBarFullName;
    private GameObject LifeBarEmpty,LifeBarFull;

    [Tooltip("Life time")]
    public float LifeTime;
    private float EndTime;

    /// <summary>
    /// Health at spawn and health seen in the previous frame, used to measure newly taken damage.
    /// </summary>
    private float startHealth, currentHealth;

    // Use this for initialization
    void Start () {
        startHealth = GetComponent<ObjectHealthScript>().Health;
        currentHealth = startHealth;
        EndTime = Time.time + LifeTime;
        LifeBarEmpty = GameObject.Find(LifeBarEmptyName);
        LifeBarFull = GameObject.Find(LifeBarFullName);
        SetEmptyLifeBar(false);
    }

    // Update is called once per frame
    void Update () {
        float curHealth = GetComponent<ObjectHealthScript>().Health;
        if (curHealth < currentHealth)
        {
            // Lifetime shrinks by the same fraction as health lost, e.g. LifeTime 30 and start
            // health 100, dropping from 100 to 80, moves EndTime 6 seconds earlier.
            EndTime = EndTime - LifeTime / startHealth * (currentHealth - curHealth);
            currentHealth = curHealth;
        }
        if (Time.time <= EndTime && LifeBarFull!=null)
        {
            LifeBarEmpty.SetActive(true);
            LifeBarFull.SetActive(true);
            var rtempty = LifeBarEmpty.GetComponent<RectTransform>();
            var rt = LifeBarFull.GetComponent<RectTransform>();
            if (rt != null && rtempty != null)
            {
                var size = rt.sizeDelta;
                // Bar height is the remaining fraction of LifeTime times the empty bar's height,
                // e.g. 40% left on a 100-unit bar gives 40.
                size.y = Mathf.Abs((Time.time - EndTime) / LifeTime * rtempty.sizeDelta.y);
                rt.sizeDelta = size;
                Vector3 position = rtempty.localPosition;
                // The full bar is offset by minus half the height gap, e.g. (100 - 40) * -0.5 =
                // -30.
                position.y = rtempty.sizeDelta.y - size.y;
                position.y = position.y * -0.5f;
                rt.localPosition = position;
            }
        }

        if (Time.time > EndTime || curHealth<=0)
        {
            Animator anim = gameObject.GetComponent<Animator>();
            // The animator flag keeps the destroy call and bar reset to a single run.
            if (!anim.GetBool("isUnmount"))
            {
                anim.SetBool("isUnmount", true);
                Destroy(gameObject, 0.5f);
                SetEmptyLifeBar(true);
            }
        }
    }

    private void OnDestroy()
    {
        SetEmptyLifeBar(true);
    }

    private void SetEmptyLifeBar(bool setEmpty)
    {
        if (LifeBarEmptyName != null && LifeBarFull != null)
        {
            var rtempty = LifeBarEmpty.GetComponent<RectTransform>();
            var rt = LifeBarFull.GetComponent<RectTransform>();
            rt.sizeDelta = rtempty.sizeDelta;
            if (setEmpty)
            {
                rt.sizeDelta = new Vector2(rtempty.sizeDelta.x, 0);
            }
        }
    }
}
