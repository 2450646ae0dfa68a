/*
 * Runs a rival squad leader. Start spawns its zombie followers, which target this transform, along
 * with a floating name tag, and sets the leader's scale from the follower count. After a 1 s delay
 * it wanders between enemyWalkPoint objects and, at jittered intervals, picks something to chase
 * for a fixed time. Followers report through zombieAdd and zombieDown, and when the count reaches
 * zero the leader tells gameManage its name and destroys itself 3 s later. The spawner must set
 * zombieObj, level, zombieColor, nameText and nameInUI before Start runs.
 */
using UnityEngine;
using System.Collections;

public class enemy : MonoBehaviour {
	public int zombieCount;
	[HideInInspector]
	public int level;
	public float speed;
	public float turnCD;
	private float timeTemp_turn;
	public float checkCD;
	public float checkDist;
	public float checkPlayerDist;
	[HideInInspector]
	public GameObject[] zombieObj;
	public Texture zombieColor;
	[HideInInspector]
	public string nameText;
	[HideInInspector]
	public GameObject nameInUI;
	private float timeTemp_check;
	private GameObject[] enemyWalkPoint;
	private Transform target;
	private bool fireDO;
	private int zombieCountTemp;
	// Use this for initialization
	void Start () {
		// Level bounds the prefab pick, because Random.Range(0, level) excludes level, so level 1
		// spawns only zombieObj[0].
		if (level > zombieObj.Length) {
			level = zombieObj.Length;
		}
		// At level 1 the spawner's count is replaced by a fixed 2 followers.
		if (level == 1) {
			zombieCount = 2;
		}
		for (int i = 0; i < zombieCount; i++) {
			zombie zombieScript = (Instantiate(zombieObj [Random.Range (0, level)], transform.position, Quaternion.identity) as GameObject).GetComponent<zombie>();
			zombieScript.target = transform;
			zombieScript.body.material.mainTexture = zombieColor;
			zombieScript.zombieObj = zombieObj;
			zombieScript.level = level;
		}
		StartCoroutine (waitBegin ());
		// Jitter is plus or minus half of turnCD, so a turnCD of 4 retargets after 2 to 6 s.
		timeTemp_turn = Time.time + turnCD + Random.Range (-turnCD/2,turnCD/2);
		zombieCountTemp = zombieCount;
		scaleCheck ();
		name nameScript = (Instantiate(Resources.Load("name") as GameObject, transform.position, Quaternion.identity) as GameObject).GetComponent<name>();
		nameScript.nameText = nameText;
		nameScript.parentObj = transform;
		nameObj = nameScript.gameObject;
	}
	IEnumerator waitBegin(){
		yield return new WaitForSeconds (1f);
		beginDO = true;
		// FindGameObjectsWithTag returns only active objects. Gathering them after the delay picks
		// up the points that gameManage deactivates during spawning and then turns back on.
		enemyWalkPoint = GameObject.FindGameObjectsWithTag ("enemyWalkPoint");
	}
	private bool beginDO;
	void FixedUpdate () {
		if (!beginDO) {
			return;
		}
		// Wandering does not retarget while a chase is running.
		if (Time.time > timeTemp_turn && !fireDO) {
			target = enemyWalkPoint [Random.Range (0, enemyWalkPoint.Length)].transform;
			timeTemp_turn = Time.time + turnCD + Random.Range(-turnCD/2,turnCD/2);
		}
		if (Time.time > timeTemp_check && !fireDO) {
			GameObject[] tempObj = GameObject.FindGameObjectsWithTag("Player");
			foreach (GameObject tempItem in tempObj) {
				// Only the first Player-tagged object named playerTarget is examined. The
				// priorities are: it is within checkPlayerDist, giving a 7 s chase; else the
				// nearest "people" object, giving 6 s; else the nearest Player-tagged object,
				// giving 7 s.
				if (tempItem.name == "playerTarget") {
					if (Vector3.Distance (tempItem.transform.position, transform.position) < checkPlayerDist) {
						target = tempItem.transform;
						fireDO = true;
						StartCoroutine (waitFireOver (7));
						break;
					} else if (FindClosest ("people")) {
						target = FindClosest ("people").transform;
						fireDO = true;
						StartCoroutine (waitFireOver (6));
						break;
					} else if (FindClosest ("Player")) {
						target = FindClosest ("Player").transform;
						fireDO = true;
						StartCoroutine (waitFireOver (7));
						break;
					}
					break;
				}
			}
			timeTemp_check = Time.time + checkCD + Random.Range(-checkCD/2,checkCD/2);
		}
		// The leader moves forward in its own space and turns gradually toward the target, so it
		// follows an arc instead of snapping.
		if (target) {
			transform.Translate (Vector3.forward * speed * Time.deltaTime);
			transform.rotation = Quaternion.Slerp (transform.rotation, Quaternion.LookRotation (target.position - transform.position), 3 * Time.deltaTime);
		}
	}
	IEnumerator waitFireOver(int timeCount){
		yield return new WaitForSeconds (timeCount);
		fireDO = false;
		// After a chase ends, the next check is pushed out by a jittered checkCD.
		timeTemp_check = Time.time + checkCD + Random.Range(-checkCD/2,checkCD/2);
	}
	private GameObject closest;
	/// <summary>
	/// Returns the nearest object with the tag, other than itself, whose squared distance is below
	/// checkDist. A checkDist of 100 therefore means a 10-unit radius, and null is returned when
	/// nothing qualifies.
	/// </summary>
	public GameObject FindClosest(string str){
		GameObject[] gos;
		gos = GameObject.FindGameObjectsWithTag(str);  
		closest = null;

		float distance = Mathf.Infinity;  
		Vector3 position = transform.position;  

		foreach (GameObject go in gos) {  
			Vector3 diff = go.transform.position - position;  
			float curDistance = diff.sqrMagnitude;  
			if (curDistance < distance && go != this.gameObject && curDistance < checkDist) {  
				closest = go;  
				distance = curDistance;  
			}  
		}  
		return closest;  
	}
	public void zombieAdd() {
		zombieCountTemp++;
		scaleCheck ();
	}
	public void zombieDown() {
		zombieCountTemp--;
		scaleCheck ();
		if (zombieCountTemp <= 0) {
			GameObject.FindGameObjectWithTag ("gameManage").GetComponent<gameManage> ().enemyDie (nameText);
			StartCoroutine (waitDestroy ());
			if(nameInUI){
				Destroy (nameInUI);
			}
			Destroy (nameObj);
		}
	}
	IEnumerator waitDestroy(){
		yield return new WaitForSeconds (3);
		Destroy (gameObject);
	}
	/// <summary>
	/// Each follower adds 0.1 to the scale, so 5 followers give 1.5.
	/// </summary>
	void scaleCheck(){
		float scaleTemp = 1 + zombieCountTemp / 10f;
		transform.localScale = new Vector3 (scaleTemp, scaleTemp, scaleTemp);
	}
	private GameObject nameObj;
}
