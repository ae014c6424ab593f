/*
 * Backs a shout button with three shout kinds and a shared cooldown. GiveShout spawns the chosen
 * prefab 2 units ahead of the Player at ground height, plays its sound (found by name among
 * Sound-tagged objects in Start), disables the button and sets EndReloadTime; Update then fills
 * DialImage as the cooldown runs and re-enables the button when it ends. The angel shout also
 * stuns every NPC_AI enemy for StunTime times GameController.VoicePowerFactor, and a factor of 2
 * tints the shout image red.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShoutsScript : MonoBehaviour
{
    public GameObject Shout;
    private GameObject ShoutSound;
    public GameObject AngelShout;
    private GameObject AngelShoutSound;
    public float StunTime;
    public GameObject ThunderShout;
    private GameObject ThunderShoutSound;
    public float ReloadTime;
    /// <summary>
    /// Per-kind change to the cooldown: half for the basic shout, none for angel, double for
    /// thunder; e.g. ReloadTime 10 gives 5, 10 and 20 seconds.
    /// </summary>
    private float AddTime;
    public GameObject DialImage;
    public float EndReloadTime;
    public Image ShoutImage;

	// Use this for initialization
	void Start () 
    {
        // Starting at the current time makes the button ready at once.
        EndReloadTime = Time.time;
        Image Shout_image = DialImage.GetComponent<Image>();
        if (Shout_image != null)
        {
            Shout_image.fillAmount = 0;
        }
        GameObject[] sounds = GameObject.FindGameObjectsWithTag("Sound");
        foreach (GameObject sound in sounds)
        {
            if (sound.name == "ShoutSound")
            {
                ShoutSound = sound;
            }
            else if (sound.name == "AngelShoutSound")
            {
                AngelShoutSound = sound;
            }
            else if (sound.name == "ThunderShoutSound")
            {
                ThunderShoutSound = sound;
            }
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(GameController.VoicePowerFactor == 2)
        {
            ShoutImage.color=Color.red;
        }
        Image Shout_image = DialImage.GetComponent<Image>();
        if (Time.time >= EndReloadTime)
        {
            Button ShoutButton = gameObject.GetComponent<Button>();
            if (ShoutButton != null && !ShoutButton.interactable)
            {
                ShoutButton.interactable = true;
            }
            if (Shout_image != null)
            {
                Shout_image.fillAmount = 0;
            }
        }
        else
        {
            // Fill is the elapsed fraction, e.g. 5 seconds left of 20 gives 1 - 5/20 = 0.75;
            // AddTime is the one set by the last shout, so the total matches EndReloadTime.
            Shout_image.fillAmount = 1 - ((EndReloadTime - Time.time) / (ReloadTime + AddTime));
        }
	}

    public void GiveShout(int VoiceType)
    {
        GameObject ShoutObj = Shout;
        GameObject ThisShoutSound = ShoutSound;
        AddTime = ReloadTime * -0.5f;
        if (VoiceType == 1)
        {
            ShoutObj = AngelShout;
            ThisShoutSound = AngelShoutSound;
            AddTime = 0;
            GameObject[] enemys = GameObject.FindGameObjectsWithTag("Enemy");
            foreach (GameObject enemy in enemys)
            {
                NPC_AI script = enemy.GetComponent<NPC_AI>();
                if (script != null)
                {
                    script.StunEnemy(StunTime * GameController.VoicePowerFactor, true);
                }
            }
        }
        else if (VoiceType == 2)
        {
            ShoutObj = ThunderShout;
            ThisShoutSound = ThunderShoutSound;
            AddTime = ReloadTime;
        }

        GameObject player = GameObject.FindWithTag("Player");
        Vector3 Pos = new Vector3(player.transform.position.x, 0, player.transform.position.z + 2);
        GameObject ActiveShout = Instantiate(ShoutObj, Pos, player.transform.rotation) as GameObject;
        ThisShoutSound.GetComponent<AudioSource>().Play();
        EndReloadTime = Time.time + ReloadTime + AddTime;
        Button ShoutButton = gameObject.GetComponent<Button>();
        if (ShoutButton != null)
        {
            ShoutButton.interactable = false;
        }
        // The shout object is removed 3 seconds after it is spawned.
        Destroy(ActiveShout, 3);
    }
}
