/*
 * Each frame, shows nameText and keeps the label height units above parentObj.
 */
using UnityEngine;
using UnityEngine.UI;

public class name : MonoBehaviour {
	[HideInInspector]
	public string nameText;
	[HideInInspector]
	public Transform parentObj;
	public float height;
	void Update () {
		GetComponent<Text> ().text = nameText;
		transform.position = parentObj.position + new Vector3 (0, height, 0);
	}
}
