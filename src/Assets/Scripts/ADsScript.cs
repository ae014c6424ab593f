using UnityEngine;
 
 
public class ADsScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
 
 
    // Update is called once per frame
    void Update()
    {
    }
 
    public void AddLifeAndViewADs()
    {
        // The extra life and the ad only happen on Android; on other platforms this does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            GameController.PlayerHealth++;
            AdBuddizBinding.ShowAd();
        }
    }  
}
