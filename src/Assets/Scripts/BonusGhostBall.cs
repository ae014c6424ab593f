/*
 * Switches every Ball-tagged object to ball type 6.
 */
using UnityEngine;

public class BonusGhostBall : MonoBehaviour {

	public void GhostBalls() {
		foreach (GameObject ball in GameObject.FindGameObjectsWithTag("Ball")) {
			ball.GetComponent<BallScript>().Balltype(6);
		}
	}
}
