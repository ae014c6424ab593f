/*
 * Spawns count copies of the first Ball-tagged object and pushes each one forward with the
 * platform's BallForce, spread sideways in a fan. Without a ball or an object named Platform, it
 * does nothing.
 */
using UnityEngine;

public class BonusCloneShield : MonoBehaviour {

	public float FanWidth = 0.3f;

	public void CloneBall(int count) {
		GameObject ball = GameObject.FindGameObjectWithTag("Ball");
		GameObject platform = GameObject.Find("Platform");
		if (ball != null && platform != null) {
			float force = platform.GetComponent<PlatformScript>().BallForce;
			for (int i = 0; i < count; i++) {
				GameObject clone = Instantiate(ball, ball.transform.position, Quaternion.identity) as GameObject;
				Rigidbody rigidbody = clone.GetComponent<Rigidbody>();
				rigidbody.isKinematic = false;
				// With count 3 and FanWidth 0.3, i - 1 gives the sideways parts -0.3, 0 and 0.3.
				Vector3 direction = Vector3.forward + Vector3.right * FanWidth * (i - (count - 1) * 0.5f);
				rigidbody.AddForce(direction * force, ForceMode.Impulse);
			}
		}
	}
}
