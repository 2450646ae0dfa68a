/*
 * Runs one button's cooldown: begin starts a coroutine that waits CD seconds of game time, then
 * sets the gameManage ready flag chosen by btnName.
 */
using UnityEngine;
using System.Collections;

public class btnLock : MonoBehaviour {
	[HideInInspector]
	public string btnName;
	[HideInInspector]
	public float CD;
	public void begin () {
		StartCoroutine (waitCD ());
	}
	IEnumerator waitCD () {
		// btnName and CD are set after begin() returns.
		yield return null;
		yield return new WaitForSeconds (CD);
		gameManage gameScript = GameObject.FindGameObjectWithTag ("gameManage").GetComponent<gameManage> ();
		if (btnName == "btnRecover") {
			gameScript.btnRecoverDO = true;
		}
		if (btnName == "btnAddZombie") {
			gameScript.btnAddZombieDO = true;
		}
	}
}
