/*
 * On Awake, moves this object to one randomly chosen entry of randomPoints and copies that point's
 * local Euler angles.
 */
using UnityEngine;

public class PlayerPositionSwitcher : MonoBehaviour {

	public Transform[] randomPoints;

	// Use this for initialization
	void Awake () {
		// Integer Random.Range excludes its upper bound, so with 4 points ran is 0 to 3.
		int ran = Random.Range(0, randomPoints.Length);
	
		transform.position = randomPoints [ran].position;
		transform.localEulerAngles = new Vector3 (randomPoints [ran].localEulerAngles.x,
		                                          randomPoints [ran].localEulerAngles.y,
		                                          randomPoints [ran].localEulerAngles.z);
	}

}
