/*
 * Checks the game scripts in the scene that Scene builds, on the engine stub. The constructor
 * wipes PlayerPrefs and loads "game" for half a second so that every Start has run, and Load
 * rebuilds the scene from a chosen saved level and coin count. Tests move objects and call hit,
 * button and horde methods directly, run frames, then check the texts, panels, prefs, counts and
 * scales of active objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine is one global state: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before each one; timeScale and axes
	/// are reset because tests change them, and the prefs live in a file that lasts across runs.
	/// </summary>
	public GameTests () {
		Input.axes.Clear ();
		Time.timeScale = 1;
		PlayerPrefs.DeleteAll ();
		Scene.Start ();
		Scene.Run (0.5f);
	}
	static void Load (int level, int coin = 0) {
		PlayerPrefs.SetInt ("level", level);
		PlayerPrefs.SetInt ("coin", coin);
		Scene.Start ();
		Scene.Run (0.5f);
	}
	static gameManage Manage => GameObject.FindGameObjectWithTag ("gameManage").GetComponent<gameManage> ();
	static zombie[] Zombies (bool isPlayer) => GameObject.FindGameObjectsWithTag ("zombie").Select (o => o.GetComponent<zombie> ()).Where (z => z.isPlayer == isPlayer).ToArray ();
	static enemy[] Enemies => Engine.objects.Where (o => o.activeSelf).Select (o => o.GetComponent<enemy> ()).Where (e => e).ToArray ();
	/// <summary>
	/// Works on copies because the engine stub's Instantiate keeps the original name.
	/// </summary>
	static int Count (string name) => Engine.objects.Count (o => o.activeSelf && o.name == name);
	static int HordeOf (enemy e) => Zombies (false).Count (z => z.target == e.transform);

	[Fact]
	public void LevelStartSetsLevelFourWithItsEnemiesLabelsAndTheTipOnce () {
		Assert.Equal (4, PlayerPrefs.GetInt ("level"));
		Assert.StartsWith ("Level  4 - ", Manage.levelText.text);
		Assert.Equal (2, Enemies.Length);
		Assert.Equal (2, Count ("nameInUI"));
		Assert.Equal (2, Count ("name"));
		Assert.True (Manage.playTis.activeSelf);
		Scene.Run (17);
		Assert.False (Manage.playTis.activeSelf);
		Load (40, 7);
		Assert.Equal ("7", Manage.coinText.text);
		Assert.StartsWith ("Level  40 - ", Manage.levelText.text);
		Assert.Equal (4, Enemies.Length);
		Assert.False (Manage.playTis.activeSelf);
	}

	[Fact]
	public void EnemyHordeStartsInItsColourAndChasesThePlayerNearIt () {
		Load (1);
		enemy e = Enemies.Single ();
		// Level 1: one leader with two zombies in its colour, and its label 3 units above it.
		Assert.Equal (2, HordeOf (e));
		Assert.All (Zombies (false), z => Assert.Same (e.zombieColor, z.body.material.mainTexture));
		name label = Engine.objects.Select (o => o.GetComponent<name> ()).Single (l => l && l.gameObject.activeSelf);
		Assert.Equal ((e.nameText, e.transform.position + new Vector3 (0, 3, 0)), (label.GetComponent<UnityEngine.UI.Text> ().text, label.transform.position));
		Transform p = Manage.playerScript.transform;
		// Set 10 units from the leader, the player must be closer than 6 within 3 s.
		p.position = e.transform.position + new Vector3 (10, 0, 0);
		Scene.Run (3);
		Assert.True (Vector3.Distance (p.position, e.transform.position) < 6);
	}

	[Fact]
	public void ZombieAddAndDownScaleTheLeaderAndTheLastDownEndsIt () {
		enemy e = Enemies[0];
		int n = HordeOf (e);
		e.zombieAdd ();
		// Scale is 1 + horde / 10: with n = 3 the add gives 1.4, and n + 1 downs bring it back to
		// 1.
		Assert.Equal (1 + (n + 1) / 10f, e.transform.localScale.x, 4);
		for (int i = 0; i <= n; i++) {
			e.zombieDown ();
		}
		Assert.Equal (1, e.transform.localScale.x, 4);
		Assert.EndsWith ("'s Drubs Destroyed</size></color>", Manage.showText.text);
		// Labels and message are gone by 1.8 s, no win panel shows by 2.1 s while the second
		// leader is left, and the leader is destroyed by 3.1 s.
		Scene.Run (1.8f);
		Assert.Equal ((1, 1), (Count ("name"), Count ("nameInUI")));
		Assert.False (Manage.showText.gameObject.activeSelf);
		Scene.Run (0.3f);
		Assert.False (Manage.gameWinUI.activeSelf);
		Assert.True (e);
		Scene.Run (1);
		Assert.False (e);
	}

	[Fact]
	public void MovingOntoTheHordeWinsTheLevelWithItsReward () {
		Load (1, 5);
		// With no people, no conversion adds coins: 55 is the 5 loaded plus the reward of 50.
		foreach (GameObject person in GameObject.FindGameObjectsWithTag ("people")) {
			person.SetActive (false);
		}
		enemy e = Enemies.Single ();
		Transform p = Manage.playerScript.transform;
		// Heads along the unit vector to the leader each frame, for at most 3000 frames (60 s).
		for (int i = 0; i < 3000 && !Manage.gameWinUI.activeSelf; i++) {
			Vector3 d = e.transform.position - p.position;
			Input.axes["Horizontal"] = d.x / d.magnitude;
			Input.axes["Vertical"] = d.z / d.magnitude;
			Scene.Run (0.02f);
		}
		Assert.True (Manage.gameWinUI.activeSelf);
		Assert.Equal ("+50", Manage.rewardText.text);
		Assert.Equal (55, PlayerPrefs.GetInt ("coin"));
		Assert.Equal (2, PlayerPrefs.GetInt ("level"));
	}

	[Fact]
	public void LosingTheWholeHordeShowsTheLosePanelAndSavesTheCoins () {
		Manage.coinAdd ();
		foreach (zombie z in Zombies (true)) {
			z.GetComponent<HPshow> ().hit (1000);
		}
		// The coin is saved by 1.9 s; the lose panel appears between 1.9 and 2.1 s.
		Scene.Run (1.9f);
		Assert.Equal (1, PlayerPrefs.GetInt ("coin"));
		Assert.False (Manage.gameLoseUI.activeSelf);
		Scene.Run (0.2f);
		Assert.True (Manage.gameLoseUI.activeSelf);
	}

	[Fact]
	public void ZombiesHitFoesOnlyAndTurnPeopleIntoTheirHorde () {
		zombie mine = Zombies (true)[0], foe = Zombies (false)[0];
		enemy e = foe.target.GetComponent<enemy> ();
		int n = HordeOf (e);
		Scene.Run (1);
		Assert.All (Zombies (true), z => Assert.Equal (100, z.GetComponent<HPshow> ().HP));
		// Both stand at one point, so distance 0 < attackDist 2 and each hits the other on the
		// next frame.
		mine.transform.position = foe.transform.position = new Vector3 (0, 0, -5);
		Scene.Run (0.02f);
		Assert.True (foe.GetComponent<HPshow> ().HP < 100);
		Assert.True (mine.GetComponent<HPshow> ().HP < 100);
		foe.GetComponent<HPshow> ().hit (1000);
		Scene.Run (0.02f);
		Assert.False (foe);
		Assert.Equal (1 + (n - 1) / 10f, e.transform.localScale.x, 4);

		GameObject[] people = GameObject.FindGameObjectsWithTag ("people");
		zombie turner = Zombies (false).First (z => z.target == e.transform);
		// The person becomes an enemy zombie on the next frame: the horde is back to n, the scale
		// to 1 + n / 10, and the new zombie has the leader's colour.
		people[0].transform.position = turner.transform.position;
		Scene.Run (0.02f);
		Assert.False (people[0]);
		Assert.Equal (n, HordeOf (e));
		Assert.Equal (1 + n / 10f, e.transform.localScale.x, 4);
		Assert.All (Zombies (false).Where (z => z.target == e.transform), z => Assert.Same (e.zombieColor, z.body.material.mainTexture));
		Scene.Run (1);
		// A person on the player becomes a seventh player zombie and earns a coin.
		people[1].transform.position = Manage.playerScript.transform.position;
		Scene.Run (0.02f);
		Assert.Equal ("1", Manage.coinText.text);
		Assert.Equal (7, Zombies (true).Length);
	}

	[Fact]
	public void RecoverAndAddZombieWorkOncePerCooldown () {
		HPshow hp = Zombies (true)[0].GetComponent<HPshow> ();
		hp.hit (50);
		// Cooldowns are 10 s and 15 s: at 9.5 s recover does nothing, at 10.5 s it works and add
		// does not, and at 15.5 s add works.
		Manage.btnRecover (Scene.recoverLock);
		Manage.btnAddZombie (Scene.addZombieLock);
		Assert.Equal (100, hp.HP);
		Assert.Equal (7, Zombies (true).Length);
		hp.hit (50);
		Scene.Run (9.5f);
		Manage.btnRecover (Scene.recoverLock);
		Assert.Equal (50, hp.HP);
		Scene.Run (1);
		Manage.btnRecover (Scene.recoverLock);
		Manage.btnAddZombie (Scene.addZombieLock);
		Assert.Equal (100, hp.HP);
		Assert.Equal (7, Zombies (true).Length);
		Scene.Run (5);
		Manage.btnAddZombie (Scene.addZombieLock);
		Assert.Equal (8, Zombies (true).Length);
	}

	[Fact]
	public void PauseHoldsTimeAndCoroutinesUntilResume () {
		Manage.btnPause ();
		float t = Time.time;
		// 1000 frames at timeScale 0 add no game time, and the tip stays up until after resume.
		Scene.Run (20);
		Assert.Equal (t, Time.time);
		Assert.True (Manage.playTis.activeSelf);
		Manage.btnResume ();
		Scene.Run (17);
		Assert.False (Manage.playTis.activeSelf);
	}

	[Fact]
	public void RestartNextAndMainLoadTheirScenesAndDeleteWipesThePrefs () {
		gameManage first = Manage;
		first.btnPause ();
		// Scenes load at the end of the next frame, and timeScale is 1 again even after a pause.
		first.btnRestart ();
		Scene.Run (0.02f);
		Assert.False (first);
		Assert.Equal (1, Time.timeScale);
		Manage.btnNext ();
		Scene.Run (0.02f);
		Assert.Equal ("game", Engine.scene);
		Assert.Equal (1, Time.timeScale);
		Manage.btnPause ();
		Manage.btnMain ();
		Scene.Run (0.02f);
		Assert.Equal ("main", Engine.scene);
		Assert.Equal (1, Time.timeScale);
		Assert.Empty (Engine.objects);
		// "main" is empty, so "game" is rebuilt before Delete wipes the saved level.
		Scene.Start ();
		Scene.Run (0.1f);
		Input.down.Add (KeyCode.Delete);
		Scene.Run (0.02f);
		Assert.Equal (0, PlayerPrefs.GetInt ("level"));
	}

	[Fact]
	public void HealthBarShowsOverTheHeadForThreeSecondsAfterAHit () {
		HPshow mine = Zombies (true)[0].GetComponent<HPshow> (), foe = Zombies (false)[0].GetComponent<HPshow> ();
		mine.hit (25);
		Scene.Run (0.02f);
		// A black back, then a red fill that is 75% as wide after 25 of 100 is lost, drawn above
		// the feet (GUI y counts from the top).
		Assert.Equal (new Texture[] { mine.blood_black, mine.blood_red }, GUI.drawn.Select (d => d.image));
		Rect back = GUI.drawn[0].position, fill = GUI.drawn[1].position;
		Assert.Equal (back.width * 0.75f, fill.width, 3);
		Vector3 feet = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera> ().WorldToScreenPoint (mine.transform.position);
		Assert.True (back.y + back.height < Screen.height - feet.y);
		// The bar is gone 3 s later; an enemy bar is green, and a hit to 0 draws none.
		Scene.Run (3);
		Assert.Empty (GUI.drawn);
		foe.hit (50);
		Scene.Run (0.02f);
		Assert.Equal (new Texture[] { foe.blood_black, foe.blood_green }, GUI.drawn.Select (d => d.image));
		foe.hit (50);
		Scene.Run (0.02f);
		Assert.Empty (GUI.drawn);
	}

	[Fact]
	public void AnimatorStatePlaysItsClipAndAnUnlistedOneChangesNothing () {
		controle_p person = GameObject.FindGameObjectWithTag ("people").GetComponent<controle_p> ();
		// teste 1 and idle at start; People_afraid2 gives 5 and afraid, an unlisted state changes
		// nothing, and zombie_dead 0 plays dead.
		Assert.Equal ((1, "idle"), (person.teste, person.hero.playing));
		person.basehero.Play ("People_afraid2");
		Scene.Run (0.02f);
		Assert.Equal ((5, "afraid"), (person.teste, person.hero.playing));
		person.basehero.Play ("People_dance");
		Scene.Run (0.02f);
		Assert.Equal ((5, "afraid"), (person.teste, person.hero.playing));
		controlaanima z = Zombies (true)[0].GetComponent<controlaanima> ();
		z.basehero.Play ("zombie_dead 0");
		Scene.Run (0.02f);
		Assert.Equal ((5, "dead"), (z.teste, z.hero.playing));
	}

	[Fact]
	public void SpinObjectTurnsInRealTimeAndExistTimeEnds () {
		SpinObject spin = new GameObject ("spin").AddComponent<SpinObject> ();
		spin.SpinSpeed = new Vector3 (0, 90, 0);
		existTime gone = new GameObject ("gone").AddComponent<existTime> ();
		Scene.Run (0.02f);
		Vector3 f0 = spin.transform.forward;
		// At timeScale 0 the spin goes on in real time: 1 s at 90°/s turns forward a quarter turn
		// about y, so (x, z) becomes (z, -x).
		Time.timeScale = 0;
		Scene.Run (1);
		Vector3 f1 = spin.transform.forward;
		Assert.Equal (f0.z, f1.x, 0.01f);
		Assert.Equal (-f0.x, f1.z, 0.01f);
		Time.timeScale = 1;
		// About 1.92 s of game time since creation here and 2.12 s below, as the paused second
		// added none.
		Scene.Run (1.9f);
		Assert.True (gone);
		Scene.Run (0.2f);
		Assert.False (gone);
	}

	[Fact]
	public void HighScoreKeySinksOnceAndReturnsToRest () {
		HighScoreKey key = new GameObject ("key").AddComponent<HighScoreKey> ();
		key.transform.localPosition = new Vector3 (0, 1, 0);
		Scene.Run (0.02f);
		key.HitKey (new Vector3 ());
		// Two hits sink the key only once, by 0.015; it is still down 0.06 s later and back at
		// rest after 0.12 s.
		key.HitKey (new Vector3 ());
		Assert.Equal (0.985f, key.transform.localPosition.y, 4);
		Scene.Run (0.06f);
		Assert.Equal (0.985f, key.transform.localPosition.y, 4);
		Scene.Run (0.06f);
		Assert.Equal (1, key.transform.localPosition.y, 4);
	}

	[Fact]
	public void HighscoresShowEmptyAndZeroPaddedScores () {
		// An empty slot reads "- EMPTY -" and eight zeros; SetScore pads to eight digits, and a
		// nine-digit SetScore2 value prints whole.
		Highscores_struct s = new Highscores_struct (0);
		Assert.Equal (("- EMPTY -", "00000000"), (s.UserName, s.ScoreTxt));
		s.SetScore (1234);
		s.SetScore2 (123456789);
		Assert.Equal (("00001234", "123456789"), (s.ScoreTxt, s.ScoreTxt2));
	}
}
