/*
 * Runs one tutorial step while training_script.TrainingStage equals Stage and the saved "Input"
 * preference matches ifInputState, where 0 matches any preference. With a cursor, it glides the
 * cursor toward ResultPosition or onto emulated buttons, can hold the player at its start pose,
 * and shows a click image on arrival. Without a cursor, the step ends when the player comes within
 * 1 unit. Once the stage is one ahead, it clicks the last emulated button, topping up coins if
 * AddGold is set. Ending a step returns the cursor to its canvas and destroys this object.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store.Example;

public class training_animationScript : MonoBehaviour {

	public int Stage;
	public int ifInputState;
	public GameObject CursorButton;
	public Vector2 ResultPosition;
	public bool SecondMove;
	public Vector2 SecondPosition;
	private float ChangePositionTime;
	public bool DisableInput;
	public bool DisableCursor;
	public GameObject Player;
	private Vector3 StartPlayerPosition;
	private Quaternion StartPlayerRotation;
	public GameObject[] DisableObjects;
	public GameObject[] EmulatedButtons;
	public int AddGold;
	private GameObject SkipTutorialButton;
	public bool finalStage;
	private Transform Canvas;
	public bool isThirdMove;
	
	void Start () {
		if (finalStage) {
			SkipTutorialButton = GameObject.Find("SkipPanel");
		}
		// Far in the future until arrival sets it to 1.5 seconds ahead.
		ChangePositionTime = Time.time + 999;
		
		if (PlayerPrefs.GetInt("Input") == ifInputState || ifInputState == 0) {
		
			if (CursorButton != null) {
				Canvas = CursorButton.transform.parent;
			}
			
			if (Player != null) {
				StartPlayerPosition = Player.transform.position;
				
				PlatformScript playerScr = Player.GetComponent<PlatformScript>();
				// Player must carry a PlatformScript with KnightObj; this rotation is restored
				// every step while DisableInput is set.
				StartPlayerRotation = playerScr.KnightObj.transform.localRotation;
			}
			
			foreach (GameObject gobj in DisableObjects) {
				gobj.SetActive(false);
			}
		}
		
		
		// In Input mode 3 this step is passed over at once by advancing the stage through the
		// cursor's training_script.
		if (PlayerPrefs.GetInt("Input") == 3 && isThirdMove) {
			CursorButton.GetComponent<training_script>().ChangeStage();
		}
	}

	void FixedUpdate () {
		if (PlayerPrefs.GetInt("Input") == ifInputState || ifInputState == 0) {
			// After the arrival delay, a two-move step retargets the cursor to SecondPosition.
			if (Time.time > ChangePositionTime && SecondMove) {
				ResultPosition = SecondPosition;
			}
			
			if (training_script.TrainingStage == Stage) {
				
				if (CursorButton != null && !DisableCursor) {
					Button Btn = CursorButton.GetComponent<Button>();
					
					if (SecondMove) {
						// The cursor button cannot be pressed during a two-move step.
						Btn.interactable = false;
					} else {
						Btn.interactable = true;
					}
				}
				
				
				if (CursorButton != null && !DisableCursor) {
					RectTransform rt = CursorButton.GetComponent<RectTransform>();
                                
					if (CursorButton.activeSelf == false) {
						CursorButton.SetActive(true);
						
						foreach (Transform child in CursorButton.transform) { 
							if (child.name == "ClickImage") {
								child.gameObject.SetActive(false);
							}
						}

						// Canvas is the cursor's parent captured in Start; anchoring at (0,0)
						// starts the glide from there.
						CursorButton.transform.SetParent( Canvas );
						rt.anchoredPosition = new Vector2(0, 0);
					}
					
					if (EmulatedButtons.Length > 0) {
						foreach (GameObject eBtn in EmulatedButtons) {
							
							if (eBtn != null) {
								// The cursor is reparented to each non-null emulated button in
								// turn, so it ends on the last one and glides to that button's
								// anchor.
								CursorButton.transform.SetParent(eBtn.transform);
								rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, new Vector2(0, 0), Time.deltaTime * 14);
							}
						}
					} else if (!SecondMove) {
						rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, ResultPosition, Time.deltaTime * 4);
					} else {
						rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, ResultPosition, Time.deltaTime);
					}
					
					if (DisableInput && !GameController.isVictory) {
						Player.transform.position = StartPlayerPosition;
						PlatformScript playerScr = Player.GetComponent<PlatformScript>();
						playerScr.KnightObj.transform.localRotation = StartPlayerRotation;
					}
					
					// Arrival means within 20 units of the parent's anchor point.
					if (Vector2.Distance(rt.anchoredPosition, Vector2.zero) < 20) {
						foreach (Transform child in CursorButton.transform) {
							if (!child.gameObject.activeSelf) { 
								if (child.name == "ClickImage") {
									child.gameObject.SetActive(true);
								}
							}
							// Runs for each child, and again on every frame the cursor stays in
							// range, so ChangePositionTime keeps moving 1.5 seconds ahead.
							ChangePositionTime = Time.time + 1.5f;
							Destroy(gameObject, 3f);
						}
					}
				} else if (Player != null && Vector3.Distance(transform.position, Player.transform.position) < 1) {
					// Without a cursor, the player reaching this object completes the stage.
					training_script.TrainingStage++;
					if (CursorButton != null && Canvas != null) {
						CursorButton.transform.SetParent( Canvas );
					}
					Destroy(gameObject);
					if (SkipTutorialButton != null && finalStage) {
						SkipTutorialButton.GetComponent<ButtonScript>().HiddenState(true);
					}
				}
				
			} else if (training_script.TrainingStage - Stage == 1){
				if (EmulatedButtons.Length > 0) {
					int eIndex = 0;
					// Picks the last non-null emulated button, or index 0 if none are set.
					for (int index = 0; index < EmulatedButtons.Length; index++) {
						if (EmulatedButtons[index] != null) {
							eIndex = index;
						}
					}
					
					Button eBtn = EmulatedButtons[eIndex].GetComponent<Button>();
					
					if (AddGold != 0) {
						int gold = Soomla.Store.StoreInventory.GetItemBalance(SoomlaMarket.COINS_CURRENCY_ITEM_ID);
				
						// Coins are given only when the balance is below AddGold, which leaves the
						// balance at least AddGold before the click.
						if (gold < AddGold) {
							Soomla.Store.StoreInventory.GiveItem(SoomlaMarket.COINS_CURRENCY_ITEM_ID, AddGold);
						}
					}
					
					eBtn.onClick.Invoke();
				}
				
				if (CursorButton != null && Canvas != null) {
					CursorButton.transform.SetParent( Canvas );
				}
				Destroy(gameObject);
				if (SkipTutorialButton != null && finalStage) {
					SkipTutorialButton.GetComponent<ButtonScript>().HiddenState(true);
				}
			}
		}
	}
	
	void OnDestroy() {
		if (SecondMove) {
			// A two-move step advances the stage again when destroyed, on top of any increment
			// made in FixedUpdate.
			training_script.TrainingStage++;
		}
		
		if (finalStage && SkipTutorialButton != null) {
			SkipTutorialButton.GetComponent<ButtonScript>().HiddenState(true);
		}
	}
}
