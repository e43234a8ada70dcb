/*
 * Gives its two electric traps opposite states, with a coin flip at start deciding which one gets
 * true.
 */
using UnityEngine;

public class DualElectric : MonoBehaviour {

	public GameObject trapAbove;
	public GameObject trapUnder;
	
	void Start () {
		
		bool state = RandomState();
		
		trapAbove.GetComponent<OnOffElectric>().ChangeState(state);
		trapUnder.GetComponent<OnOffElectric>().ChangeState(!state);
	}
	
	bool RandomState(){

		float rand = Random.value;
		
		if(rand < 0.5f){
			return false;
		}
		
		return true;
		
	}
}
