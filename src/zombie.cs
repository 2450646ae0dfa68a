/*
 * Drives one zombie of either side: it walks toward its target until within followDist, attacks at
 * most once per attackCD seconds, and removes itself once its HPshow health is zero or less.
 * FindFoe takes any person or a zombie of the other side within attackDist. Attack damages a
 * zombie, but replaces a person with a new zombie of this side and target, then calls coinAdd for
 * the player side or the leader's zombieAdd otherwise.
 */
using UnityEngine;

public class zombie : MonoBehaviour {
	[HideInInspector]
	public Transform target;
	public Renderer body;
	[HideInInspector]
	public GameObject[] zombieObj;
	[HideInInspector]
	public int level;
	[HideInInspector]
	public bool isPlayer;
	public float speed;
	public float followDist;
	public float attackDist;
	public float attackCD;
	public float damage;
	private float timeTemp_attack;
	private HPshow HPScript;
	private float HPAll = 100f;
	void Start () {
		HPScript = GetComponent<HPshow> ();
		HPScript.isPlayer = isPlayer;
	}
	void Update () {
		// It is deactivated first so that tag searches later this frame skip it; an enemy zombie
		// tells its leader, and Destroy removes the zombie at the end of the frame.
		if (HPScript.HP <= 0) {
			gameObject.SetActive (false);
			if (!isPlayer) {
				target.GetComponent<enemy> ().zombieDown ();
			}
			Destroy (gameObject);
			return;
		}
		if (target && Vector3.Distance (target.position, transform.position) > followDist) {
			transform.rotation = Quaternion.LookRotation (target.position - transform.position);
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
		}
		if (Time.time > timeTemp_attack) {
			GameObject foe = FindFoe ();
			if (foe) {
				attack (foe);
				timeTemp_attack = Time.time + attackCD;
			}
		}
	}
	GameObject FindFoe () {
		foreach (string foeTag in new string[] { "zombie", "people" }) {
			foreach (GameObject item in GameObject.FindGameObjectsWithTag (foeTag)) {
				zombie zombieScript = item.GetComponent<zombie> ();
				// Zombies are checked before people; a person has no zombie script and so is a foe
				// to both sides.
				if ((!zombieScript || zombieScript.isPlayer != isPlayer) && Vector3.Distance (item.transform.position, transform.position) < attackDist) {
					return item;
				}
			}
		}
		return null;
	}
	void attack (GameObject foe) {
		if (foe.GetComponent<zombie> ()) {
			foe.GetComponent<HPshow> ().hit (damage);
			return;
		}
		zombie zombieScript = (Instantiate (zombieObj [Random.Range (0, level)], foe.transform.position, Quaternion.identity) as GameObject).GetComponent<zombie> ();
		zombieScript.target = target;
		zombieScript.body.material.mainTexture = body.material.mainTexture;
		zombieScript.zombieObj = zombieObj;
		zombieScript.level = level;
		zombieScript.isPlayer = isPlayer;
		foe.SetActive (false);
		Destroy (foe);
		if (isPlayer) {
			GameObject.FindGameObjectWithTag ("gameManage").GetComponent<gameManage> ().coinAdd ();
		} else {
			target.GetComponent<enemy> ().zombieAdd ();
		}
	}
	public void recover () {
		HPScript.HP = HPAll;
		HPScript.recover ();
	}
}
