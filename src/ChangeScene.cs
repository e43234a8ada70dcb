/*
 * Builds a random level backdrop at start. It destroys every object tagged Ground, picks a scene
 * number different from the current one, spawns the matching background and ground prefabs, and
 * moves the player to a fixed start point.
 */
using UnityEngine;

public class ChangeScene : MonoBehaviour {
	public GameObject[] backGround;
	public GameObject[] ground;
	private int currentScene;
	public Transform player;
	private int nextScene;
	// Use this for initialization
	void Start () {
		ChangingTheScene();
	}

	void ChangingTheScene()
	{
		GameObject[] grounds = GameObject.FindGameObjectsWithTag("Ground");
		foreach(GameObject ground in grounds)
		{
			Destroy(ground);
		}
		
		// Integer Random.Range excludes its maximum, so nextScene is 1, 2 or 3. The loop rerolls
		// while it equals currentScene, which starts at 0, so the first pick is accepted at once.
		do {
			nextScene = Random.Range(1,4);
		}
		while(nextScene == currentScene);
		
		// Scene n uses index n-1 of both arrays, so each array needs at least three entries.
		switch(nextScene)
		{
			case 1:
			{
			Instantiate(backGround[0],Vector3.zero, Quaternion.identity);
			Instantiate(ground[0],new Vector3(-4f,-5f,0), Quaternion.identity);
			player.position = new Vector3(-5f,1.5f,0);
			currentScene = nextScene;
			Debug.Log(nextScene);
			break;
			}
			case 2:
			{
			Instantiate(backGround[1],Vector3.zero, Quaternion.identity);
			Instantiate(ground[1],new Vector3(-4f,-5f,0), Quaternion.identity);
			player.position = new Vector3(-5f,1.5f,0);
			currentScene = nextScene;
			Debug.Log(nextScene);
			break;
			}
			case 3:
			{
			Instantiate(backGround[2],Vector3.zero, Quaternion.identity);
			Instantiate(ground[2],new Vector3(-4f,-5f,0), Quaternion.identity);
			player.position = new Vector3(-5f,1.5f,0);
			currentScene = nextScene;
			Debug.Log(nextScene);
			break;
			}
			default:
			{
			Instantiate(backGround[2],Vector3.zero, Quaternion.identity);
			Instantiate(ground[2],new Vector3(-4f,-5f,0), Quaternion.identity);
			player.position = new Vector3(-5f,1.5f,0);
			currentScene = nextScene;
			Debug.Log(nextScene);
			break;
			}
		}
	}
}
