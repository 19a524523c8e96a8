/*
 * Faces the sprite toward the main camera each frame; while a Player-tagged collider is inside
 * this trigger the shared pick-up button shows, and leaving hides it and clears isFound.
 */
using UnityEngine;

public class FireItem : MonoBehaviour 
{
	Game3DScript MainScript;

	Camera mainCamera;
    public SpriteRenderer renderer;

	void Awake()
	{
		MainScript = Game3DScript.Instance;
	}


	void Start ()
	{
		mainCamera = Camera.main;
	}
	

	void Update () 
	{
		renderer.transform.LookAt(mainCamera.transform);
	}


	void OnTriggerEnter(Collider col)
	{
		if(col.tag == "Player")
		{
			MainScript.pickUpButton.SetActive(true);
		}
	}

	void OnTriggerExit(Collider col)
	{
		if(col.tag == "Player")
		{
			MainScript.pickUpButton.SetActive(false);
			MainScript.isFound = false;
		}
	}
}
