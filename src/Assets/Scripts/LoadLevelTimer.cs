/*
 * Loads the named scene once more than LoadTime seconds have passed since Start.
 */
using UnityEngine;

public class LoadLevelTimer : MonoBehaviour {
    public float LoadTime;
    public string LoadedLevelName;

    float StartTime;


    void Start(){
        StartTime = Time.time;
    }

    void Update(){
        // Strict comparison: a LoadTime of 0 loads on the second frame, not the first.
        if( Time.time-StartTime > LoadTime){
            Application.LoadLevel(LoadedLevelName);
        }
    }
}
