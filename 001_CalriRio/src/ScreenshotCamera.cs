/*
 * Renders through a dedicated camera into its target RenderTexture and writes that image as a PNG
 * in persistent data storage. A single scene instance is reached through static members. The
 * camera stays inactive until a TakeScreenshot overload sets the save and UI flags, activates it
 * and starts the capture coroutine, optionally after a delay. The coroutine deletes any previous
 * file, copies the RenderTexture into a Texture2D and saves it. It then waits for the file to
 * appear, sets screenshotTaken and hides the camera again.
 */
using System.IO;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using CalriRio;

[RequireComponent (typeof (Camera))]
public class ScreenshotCamera : Singleton<ScreenshotCamera>
{
    public static bool screenshotTaken = false;

	public const string SCREENSHOT_FILENAME = "Share.png";
	private static RenderTexture _renderTexture;

	[SerializeField] private Transform _targetTF = null;
	[SerializeField] private GameObject _uiGO = null;
	[SerializeField] private bool _isSquare = false;

	private bool _saveAfterScreenshot = true;
	private bool _hideAfterScreenshot = true;

    #region Properties
    private string filePath
    {
        get
        {
            return Path.Combine(Application.persistentDataPath, SCREENSHOT_FILENAME);
        }
    }
    #endregion Properties
    
    #region MonoBehaviour and Initialization
    protected override void Awake()
    {
        base.Awake();


        var myCam = GetComponent<Camera>();

        // Stretches the viewport along one axis by the screen ratio: on a 1080x1920 portrait
        // screen the rect width becomes 1920/1080, about 1.78.
        if (_isSquare)
        {
            if (Screen.height > Screen.width)
            {
                myCam.rect = new Rect(0, 0, (float)Screen.height / Screen.width, 1);
            }
            else
            {
                myCam.rect = new Rect(0, 0, 1, (float)Screen.width / Screen.height);
            }
        }

        // Kept static and read by the coroutine, which stops with a warning if the camera has no
        // target texture.
        _renderTexture = myCam.targetTexture;
    }

	void Start()
	{
		Toggle(false);
	}

	public static void SetTarget(Transform targetTF)
	{
		if (s_InstanceExists)
		{
			s_Instance._targetTF = targetTF;
		}
	}

	public static void TakeScreenshot(float waitSeconds, bool showUI = false, bool doSave = true)
	{
		if (s_InstanceExists)
		{
			s_Instance._saveAfterScreenshot = doSave;
			s_Instance._uiGO.SetActive(showUI);
		}

		// The flags are set now, but activation and capture only run after waitSeconds.
		TimeManager.Invoke(TakeScreenshot, waitSeconds);
	}

	public static void TakeScreenshot(bool showUI, bool doSave)
	{
		if (s_InstanceExists)
		{
			s_Instance._saveAfterScreenshot = doSave;
			s_Instance._uiGO.SetActive(showUI);
		}
		TakeScreenshot();
	}
	public static void TakeScreenshot()
	{
		// The object is activated first because Unity cannot start a coroutine on an inactive
		// GameObject.
		Toggle(true);

		if (s_InstanceExists)
		{
			s_Instance.StartCoroutine(s_Instance.TakeScreenshotCoroutine());
		}
	}

	public static void Toggle(bool doShow = true)
	{
		if (s_InstanceExists)
		{
			s_Instance.gameObject.SetActive(doShow);
		}
	}
	#endregion MonoBehaviour and Initialization

	IEnumerator TakeScreenshotCoroutine()
    {
        if (_renderTexture == null)
        {
            Debug.LogWarning("ScreenshotCamera:SaveRenderTextureAsPNG - _renderTexture=null");
            yield break;
        }
        
        // to avoid fuck up
        yield return null;
        
        FileUtils.DeleteFile(filePath);
        
        yield return null;

        if (_saveAfterScreenshot)
        {
            // ReadPixels copies from the active render target, so the texture is bound here and
            // unbound afterwards.
            RenderTexture.active = _renderTexture;
            
            Texture2D tex = new Texture2D(_renderTexture.width, _renderTexture.height, TextureFormat.RGB24, false);
            tex.hideFlags = HideFlags.DontSave;        
            // Rect contains pixel values, not screen coordinates as in Unity
            tex.ReadPixels(new Rect(0,0,_renderTexture.width, _renderTexture.height), 0,0);
            tex.Apply();

            RenderTexture.active = null;
            
            FileUtils.SavePersistentDataImage(tex, SCREENSHOT_FILENAME);

            // to avoid fuck up
            yield return null;

            // Frames pass until the saved file is visible at filePath, and only then is the
            // texture destroyed.
            while (!File.Exists(filePath))
            {
                yield return null;
            }

            // PNG save frame fix
            yield return null;

            Destroy(tex);

            Debug.LogFormat("ScreenshotCamera:TakeScreenshotCoroutine - Screenshot is saved at {0}", filePath);
        }

        screenshotTaken = true;

        if (_hideAfterScreenshot)
        {
            Toggle(false);
        }
    }
}
