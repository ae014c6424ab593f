using UnityEngine;

public class ChainScript : MonoBehaviour {

	Vector3 StartPoint; // Start chain position
	Vector3 ChainEndPoint; // End chain position
	public bool PlayerChain = true;
	
	// Update is called once per frame
	void Update () {
		// Each frame the line runs from the ball to the platform's chain anchor; if either is
		// missing, its last known point is kept.
		if (PlayerChain) {
			// Get Platform position
			GameObject PlatformObj = GameObject.Find("Platform");
			if (PlatformObj != null) {
				PlatformScript Platform = PlatformObj.GetComponent<PlatformScript>();
				if (Platform != null) {
					ChainEndPoint = Platform.StartChainPosition.position;
				}
			}
			// Get Ball position
			GameObject Ball = GameObject.FindGameObjectWithTag("Ball");
			if (Ball != null) {
				StartPoint = Ball.transform.position;
			}
			// Update chain
			LineRenderer LR = gameObject.GetComponent<LineRenderer>();
			if (LR != null) {
				LR.SetPosition(0,StartPoint);
				LR.SetPosition(1,ChainEndPoint);
				// The texture tiles 0.3 times per unit of length, with at least one tile: 10 units
				// gives 3, and 2 units gives 1.
				float texScale = Vector3.Distance(StartPoint, ChainEndPoint)*0.3f;
				if (texScale < 1) {
					texScale = 1;
				}
				LR.GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(texScale,1));
			}
		}
	}
}
