/*
 * Supports a highscore entry screen: HighScoreKey gives a key object a short press-down effect,
 * Highscores_struct holds two scores with eight-digit text kept in step, and key_struct bundles a
 * key's index, object, label and character.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute (Type type)
	{
	}
}

public class HighScoreKey : MonoBehaviour
{
	private Vector3 StartPos;
	private float uptime;
	private bool hit;

	void Start ()
	{
		StartPos = transform.localPosition;
		uptime = Time.time;
		hit = false;
	}

	public void HitKey (Vector3 normal)
	{
		// Sinks the key 0.015 units below its rest position until Update sees Time.time pass
		// uptime, 0.1 seconds later.
		Vector3 pos = StartPos;
		pos.y -= 0.015f;
		transform.localPosition = pos;
		uptime = Time.time + 0.1f;
		hit = true;
	}

	void Update ()
	{
		if (!hit)
			return;

		if (Time.time > uptime)
			transform.localPosition = StartPos;
	}
}

public struct Highscores_struct
{
	public string UserName;
	public int Score;
	public int Score2;
	public string ScoreTxt;
	public string ScoreTxt2;

	// default constructor
	public Highscores_struct (int dummy)
	{
		UserName = "- EMPTY -";
		Score = 0;
		Score2 = 0;
		// Pads to at least eight digits, so 1234 becomes "00001234"; longer numbers are kept
		// whole.
		ScoreTxt = string.Format ("{0:00000000}", Score);
		ScoreTxt2 = string.Format ("{0:00000000}", Score2);
	}

	/// <summary>
	/// These change a struct, so calling them on a copy leaves the original untouched.
	/// </summary>
	public void SetScore (int value)
	{
		Score = value;
		ScoreTxt = string.Format ("{0:00000000}", Score);
	}

	public void SetScore2 (int value)
	{
		Score2 = value;
		ScoreTxt2 = string.Format ("{0:00000000}", Score2);
	}
}

public struct key_struct
{
	public int Index;
	public GameObject game_object;
	public string name_txt;
	public char character;
	public Vector3 Startpos;

	public key_struct (int index, GameObject go, string name, char ch)
	{
		Index = index;
		game_object = go;
		name_txt = name;
		character = ch;
		Startpos = new Vector3 (0f, 0f, 0f);
	}
};
