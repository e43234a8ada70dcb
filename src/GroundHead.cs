/*
 * On view, makes sure the parent ground has spawned its next gap. When the manager allows traps,
 * it also activates this segment's trap and uses up that allowance.
 */
using UnityEngine;

public class GroundHead : MonoBehaviour {
	private Ground ground;
	private bool inited;
	
	public GameObject groundTrap;
	private GameManager gameManager;

	void Awake () {
		ground = GetComponentInParent<Ground>();
		gameManager = GameManager.gManager;
	}
	
	void OnBecameVisible(){
		if(inited){
			return;
		}
		
		if(ground){
			ground.InitSpace();	
		}
		
		if(gameManager.enableTrap){
			
			groundTrap.SetActive(true);
			
			inited = true;
			
			gameManager.DisableTrap();
		}
		
	}
}
