/*
 * Moves the player by the input axes and owns its horde: begin spawns zombieCount zombies through
 * addZombie, and from then on Update calls gameLose once no active player-side zombie is left.
 */
using UnityEngine;

public class player : MonoBehaviour {
	public int zombieCount;
	public float speed;
	[HideInInspector]
	public GameObject[] zombieObj;
	private bool beginDO;
	private bool loseDO;
	public void begin () {
		for (int i = 0; i < zombieCount; i++) {
			addZombie ();
		}
		beginDO = true;
	}
	public void addZombie () {
		// A random prefab within 2 units on x and z; level is the prefab count, so conversions can
		// pick any prefab.
		zombie zombieScript = (Instantiate (zombieObj [Random.Range (0, zombieObj.Length)], transform.position + new Vector3 (Random.Range (-2f, 2f), 0, Random.Range (-2f, 2f)), Quaternion.identity) as GameObject).GetComponent<zombie> ();
		zombieScript.target = transform;
		zombieScript.isPlayer = true;
		zombieScript.zombieObj = zombieObj;
		zombieScript.level = zombieObj.Length;
	}
	void Update () {
		transform.Translate (new Vector3 (Input.GetAxis ("Horizontal"), 0, Input.GetAxis ("Vertical")) * speed * Time.deltaTime);
		if (!beginDO || loseDO) {
			return;
		}
		foreach (GameObject item in GameObject.FindGameObjectsWithTag ("zombie")) {
			if (item.GetComponent<zombie> ().isPlayer) {
				return;
			}
		}
		loseDO = true;
		GameObject.FindGameObjectWithTag ("gameManage").GetComponent<gameManage> ().gameLose ();
	}
}
