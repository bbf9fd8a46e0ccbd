using UnityEngine;

/// <summary>
/// Not a TutorialValidator, and holds no logic.
/// </summary>
public class Map2TutorialValidation : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
