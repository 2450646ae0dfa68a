/*
 * Turns its object by SpinSpeed degrees per second about local axes, timed by real time, so
 * Time.timeScale has no effect.
 */
using UnityEngine;

public class SpinObject : MonoBehaviour {

	public Vector3 SpinSpeed;
	
	private float _timeAtLastFrame = 0.0f;
	private float _timeAtCurrentFrame  = 0.0f;
	private float deltaTime = 0.0f;

	// Update is called once per frame
	void Update() {
		// record times
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		// The first frame's delta spans all time since startup.
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame;
		_timeAtLastFrame = _timeAtCurrentFrame;
		transform.Rotate(SpinSpeed * deltaTime, Space.Self);
	}
}
