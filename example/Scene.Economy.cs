using UnityEngine;

/// <summary>
/// Economy part of the scene: the ads manager and the screenshot camera. Shop, currency, cards,
/// gifts and the almanac are static and load their tables on first use.
/// </summary>
public static partial class Scene
{
	public static AdsManager adsManager;
	public static ScreenshotCamera screenshotCamera;

	static partial void BuildEconomy ()
	{
		adsManager = Add<AdsManager> ("AdsManager");

		// The camera draws into a texture that a screenshot reads; its UI frame hides after Start.
		GameObject cameraGO = Node (null, "ScreenshotCamera", false);
		cameraGO.AddComponent<Camera> ().targetTexture = new RenderTexture (512, 512, 24);
		screenshotCamera = cameraGO.AddComponent<ScreenshotCamera> ();
		Set (screenshotCamera, "_uiGO", Node (cameraGO, "ScreenshotUI"));
		Set (screenshotCamera, "_targetTF", cameraGO.transform);
		cameraGO.SetActive (true);
	}
}
