using System.Collections;
using UnityEngine;

/// <summary>
/// Takes a screenshot and shares it with its text; the button hides once shared.
/// </summary>
public class UIShareButton : MonoBehaviour
{
	protected const string SCREENSHOT_FILENAME = ScreenshotCamera.SCREENSHOT_FILENAME;

	[SerializeField] protected GameObject _buttonGO;
	[SerializeField] protected string _title;
	[SerializeField] protected string _context;
	[SerializeField] protected string _link;
	[SerializeField] protected string _tag;

	protected virtual void OnEnable()
	{
		_buttonGO.SetActive(true);
	}

	public void Hide()
	{
		_buttonGO.SetActive(false);
	}

	void OnClick()
	{
		StartCoroutine(TakeScreenshotAndPostCoroutine());
	}

	private IEnumerator TakeScreenshotAndPostCoroutine()
	{
		ScreenshotCamera.screenshotTaken = false;
		ScreenshotCamera.TakeScreenshot();

		yield return new WaitUntil(() => ScreenshotCamera.screenshotTaken);

		PostImage();
	}

	protected virtual void PostImage()
	{
		ShareManager.Share(SCREENSHOT_FILENAME, _title, _context, _link, _tag, OnPostImageComplete);
	}

	/// <summary>
	/// Stands for a share where no share sheet exists.
	/// </summary>
	protected virtual void SimulatePostImageComplete()
	{
		OnPostImageComplete();
	}

	protected void OnPostImageComplete()
	{
		Debug.LogFormat("UIShareButton:OnPostImageComplete - {0}", name);
		Hide();
	}
}
