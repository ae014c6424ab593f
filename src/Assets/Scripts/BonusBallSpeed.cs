/*
 * Sets every object tagged Ball to the ball type held in BallType.
 */
using UnityEngine;

public class BonusBallSpeed : MonoBehaviour {

	[Tooltip("4-slowBall,5-speedBall")]
	public int BallType = 4;

	public void ChangeBallSpeed() {
		foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball")) {
			ball.GetComponent<BallScript>().Balltype(BallType);
		}
	}
}
