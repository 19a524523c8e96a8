using UnityEngine;

//Game3DScript holds the 3D scene's pick-up button and whether an item was found
public class Game3DScript : MonoBehaviour
{
	public static Game3DScript	Instance;

	public GameObject			pickUpButton;

	public bool					isFound;

	void Awake ()
	{
		Instance = this;
	}
}
