/*
 * Runs one level. Start reads saved progress from PlayerPrefs (tutorial flag, level, coins) and
 * fills the lookup tables in countCheck. It then spawns the level's rival squads at random walk
 * points, each with a follower count, color, name and UI label, and starts the player. Each rival
 * reports its defeat through enemyDie. When none remain, the level reward is paid, the saved level
 * advances and the win panel appears after a delay, while gameLose shows the lose panel instead.
 * Button handlers control time scale, scene loads, and two abilities gated by cooldowns handed to
 * a btnLock.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class gameManage : MonoBehaviour {
	public Texture[] zombieColor;
	[HideInInspector]
	public int[] enemyCountLevel;
	private int enemyCountTemp;
	/// <summary>
	/// Set in the inspector, this is the centre of the random follower count per level, and it is
	/// clamped the same way as enemyCountLevel.
	/// </summary>
	public int[] zombieCountLevel;
	public Text levelText;
	public GameObject[] zombieObj;
	public player playerScript;
	public GameObject gameWinUI;
	public GameObject gameLoseUI;
	public Text showText;
	public Text coinText;
	[HideInInspector]
	public int[] rewardLevel;
	public Text rewardText;
	[HideInInspector]
	public string[] enemyName;
	public GameObject nameInUI;
	public float btnRecoverCD;
	public float btnAddZombieCD;
	[HideInInspector]
	public string[] sceneName;
	public GameObject controlTis;
	public GameObject playTis;
	/// <summary>
	/// Holds the saved level number, which indexes every per-level table after clamping.
	/// </summary>
	private int level;
	private int levelTempZombieCount;
	private int levelTempEnemyCount;
	private int coinCount;
	public int tutorial;
	/// <summary>
	/// Start calls this before any table is read. It overwrites whatever these hidden public arrays
	/// held.
	/// </summary>
	void countCheck(){
		//enemy
		enemyCountLevel = new int[11];
		enemyCountLevel[0] = 1;
		enemyCountLevel[1] = 1;
		enemyCountLevel[2] = 1;
		enemyCountLevel[3] = 2;
		enemyCountLevel[4] = 2;
		enemyCountLevel[5] = 2;
		enemyCountLevel[6] = 3;
		enemyCountLevel[7] = 3;
		enemyCountLevel[8] = 3;
		enemyCountLevel[9] = 4;
		enemyCountLevel[10] = 4;

		//reward
		rewardLevel = new int[31];
		rewardLevel[0] = 0;
		rewardLevel[1] = 50;
		rewardLevel[2] = 70;
		rewardLevel[3] = 90;
		rewardLevel[4] = 110;
		rewardLevel[5] = 130;
		rewardLevel[6] = 150;
		rewardLevel[7] = 170;
		rewardLevel[8] = 190;
		rewardLevel[9] = 210;
		rewardLevel[10] = 230;
		rewardLevel[11] = 250;
		rewardLevel[12] = 270;
		rewardLevel[13] = 290;
		rewardLevel[14] = 310;
		rewardLevel[15] = 330;
		rewardLevel[16] = 350;
		rewardLevel[17] = 370;
		rewardLevel[18] = 390;
		rewardLevel[19] = 410;
		rewardLevel[20] = 430;
		rewardLevel[21] = 450;
		rewardLevel[22] = 470;
		rewardLevel[23] = 490;
		rewardLevel[24] = 510;
		rewardLevel[25] = 530;
		rewardLevel[26] = 550;
		rewardLevel[27] = 570;
		rewardLevel[28] = 590;
		rewardLevel[29] = 610;
		rewardLevel[30] = 630;

		//name
		enemyName = new string[176];
		enemyName [0] = "Kelly";
		enemyName [1] = "Linda";
		enemyName [2] = "Lily";
		enemyName [3] = "Joan";
		enemyName [4] = "Betty";
		enemyName [5] = "Whitney";
		enemyName [6] = "Charles";
		enemyName [7] = "Vincent";
		enemyName [8] = "James";
		enemyName [9] = "Gary";
		enemyName [10] = "Mark";
		enemyName [11] = "William";
		enemyName [12] = "Henry";
		enemyName [13] = "Martin";
		enemyName [14] = "Bill";
		enemyName [15] = "Joseph";
		enemyName [16] = "Gigi";
		enemyName [17] = "Rachel";
		enemyName [18] = "Reese";
		enemyName [19] = "Jennie";
		enemyName [20] = "Michelle";
		enemyName [21] = "Fox";
		enemyName [22] = "Jeff";
		enemyName [23] = "Eric";
		enemyName [24] = "User3245";
		enemyName [24] = "User4312";
		enemyName [25] = "User4430";
		enemyName [26] = "User4102";
		enemyName [27] = "user1101";
		enemyName [28] = "user0931";
		enemyName [29] = "User2098";
		enemyName [30] = "User4431";
		
		enemyName [31] = "Раиса";
		enemyName [32] = "拉伊";
		enemyName [33] = "Лилия";
		enemyName [34] = "莉莉娅";
		enemyName [35] = "Людмила";
		enemyName [36] = "柳德米拉";
		enemyName [37] = "Мария";
		enemyName [38] = "Лариса";
		enemyName [39] = "Диана";
		enemyName [40] = "Аврора";
		
		enemyName [41] = "Analia";
		enemyName [42] = "User8310";
		enemyName [43] = "阿维利亚";
		enemyName [44] = "User8310";
		enemyName [45] = "User8310";
		enemyName [46] = "乌尔瓦诺";
		enemyName [47] = "乌尔丽卡";
		enemyName [48] = "提圈";
		enemyName [49] = "图柳";
		enemyName [50] = "瓜尔特里奥";
		enemyName [51] = "格拉西亚诺";
		enemyName [52] = "格雷特";
		enemyName [53] = "贡萨维奥";
		enemyName [54] = "格洛丽亚";
		
		enemyName [55] = "Glauco";
		enemyName [56] = "Giselle";
		enemyName [57] = "Mila";
		enemyName [58] = "吉赛尔";
		enemyName [59] = "希奥尔希奥 ";
		enemyName [60] = "吉诺瓦";
		enemyName [61] = "Vitor";
		enemyName [62] = "Thais";
		enemyName [63] = "Cris";
		enemyName [64] = "Rafa";
		enemyName [65] = "Rafaela";
		enemyName [66] = "Gil";
		enemyName [67] = "Mirna";
		enemyName [68] = "Monike";
		enemyName [69] = "Delicinha";
		enemyName [70] = "艾梅林达";
		enemyName [71] = "艾尔斯琳";
		enemyName [72] = "艾玮拉";
		enemyName [73] = "Dalila";
		enemyName [74] = "Almir";
		enemyName [75] = "Gasp";
		enemyName [76] = "Thanos";
		enemyName [77] = "伊良";
		enemyName [78] = "Eliane";
		enemyName [79] = "Dengosa";
		enemyName [80] = "Fael";
		enemyName [81] = "Cleyton";
		enemyName [82] = "Antonio";
		enemyName [83] = "Luiz";
		enemyName [84] = "Sabrina";
		enemyName [85] = "Vivi";
		enemyName [86] = "Gwen";
		enemyName [87] = "Spider";
		enemyName [88] = "艾莉森达";
		enemyName [89] = "User8310";
		enemyName [90] = "User8310";
		enemyName [91] = "User8310";
		enemyName [92] = "User8310";
		enemyName [93] = "亚历山德琳";
		enemyName [94] = "赛玛";
		enemyName [95] = "西梅奥";
		enemyName [96] = "希克斯特";
		enemyName [97] = "苏妮娅 ";
		enemyName [98] = "苏萨娜";
		enemyName [99] = "特科拉";
		enemyName [100] = "托马斯";
		enemyName [101] = "瓦伦丁";
		enemyName [102] = " 阿丽娅";
		enemyName [103] = "阿隆";
		
		enemyName [104] = "Aaron";
		enemyName [105] = "阿巴迪";
		enemyName [106] = "Abadie";
		enemyName [107] = "阿布迪阿斯 ";
		enemyName [108] = "阿卜杜拉";
		enemyName [109] = "Abdulla";
		enemyName [110] = "阿贝拉尔";
		enemyName [111] = "阿维拉多";
		enemyName [112] = "Abelardo";
		enemyName [113] = "Ademir";
		enemyName [114] = "Milena";
		enemyName [115] = "Andreia";
		enemyName [116] = "Guga";
		enemyName [117] = "Narnia";
		enemyName [118] = "Mikael";
		enemyName [119] = "Eliel";
		enemyName [120] = "Sam";
		enemyName [121] = "阿丹";
		enemyName [122] = "阿黛尔";
		enemyName [123] = "Adele";
		enemyName [124] = "阿德琳";
		enemyName [125] = "阿德里安娜";
		enemyName [126] = "Adriene";
		enemyName [127] = "阿德利安";
		enemyName [128] = "阿塞维多 ";
		enemyName [129] = "Paulo";
		enemyName [130] = "Nina";
		enemyName [131] = "Alice";
		enemyName [132] = "Apollo";
		enemyName [133] = "Jane";
		enemyName [134] = "Susana";
		enemyName [135] = "希克斯特 ";
		enemyName [136] = "Paloma";
		enemyName [137] = "Arthur";
		enemyName [138] = "John";
		enemyName [139] = "Bruna";
		enemyName [140] = "Caio";
		enemyName [141] = "Felipe";
		enemyName [142] = "Vera";
		enemyName [143] = "Samantha";
		enemyName [144] = "Gilia";
		enemyName [145] = "Carlos";
		enemyName [146] = "Mara";
		enemyName [147] = "Leo";
		enemyName [148] = "Jose";
		enemyName [149] = "Joao";
		enemyName [150] = "Pedro";
		enemyName [151] = "Paulo";
		enemyName [152] = "Junior";
		enemyName [153] = "安德雷";
		enemyName [154] = "Andrzej";
		enemyName [155] = "Henryk";
		enemyName [156] = "亚洛斯拉夫";
		enemyName [157] = "Jarosław";
		enemyName [158] = "克什斯托弗";
		enemyName [159] = "Krzysztof";
		enemyName [160] = "拉多斯瓦夫";
		enemyName [161] = "Radosław";
		enemyName [162] = "Mikołaj";
		enemyName [163] = "Robert";
		enemyName [164] = "Daniel";
		enemyName [165] = "Batman";
		enemyName [166] = "Iro-man";
		enemyName [167] = "Gang";
		enemyName [168] = "Fire";
		enemyName [169] = "Punch";
		enemyName [170] = "Lindinha";
		enemyName [171] = "meutudo";
		enemyName [172] = "teteu";
		enemyName [173] = "Kassandra";
		enemyName [174] = "Liu";
		enemyName [175] = "阿塞维多 ";

		//scene
		sceneName = new string[26];
		sceneName [0] = "Shanghai";
		sceneName [1] = "Shanghai";
		sceneName [2] = "bombay";
		sceneName [3] = "Nagasaki";
		sceneName [4] = "Busan";
		sceneName [5] = "Singapore";
		sceneName [6] = "Chicago";
		sceneName [7] = "London";
		sceneName [8] = "Paris";
		sceneName [9] = "Munich";
		sceneName [10] = "Moscow";
		sceneName [11] = "Geneva";
		sceneName [12] = "Turin";
		sceneName [13] = "Sydney";
		sceneName [14] = "Madrid";
		sceneName [15] = "Seoul";
		sceneName [16] = "Toronto";
		sceneName [17] = "Kuala Lumpur";
		sceneName [18] = "Milan";
		sceneName [19] = "Jakarta";
		sceneName [20] = "Taipei";
		sceneName [21] = "St Paul";
		sceneName [22] = "Mexico City";
		sceneName [23] = "Vienna";
		sceneName [24] = "Bragg";
		sceneName [25] = "Melbourne";
	}
	public void botaomenu(){
		Application.LoadLevel ("main");
	}

	void Start () {
		// GetInt returns 0 for a missing key, so the first run shows the hint and stores 3 to
		// prevent a repeat. fechar hides the hint after 17 s either way.
		tutorial = PlayerPrefs.GetInt("tutorial");
		if (tutorial == 0) {
			playTis.SetActive (true);
			PlayerPrefs.SetInt("tutorial",3);
		}
		StartCoroutine (fechar());

		countCheck ();
		// A missing level key reads as 0, so a new save starts at level 4.
		level = PlayerPrefs.GetInt("level");
		if (level == 0) {
			PlayerPrefs.SetInt ("level", 4);
			level = 4;
		}
		if (controlTis) {
			if (level == 1) {
				if(playTis){
					playTis.SetActive (true);
				}
			}
		}
		// A level beyond the scene table shows a random scene name, so level 30 picks one of the
		// 26 names.
		int levelTemp = level;
		if (levelTemp >= sceneName.Length) {
			levelTemp = Random.Range(0,sceneName.Length);
		}
		levelText.text = "Level  " + level + " - " + sceneName[levelTemp];
		coinCount = PlayerPrefs.GetInt ("coin");
		coinText.text = "" + coinCount;
		int i;

		// This list is taken while all points are active, so it can reactivate the ones hidden
		// during spawning.
		GameObject[] enemyWalkPoint = GameObject.FindGameObjectsWithTag ("enemyWalkPoint");
		levelTempZombieCount = level;
		if (levelTempZombieCount >= zombieCountLevel.Length) {
			levelTempZombieCount = zombieCountLevel.Length - 1;
		}
		levelTempEnemyCount = level;
		if (levelTempEnemyCount >= enemyCountLevel.Length) {
			levelTempEnemyCount = enemyCountLevel.Length - 1;
		}
		// Each rival spawns at a currently active walk point, and that point is deactivated at the
		// end of the iteration so the next rival cannot reuse it. This needs at least as many
		// points as rivals.
		for (i = 0; i < enemyCountLevel[levelTempEnemyCount]; i++) {
			GameObject[] enemyWalkPoint2 = GameObject.FindGameObjectsWithTag ("enemyWalkPoint");
			Transform enemyPos = enemyWalkPoint2 [Random.Range (0, enemyWalkPoint2.Length)].transform;
			enemy enemyScript = (Instantiate (Resources.Load ("enemyTarget") as GameObject, enemyPos.position, Quaternion.identity) as GameObject).GetComponent<enemy>();
			enemyScript.zombieObj = zombieObj;
			// Integer Random.Range excludes the upper bound, so a centre of 6 yields 4 to 7
			// followers.
			enemyScript.zombieCount = Random.Range(zombieCountLevel[levelTempZombieCount]-2,zombieCountLevel[levelTempZombieCount]+2);
			// The first rivals get distinct colors in order, and any rivals beyond the color list
			// get a random one.
			if (i >= zombieColor.Length) {
				enemyScript.zombieColor = zombieColor [Random.Range (0, zombieColor.Length)];
			} else {
				enemyScript.zombieColor = zombieColor [i];
			}
			enemyScript.level = level;
			// The name pool is split into equal bands, one per rival, so rivals draw from disjoint
			// ranges. For 2 rivals the bands are 88 names each (0 to 87 and 88 to 175), and for 3
			// rivals they are 58 each, covering 0 to 173.
			int nameDivisionCount = Mathf.FloorToInt (enemyName.Length / enemyCountLevel [levelTempEnemyCount]);
			enemyScript.nameText = enemyName [Random.Range (i * nameDivisionCount, i * nameDivisionCount + nameDivisionCount)] + "<color=#81C194FF><size=10>'s Drubs</size></color>";
			// Clones the template label and places the clone under the same UI parent. Assigning
			// parent keeps world scale, so local scale is reset to 1.
			GameObject tempObj = Instantiate (nameInUI, nameInUI.transform.position, Quaternion.identity) as GameObject;
			tempObj.GetComponent<Text> ().text = enemyScript.nameText;
			tempObj.SetActive (true);
			tempObj.transform.parent = nameInUI.transform.parent;
			tempObj.transform.localScale = new Vector3 (1, 1, 1);
			enemyScript.nameInUI = tempObj;
			enemyPos.gameObject.SetActive (false);
		}
		for (i = 0; i < enemyWalkPoint.Length; i++) {
			enemyWalkPoint [i].SetActive (true);
		}
		// The player receives the same prefab list before begin is called.
		playerScript.zombieObj = zombieObj;
		playerScript.begin ();
		// This counter is what enemyDie decrements toward the win.
		enemyCountTemp = enemyCountLevel [levelTempEnemyCount];
	}
	IEnumerator fechar(){
		yield return new WaitForSeconds (17);
		playTis.SetActive (false);
	}
	public void btnRestart(){
		// Time.timeScale is global and survives scene loads, so each scene change resets it after
		// a pause.
		Time.timeScale = 1;
		SceneManager.LoadScene("game");
	}
	public void btnPause(){
		Time.timeScale = 0;
	}
	public void btnResume(){
		Time.timeScale = 1;
	}
	public void btnMain(){
		Time.timeScale = 1;
		Application.LoadLevel ("main");
	}
	public void btnNext(){
		Time.timeScale = 1;
		Application.LoadLevel ("game");
	}
	[HideInInspector]
	public bool btnRecoverDO = true;
	/// <summary>
	/// btnRecoverDO is cleared here and never set back in this class. Recover is applied only to
	/// zombie-tagged objects whose isPlayer is set.
	/// </summary>
	public void btnRecover(btnLock btnL) {
		if (btnRecoverDO) {
			btnRecoverDO = false;
			btnL.begin ();
			btnL.btnName = "btnRecover";
			btnL.CD = btnRecoverCD;
			GameObject[] zombieObj = GameObject.FindGameObjectsWithTag ("zombie");
			foreach (GameObject item in zombieObj) {
				zombie zombieScript = item.GetComponent<zombie> ();
				if (zombieScript.isPlayer) {
					zombieScript.recover ();
				}
			}
		}
	}

	[HideInInspector]
	public bool btnAddZombieDO = true;
	public void btnAddZombie(btnLock btnL) {
		if (btnAddZombieDO) {
			btnAddZombieDO = false;
			btnL.begin ();
			btnL.btnName = "btnAddZombie";
			btnL.CD = btnAddZombieCD;
			// btnAddZombieDO works like btnRecoverDO, and the player script performs the actual
			// spawn.
			playerScript.addZombie ();
		}
	}
	IEnumerator waitShowText(){
		yield return new WaitForSeconds (1.7F);
		showText.gameObject.SetActive (false);
	}
	public void enemyDie(string enemyName) {
		enemyCountTemp--;
		// Turning the label off and then on re-activates it even if it is already showing.
		showText.gameObject.SetActive (false);
		showText.gameObject.SetActive (true);
		showText.text = enemyName + "<color=#81C194FF><size=90>'s Drubs Destroyed</size></color>";
		StartCoroutine (waitShowText());
		// The reward index is clamped like the other tables. At level 3 the player earns +90,
		// saved as the coin count (including pickups) plus the reward. Saving level + 1 makes
		// btnNext load the next level.
		if (enemyCountTemp <= 0) {
			StartCoroutine (waitGameWin());
			int levelTemp = level;
			if (levelTemp >= rewardLevel.Length) {
				levelTemp = rewardLevel.Length-1;
			}
			rewardText.text = "+"+rewardLevel [levelTemp];
			PlayerPrefs.SetInt ("coin", coinCount+rewardLevel [levelTemp]);
			level++;
			PlayerPrefs.SetInt ("level", level);
		}
	}
	IEnumerator waitGameWin(){
		yield return new WaitForSeconds (2);
		gameWinUI.SetActive (true);
		// The coin count is also stored under a second key.
		PlayerPrefs.SetInt ("score###", coinCount);
	}
	public void gameLose() {
		StartCoroutine (waitGameLose());
		// Saving coinCount on a loss keeps the coins collected during this run.
		PlayerPrefs.SetInt ("coin", coinCount);
		PlayerPrefs.SetInt ("score###", coinCount);
	}
	IEnumerator waitGameLose(){
		yield return new WaitForSeconds (2);
		gameLoseUI.SetActive (true);
	}
	// Update is called once per frame
	void Update () {
		// Delete wipes all PlayerPrefs, so the next Start sees level 0 (reset to 4) and shows the
		// tutorial again.
		if (Input.GetKeyDown (KeyCode.Delete)) {
			PlayerPrefs.DeleteAll ();
		}
	}
	public void coinAdd() {
		// The count is held in memory only and is persisted by enemyDie's win branch or gameLose.
		coinCount = coinCount +1;
		coinText.text = "" + coinCount;
	}
}
