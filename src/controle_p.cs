/*
 * Each frame matches the Animator's layer 0 state against six names, plays the chosen clip on a
 * legacy Animation and stores a code from 1 to 6 in teste.
 */
using UnityEngine;

public class controle_p : MonoBehaviour {

	public Animator basehero;
	public Animation hero;
	public string  idle;
	public string hit;
	public string run;
	public string medo;

	public int teste;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// A state matching none of the six names plays nothing and leaves teste unchanged.
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_idle"))
		{
			teste = 1;
			hero.GetComponent<Animation>().Play(idle);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_run"))
		{
			teste = 2;
			hero.GetComponent<Animation>().Play(run);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_hit"))
		{
			teste = 3;
			hero.GetComponent<Animation>().Play(hit);
		}                                       				
		// All three afraid states play medo; only teste, 4, 5 or 6, tells them apart.
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_afraid1"))
		{
			teste = 4;
			hero.GetComponent<Animation>().Play(medo);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_afraid2"))
		{
			teste = 5;
			hero.GetComponent<Animation>().Play(medo);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("People_afraid3"))
		{
			teste = 6;
			hero.GetComponent<Animation>().Play(medo);
		}



	}
}
