/*
 * Each frame reads the Animator's layer 0 state, plays the matching clip on a legacy Animation and
 * stores a code from 1 to 5 in teste.
 */
using UnityEngine;

public class controlaanima : MonoBehaviour {

	public Animator basehero;
	public Animation hero;
	public string  idle;
	public string atack;
	public string run;
	public string dead;

	public int teste;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// If the state matches none of these names, nothing plays and teste keeps its last value.
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("zombie_idle_2"))
		{
			teste = 1;
			hero.GetComponent<Animation>().Play(idle);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("zombie_run_2"))
		{
			teste = 2;
			hero.GetComponent<Animation>().Play(run);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("zombie_atk"))
		{
			teste = 3;
			hero.GetComponent<Animation>().Play(atack);
		}                                       				
		// The zombie_dead state plays the idle clip; only "zombie_dead 0" plays dead.
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("zombie_dead"))
		{
			teste = 4;
			hero.GetComponent<Animation>().Play(idle);
		}
		if(basehero.GetCurrentAnimatorStateInfo(0).IsName("zombie_dead 0"))
		{
			teste = 5;
			hero.GetComponent<Animation>().Play(dead);
		}



	}
}
