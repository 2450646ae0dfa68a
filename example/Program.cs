// The start: plays the Unity engine's part for the scripts in src/. It builds the "game" scene and its prefabs
// in code, sets what the scene's inspector would set, runs frames, hands typed keys and button clicks to the
// scripts and prints what the screen shows. Any other scene (the menu "main") loads empty.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the "game" scene in code for the engine stub: Start makes Build the scene builder and
/// loads "game", and Run advances time in 0.02 s frames.
/// </summary>
public static class Scene {
	/// <summary>
	/// Reassigned whenever Build makes "game", so after a restart these point at the new scene's
	/// button locks.
	/// </summary>
	public static btnLock recoverLock, addZombieLock;

	public static void Start () {
		Engine.build = Build;
		Engine.Load ("game");
	}
	public static void Run (float seconds) {
		// The frame count is seconds × 50 rounded, and at least one: 0.1 s gives 5 frames, 17 s
		// gives 850 and 0 gives 1. At Time.timeScale 0 the frames still run but game time stays
		// put.
		for (int i = 0; i < Math.Max (1, (int)Math.Round (seconds * 50)); i++) {
			Engine.Frame (0.02f);
		}
	}
	/// <summary>
	/// An inactive object acts as a prefab: the stub leaves it out of tag searches and frame calls,
	/// and Instantiate makes active copies of it.
	/// </summary>
	static GameObject Make (string name, string tag = "Untagged", bool active = true) {
		GameObject o = new GameObject (name) { tag = tag };
		o.SetActive (active);
		return o;
	}
	static Text MakeText (string name, bool active = true) => Make (name, active: active).AddComponent<Text> ();
	static (Animator, Animation) Animated (GameObject o, string state) {
		Animator animator = o.AddComponent<Animator> ();
		animator.Play (state);
		return (animator, o.AddComponent<Animation> ());
	}
	/// <summary>
	/// All three prefabs share one set of health-bar textures, and copies keep those same textures,
	/// while body is remapped to each copy's own renderer.
	/// </summary>
	static GameObject Zombie (string kind, Texture2D red, Texture2D green, Texture2D black) {
		GameObject o = Make (kind, "zombie", false);
		zombie z = o.AddComponent<zombie> ();
		(z.speed, z.followDist, z.attackDist, z.attackCD, z.damage) = (7, 1.5f, 2, 1, 20);
		z.body = o.AddComponent<MeshRenderer> ();
		HPshow hp = o.AddComponent<HPshow> ();
		(hp.blood_red, hp.blood_green, hp.blood_black) = (red, green, black);
		controlaanima anim = o.AddComponent<controlaanima> ();
		(anim.basehero, anim.hero) = Animated (o, "zombie_idle_2");
		(anim.idle, anim.run, anim.atack, anim.dead) = ("idle", "run", "attack", "dead");
		return o;
	}
	static void Build (string scene) {
		if (scene != "game") {
			return;
		}
		GameObject cam = Make ("Main Camera", "MainCamera");
		cam.AddComponent<Camera> ();
		cam.transform.position = new Vector3 (0, 40, -30);
		// LookRotation turns (0, -40, 30) into a pitch of asin(0.8), about 53° down, with no yaw,
		// so the camera faces the origin.
		cam.transform.rotation = Quaternion.LookRotation (new Vector3 (0, -40, 30));
		Texture2D red = new Texture2D (), green = new Texture2D (), black = new Texture2D ();
		GameObject[] zombieObj = { Zombie ("zombie1", red, green, black), Zombie ("zombie2", red, green, black), Zombie ("zombie3", red, green, black) };

		// Inactive leader prefab, kept where Resources.Load("enemyTarget") finds it.
		GameObject enemyTarget = Make ("enemyTarget", active: false);
		enemy e = enemyTarget.AddComponent<enemy> ();
		(e.speed, e.turnCD, e.checkCD, e.checkDist, e.checkPlayerDist) = (3, 6, 2, 400, 15);
		Resources.prefabs["enemyTarget"] = enemyTarget;
		GameObject label = Make ("name", active: false);
		label.AddComponent<name> ().height = 3;
		label.AddComponent<Text> ();
		Resources.prefabs["name"] = label;

		player p = Make ("playerTarget", "Player").AddComponent<player> ();
		(p.zombieCount, p.speed) = (6, 6);
		for (int i = 0; i < 6; i++) {
			// Angles are i radians, so the six points lie one radian apart on a circle of radius
			// 40 and are not evenly spread: i = 3 gives about (5.6, 0, -39.6).
			Make ("enemyWalkPoint", "enemyWalkPoint").transform.position = new Vector3 (40 * (float)Math.Sin (i), 0, 40 * (float)Math.Cos (i));
		}
		for (int i = 0; i < 5; i++) {
			GameObject person = Make ("person", "people");
			// Five people on a line from (-24, 0, 20) to (24, 0, -12).
			person.transform.position = new Vector3 (12 * i - 24, 0, 20 - 8 * i);
			controle_p anim = person.AddComponent<controle_p> ();
			(anim.basehero, anim.hero) = Animated (person, "People_idle");
			(anim.idle, anim.run, anim.hit, anim.medo) = ("idle", "run", "hit", "afraid");
		}

		gameManage m = Make ("gameManage", "gameManage").AddComponent<gameManage> ();
		m.zombieColor = new Texture[] { new Texture2D (), new Texture2D (), new Texture2D (), new Texture2D () };
		m.zombieCountLevel = new int[] { 3, 3, 3, 4, 4, 5, 5, 6 };
		m.zombieObj = zombieObj;
		m.playerScript = p;
		m.levelText = MakeText ("level");
		m.coinText = MakeText ("coins");
		m.showText = MakeText ("message", false);
		m.gameWinUI = Make ("win", active: false);
		m.rewardText = MakeText ("reward");
		// Print lists a Text only when its parent is active, so the reward shows only with the win
		// panel.
		m.rewardText.transform.parent = m.gameWinUI.transform;
		m.gameLoseUI = Make ("lose", active: false);
		m.playTis = Make ("tip", active: false);
		m.controlTis = Make ("controls");
		// An inactive template; only active objects of this name are printed or counted.
		m.nameInUI = MakeText ("nameInUI", false).gameObject;
		(m.btnRecoverCD, m.btnAddZombieCD) = (10, 15);
		recoverLock = Make ("btnRecover").AddComponent<btnLock> ();
		addZombieLock = Make ("btnAddZombie").AddComponent<btnLock> ();
	}
}

public static class Program {
	/// <summary>
	/// Drops rich-text tags: "&lt;size=20&gt;5&lt;/size&gt;" becomes "5".
	/// </summary>
	static string Plain (string text) => Regex.Replace (text, "<[^>]+>", "");
	static void Print () {
		Console.WriteLine ("[{0}] {1:0.00} s", Engine.scene, Time.time);
		GameObject manage = GameObject.FindGameObjectWithTag ("gameManage");
		// After "main" the scene is empty, so only the header prints.
		if (!manage) {
			return;
		}
		// Only the direct parent is checked, not its ancestors.
		foreach (GameObject o in Engine.objects.Where (o => o.activeSelf && o.GetComponent<Text> () && (!o.transform.parent || o.transform.parent.gameObject.activeSelf))) {
			Console.WriteLine ("  " + o.name + ": " + Plain (o.GetComponent<Text> ().text));
		}
		gameManage m = manage.GetComponent<gameManage> ();
		Console.WriteLine ("  panels:" + (m.playTis.activeSelf ? " tip" : "") + (m.gameWinUI.activeSelf ? " win" : "") + (m.gameLoseUI.activeSelf ? " lose" : ""));
		GameObject[] zombies = GameObject.FindGameObjectsWithTag ("zombie");
		foreach (GameObject o in Engine.objects.Where (o => o.activeSelf && (o.GetComponent<player> () || o.GetComponent<enemy> ()))) {
			enemy e = o.GetComponent<enemy> ();
			// Counts the active zombies whose target is this leader or the player.
			Console.WriteLine ("  {0} at ({1:0}, {2:0}): {3} zombies", e ? Plain (e.nameText) : "player", o.transform.position.x, o.transform.position.z, zombies.Count (z => z.GetComponent<zombie> ().target == o.transform));
		}
		// Each bar is two draws, back and fill, from the last frame's OnGUI.
		Console.WriteLine ("  people: {0}, health bars: {1}", GameObject.FindGameObjectsWithTag ("people").Length, GUI.drawn.Count / 2);
	}
	static void Main () {
		Scene.Start ();
		Scene.Run (0.1f);
		Print ();
		string line;
		while ((line = Console.ReadLine ()) != null) {
			string[] w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
			// Looked up for each command, since a scene load replaces every object; after "main"
			// it is null and the button commands only run frames.
			gameManage m = GameObject.FindGameObjectWithTag ("gameManage")?.GetComponent<gameManage> ();
			float seconds = 0.1f;
			switch (w.FirstOrDefault ()) {
			case "quit":
				return;
			case "move":
				Input.axes["Horizontal"] = float.Parse (w[1]);
				Input.axes["Vertical"] = float.Parse (w[2]);
				seconds = float.Parse (w[3]);
				break;
			case "wait":
				seconds = float.Parse (w[1]);
				break;
			case "recover":
				m?.btnRecover (Scene.recoverLock);
				break;
			case "add":
				m?.btnAddZombie (Scene.addZombieLock);
				break;
			case "pause":
				m?.btnPause ();
				break;
			case "resume":
				m?.btnResume ();
				break;
			case "restart":
				m?.btnRestart ();
				break;
			case "next":
				m?.btnNext ();
				break;
			case "main":
				m?.btnMain ();
				break;
			case "delete":
				// Frame clears Input.down at its end, so the key is down for one frame.
				Input.down.Add (KeyCode.Delete);
				break;
			default:
				Console.WriteLine ("commands: move X Z SECONDS, wait SECONDS, recover, add, pause, resume, restart, next, main, delete, quit");
				// An empty line gives a null first word and also lands here; no frames run and
				// nothing prints.
				continue;
			}
			Scene.Run (seconds);
			// A move lasts only its own seconds.
			Input.axes.Clear ();
			Print ();
		}
	}
}
