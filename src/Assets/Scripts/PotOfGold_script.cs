/*
 * Pulls coin bonuses toward this object and draws rainbow lines to star bonuses. Every second it
 * refreshes its list of objects tagged Bonus; between refreshes destroyed entries read as null and
 * are skipped. Coins below height 1 ease toward it, stars take the three LevelStars slots
 * first-come, and slot j drives the line of RainbowObjects[j], white while a star is held and
 * clear otherwise. Touching a bonus collects it through DestroyBonus(true).
 */
using UnityEngine;

public class PotOfGold_script : MonoBehaviour
{
    private float FindTime;
    private float MoveRainbowTime;
    private GameObject[] BonusObjects;
    private GameObject[] LevelStars;
    public GameObject[] RainbowObjects;
    private Vector3[] startPos;
    private Vector3[] EndPos;

	// Use this for initialization
	void Start () 
    {
        FindTime = Time.time + 1.0f;
        // An empty array until the first search, one second after start, lets Update read Length
        // safely.
        BonusObjects = new GameObject[0];
        // Three star slots, matched to rainbow lines by index.
        LevelStars = new GameObject[3];
        foreach(GameObject line in RainbowObjects)
        {
            // Point 0 is never moved later, so every line runs from where this object stood at
            // start.
            line.GetComponent<LineRenderer>().SetPosition(0, transform.position);
            line.GetComponent<LineRenderer>().SetPosition(1, transform.position);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (Time.time > FindTime)
        {
            BonusObjects = GameObject.FindGameObjectsWithTag("Bonus");
            FindTime = Time.time + 1.0f;
        }
        if (BonusObjects.Length > 0)
        {
            foreach (GameObject obj in BonusObjects)
            {
                if (obj != null)
                {
                    BonusMoveScript Move = obj.GetComponent<BonusMoveScript>();
                    if (Move != null)
                    {
                        // coins code
                        if (Move.AddMoney > 0)
                        {
                            if (obj.transform.position.y < 1)
                            {
                                // e.g. at 0.02 seconds per frame a coin closes 3% of the remaining
                                // gap each frame.
                                obj.transform.position = Vector3.Lerp(obj.transform.position, transform.position, Time.deltaTime * 1.5f);
                            }
                        }
                        // stars code
                        if (Move.isStar)
                        {
                            // The search stops at the first empty slot, which it claims, or at the
                            // slot already holding this star, so each star fills one slot and a
                            // fourth is ignored.
                            for (int j = 0; j < LevelStars.Length; j++)
                            {
                                if (LevelStars[j] == null)
                                {
                                    LevelStars[j] = obj;
                                    break;
                                }
                                else if (LevelStars[j] == obj)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }
        // print lines for star coins code
        for (int j = 0; j < RainbowObjects.Length; j++)
        {
            // A destroyed star compares equal to null, so its line is hidden and the slot can be
            // claimed by another star.
            if (LevelStars[j] != null)
            {
                LineRenderer Line = RainbowObjects[j].GetComponent<LineRenderer>();
                Line.SetPosition(1, LevelStars[j].transform.position);
                Line.SetColors(Color.white,Color.white);
            }
            else
            {
                RainbowObjects[j].GetComponent<LineRenderer>().SetColors(Color.clear, Color.clear);            
            }
        }
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Bonus")
        {
            BonusMoveScript Animation = other.gameObject.GetComponent<BonusMoveScript>();
            if (Animation != null)
            {
                Animation.DestroyBonus(true);
            }
        }
    }
}
