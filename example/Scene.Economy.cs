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
		GameObject adsGO = new GameObject ("AdsManager");
		adsGO.SetActive (false);
		adsManager = adsGO.AddComponent<AdsManager> ();
		adsGO.SetActive (true);

		// The camera draws into a texture that a screenshot reads; its UI frame hides after Start.
		GameObject cameraGO = new GameObject ("ScreenshotCamera");
		cameraGO.SetActive (false);
		Camera camera = cameraGO.AddComponent<Camera> ();
		camera.targetTexture = new RenderTexture (512, 512, 24);
		GameObject uiGO = new GameObject ("ScreenshotUI");
		uiGO.transform.SetParent (cameraGO.transform);
		screenshotCamera = cameraGO.AddComponent<ScreenshotCamera> ();
		Set (screenshotCamera, "_uiGO", uiGO);
		Set (screenshotCamera, "_targetTF", cameraGO.transform);
		cameraGO.SetActive (true);
	}
}
