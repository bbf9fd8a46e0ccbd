/*
 * Exposes one public method on a component that ends the demo game through IntroManager.
 */
using UnityEngine;

public class DemoMapEventHelper : MonoBehaviour
{
	public void CallDemoMapEndGame()
	{
		IntroManager.PostEndGame();
	}
}
