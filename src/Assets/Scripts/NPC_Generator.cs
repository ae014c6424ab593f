/*
 * Spawns a copy of NPC every ReloadTime seconds at a start point. With secondStart the first spawn
 * waits one full interval, otherwise it happens on the first Update. With in_A_Row the start
 * points are used in turn, e.g. 0, 1, 2, 0 for three points; otherwise the first point is always
 * used.
 */
using UnityEngine;

public class NPC_Generator : MonoBehaviour {

    [Tooltip("Started enemy")]
    public GameObject NPC;
    [Tooltip("Relod Time")]
    public float ReloadTime = 10;
    [Tooltip("new Enemy start points")]
    public Transform[] StartPoints;
    public bool secondStart = true;
    [Tooltip("One by one")]
    public bool in_A_Row;

    /// <summary>
    /// Index of the next start point in turn order, wrapped back to 0 after the last one.
    /// </summary>
    private int rowNm;
    private float NextNPCTime;

    // Use this for initialization
    void Start () {
        if (secondStart)
        {
            NextNPCTime = Time.time + ReloadTime;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Time.time>NextNPCTime)
        {
            NextNPCTime = Time.time + ReloadTime;

            var startPoint = StartPoints[0];
            if (in_A_Row)
            {
                startPoint = StartPoints[rowNm];
                rowNm++;
                if (rowNm >= StartPoints.Length)
                {
                    rowNm = 0;
                }
            }
            Instantiate(NPC, startPoint.position, startPoint.rotation);
        }
	}
}
