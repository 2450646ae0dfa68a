/*
 * Draws a health bar above this object with immediate-mode GUI, and only for a few seconds after a
 * hit or a recover. Start records the full-bar reference HP after a short delay, hit lowers HP and
 * stops it at zero, and OnGUI scales the filled part by HP over that reference.
 */
using UnityEngine;
using System.Collections;

public class HPshow : MonoBehaviour {
	[HideInInspector]
	public bool isPlayer;
	[HideInInspector]
	public float HP = 100f;
	private float HPAll = 100f;
	private bool bloodPlayDO;
	private GameObject cameraOBJ;
	public Texture2D blood_red;
	public Texture2D blood_green;
	public Texture2D blood_black;
	void Start () {
		cameraOBJ = GameObject.FindGameObjectWithTag ("MainCamera");
		StartCoroutine (waitHP ());
	}
	/// <summary>
	/// HPAll becomes the larger of 100 and HP at 0.1 s. A spawner that raises HP just after
	/// instantiation still gets a full bar, but a later change is not picked up.
	/// </summary>
	IEnumerator waitHP(){
		yield return new WaitForSeconds (0.1F);
		HPAll = Mathf.Max (HPAll, HP);
	}
	/// <summary>
	/// Damage that reaches zero hides the bar at once. Otherwise the bar is shown and a separate 3
	/// s hide timer starts for each call.
	/// </summary>
	public void hit(float HPdown){
		HP = HP - HPdown;
		if (HP <= 0) {
			HP = 0;
			bloodPlayDO = false;
		} else {
			bloodPlayDO = true;
			StartCoroutine (waitBloodPlay ());
		}
	}
	IEnumerator waitBloodPlay(){
		yield return new WaitForSeconds (3);
		bloodPlayDO = false;
	}

	public void recover () {
		bloodPlayDO = true;
		StartCoroutine (waitBloodPlay ());
	}
	void OnGUI () {
		if (bloodPlayDO) {
			Vector3 worldPos = new Vector3 ( transform.position.x, transform.position.y + 2.0F, transform.position.z );
			Vector2 guiPos = cameraOBJ.GetComponent<Camera>().WorldToScreenPoint ( worldPos );
			// WorldToScreenPoint measures y from the bottom, while GUI measures it from the top,
			// so y is flipped.
			guiPos = new Vector2( guiPos.x, Screen.height - guiPos.y );
			// Width scales with screen width and max HP. HPAll 100 on a 1280-wide screen gives 50
			// by 5 px, and HP 40 fills 20 px of it.
			float blood_redwidth = Screen.width * HPAll / 2 / 1280 * 1f;
			float blood_redheight = blood_redwidth / 10;
			if (HP < 0) {
				HP = 0;
			}
			float blood_greenwidth = blood_redwidth * HP / HPAll;
			// The black background is drawn first at full width so the fill overlays it.
			GUI.DrawTexture(new Rect(guiPos.x - blood_redwidth/2,guiPos.y - blood_redheight, blood_redwidth,blood_redheight),blood_black);
			if (isPlayer) {
				GUI.DrawTexture(new Rect(guiPos.x - blood_redwidth/2,guiPos.y - blood_redheight, blood_greenwidth,blood_redheight),blood_red);
			} else {
				GUI.DrawTexture(new Rect(guiPos.x - blood_redwidth/2,guiPos.y - blood_redheight, blood_greenwidth,blood_redheight),blood_green);
			}
		}
	}
}
