/*
 * Wraps the Heyzap mediation SDK to fetch and show tagged rewarded videos and end-game
 * interstitials. Each ad kind is gated by a global enable flag, and the flow is further limited by
 * a persisted remove-ads flag and a daily rewarded-video quota kept in PlayerPrefs. One scene
 * instance stores itself in _instance during Awake, and the static API reads its inspector
 * settings through that field. Start registers a single display listener for both ad kinds and
 * then calls CacheAds, which fetches an interstitial and one rewarded video per AdTag. SDK
 * callbacks end in DoVideoReward or DoVideoCancelled, which spend quota, run the caller's stored
 * callbacks and restore music.
 */
using UnityEngine;
using System.Collections;
using Firebase.Analytics;
using Firebase;




    /// <summary>
    /// OnGetAdsRatioComplete picks one of these at random; _curVideoAdPlatform only steers SDK
    /// setup in the parameterless InitRewardedVideo.
    /// </summary>
    public enum VideoAdPlatform
    {
        Chartboost = 2,
        UnityAd = 1
    }

    /// <summary>
    /// _curInterstitialAdPlatform holds one of these, but the Heyzap fetch and show calls below do
    /// not read it.
    /// </summary>
    public enum InterstitialAdPlatform
    {
        ChartBoost = 2,
        Admob = 1
    }

	public class AdsManager : MonoBehaviour 
	{
		/// <summary>
		/// Raised by RemoveAds before removedAd is written, so handlers still read removedAd as
		/// false.
		/// </summary>
		public static event UnityEngine.Events.UnityAction adRemovedEvent;
	    /// <summary>
	    /// The argument is _canShowRewardedVideo, which reflects enable flags and remaining quota,
	    /// not whether the SDK has an ad loaded.
	    /// </summary>
	    public static event UnityEngine.Events.UnityAction<bool> rewardedVideoAvailabilityUpdatedEvent;

	    /// <summary>
	    /// Key into the global GameSaveManager store rather than PlayerPrefs.
	    /// </summary>
	    private const string GS_REMOVED_AD = "removedAd";
	    //Rewarded Video
	    private const string PREF_REWARDED_VIDEO_ENABLED = "AdsManagerRewardedVideoEnabled";
	    /// <summary>
	    /// Remaining daily views, written by SetAvailableRewardedVideoCount and read back by
	    /// CheckRewardedVideoResetDateTime.
	    /// </summary>
	    private const string PREF_REWARDED_VIDEO_AVAILIABLE_COUNT = "AdsManagerRewardedVideoAvailableCount";
	    /// <summary>
	    /// Next local midnight at which the daily quota refills.
	    /// </summary>
	    private const string PREF_REWARDED_VIDEO_RESET_DATE_TIME = "AdsManagerRewardVideoResetDateTime";
	    /// <summary>
	    /// Set by ShowRewardedVideo and run by DoVideoReward or DoVideoCancelled; they stay set
	    /// after running until the next ShowRewardedVideo overwrites them.
	    /// </summary>
	    private static UnityEngine.Events.UnityAction _rewardedVideoCompletedAction;
	    private static UnityEngine.Events.UnityAction _rewardedVideoCancelledAction;

        /// <summary>
        /// Only RemoveAds sets this, and the setter forces a sync; once true it blocks banners and
        /// interstitials but not rewarded videos.
        /// </summary>
        public static bool removedAd
        {
            get { return GameSaveManager.GetBool(GS_REMOVED_AD, false, global: true); }
            private set { GameSaveManager.SetBool(GS_REMOVED_AD, value, true, SyncBehaviour.ForceSync); }
        }

	    /// <summary>
	    /// True for three seconds after any reward, cancel or interstitial attempt: with
	    /// _lastAdShownTime 10, it holds while Time.time is below 13.
	    /// </summary>
	    public static bool isAdJustShown { get { return _lastAdShownTime > Time.time - 3; } }

	    /// <summary>
	    /// Starting far in the past keeps isAdJustShown false at launch, since at Time.time 0 the
	    /// threshold is -3.
	    /// </summary>
	    private static float _lastAdShownTime = -100f;

	    private static AdsManager _instance;
	    #region editor
	    /// <summary>
	    /// Read by every _canShow* property, so false blocks all ad kinds.
	    /// </summary>
	    [Tooltip("Global enable, used for debug only, should always TRUE on production")] public bool _isEnabled = true;

	    [SerializeField] private bool _isBannerAdEnabled;
	    [SerializeField] private bool _debugMode;
        [SerializeField] private bool _rewardedVideoTestMode;
#region Interstitial

	    [SerializeField] private bool _isInterstitialEnabled = true;

	    /// <summary>
	    /// ShowInterstitialAdCoroutine waits this long before calling the SDK.
	    /// </summary>
	    [Tooltip("A delay in second before ad so player can see gameover, in seconds")] [SerializeField] private float _interstitialDelay = 1f;

	    /// <summary>
	    /// ShowInterstitial ignores calls made sooner than this after the previous attempt.
	    /// </summary>
	    [Tooltip("At least time frame between interstitial ads, in seconds")] [SerializeField] private int _interstitialInterval = 45;
        #endregion
        #region Rewarded Video

        /// <summary>
        /// Awake overwrites this inspector value from PREF_REWARDED_VIDEO_ENABLED, which defaults
        /// to enabled.
        /// </summary>
        [Tooltip("Unity Zone Id")] [SerializeField] private bool _isRewardedVideoEnabled = true;

	    [Tooltip("Unity Zone Id")] [SerializeField] private string unityAdZoneId = "rewardedVideo";
        
	    /// <summary>
	    /// Also the upper bound used when clamping the stored count in
	    /// SetAvailableRewardedVideoCount.
	    /// </summary>
	    [Tooltip("Daily allowed rewarded video ads, -1 is unlimited")] [SerializeField] private int _dailyRewardedVideoCount = 15;
        
        #endregion
        #region ID

	    [SerializeField] private string unityAdsIdIOS = "YOUR_UNITY_ADS_IOS_GAME_ID";
	    [SerializeField] private string unityAdsIdAndroid = "YOUR_UNITY_ADS_ANDROID_GAME_ID";

	    /// <summary>
	    /// Passed to HeyzapAds.Start in Awake.
	    /// </summary>
	    [SerializeField] private string _heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";

        #endregion
        #endregion

        void Awake()
	    {
	        // Must run before any static member that dereferences _instance without a null check.
	        _instance = this;
	        _isRewardedVideoEnabled = PlayerPrefs.GetInt(PREF_REWARDED_VIDEO_ENABLED, 1) == 1;

	        Heyzap.HeyzapAds.Start(_heyzapPublisherId, Heyzap.HeyzapAds.FLAG_NO_OPTIONS);

            DebugUtils.Log(removedAd, GS_REMOVED_AD);
	    }

        void Start()
		{
		    if (_rewardedVideoTestMode)
		    {
		        Heyzap.HeyzapAds.ShowMediationTestSuite();
		    }
            // Heyzap reports a state string plus the ad tag. Only EndGameInterstitial drives
            // isInterstitialAdOn, while the incentivized result states reward or cancel whatever
            // video is pending, whatever its tag.
            Heyzap.HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTagStr)
			{
			    if (_debugMode)
			    {
			        Debug.LogFormat("AdsManager:AdDisplayListener - adState={0}, adTagStr={1}", adState, adTagStr);
			    }

			    if (adTagStr == AdTag.EndGameInterstitial.ToString())
			    {
			        if (adState.Equals("show"))
			        {
			            isInterstitialAdOn = true;
			        }
			        if (adState.Equals("hide"))
			        {
			            isInterstitialAdOn = false;
			        }
			        if (adState.Equals("failed"))
			        {
			            isInterstitialAdOn = false;
			        }
                }

			    if (adState.Equals("incentivized_result_complete"))
			    {
			        if (_instance._debugMode)
			        {
			            Debug.LogFormat("AdsManager:AdDisplayListener - Completed view with tag={0}", adTagStr);
			        }
			        DoVideoReward();
			    }
                if (adState.Equals("incentivized_result_incomplete"))
                {
                    if (_instance._debugMode)
                    {
                        Debug.LogFormat("AdsManager:AdDisplayListener - Incomplete view with tag={0}", adTagStr);
                    }
                    DoVideoCancelled();
                }
                // The game's music is muted while ad audio plays and restored when it ends.
                if (adState.Equals("audio_starting")) {
					//Mute the game
					SettingManager.MuteMusic();
				}
				if (adState.Equals("audio_finished")) {
					//Unmute the game
					SettingManager.SetMusic();
				}
			};
            // The listener is registered for both ad kinds before the first fetch in CacheAds.
            Heyzap.HZIncentivizedAd.SetDisplayListener(listener);
            // listener.Invoke reuses the same handler for the interstitial listener's delegate
            // type.
            Heyzap.HZInterstitialAd.SetDisplayListener(listener.Invoke);
	        CacheAds();
        }

        public void OnPreloadAdSuccess(string ret) {
            if (_debugMode)
            {
                Debug.LogFormat("AdsManager.PreloadAdSuccessCallback:{0}", ret);
            }
        }

	    /// <summary>
	    /// Parses name/ratio pairs and then draws one video platform and one interstitial platform
	    /// at random, weighted by those ratios.
	    /// </summary>
	    private void OnGetAdsRatioComplete(System.Collections.Hashtable[] htArray)
	    {
	        // These defaults stand for any entry missing from the response.
	        int admobRatio = 90;
	        int chartboostRatio = 9;
	        int unityAdsRatio = 1;

	        foreach (var item in htArray)
	        {
	            if (item.ContainsKey("name") && item.ContainsKey("ratio"))
	            {
	                switch (item["name"] as string)
	                {
	                    case "admob":
	                        admobRatio = DataUtils.GetInt(item["ratio"] as string, 0, string.Empty);
	                        break;
	                    case "chartboost":
	                        chartboostRatio = DataUtils.GetInt(item["ratio"] as string, 0, string.Empty);
	                        break;
	                    case "unityads":
	                        unityAdsRatio = DataUtils.GetInt(item["ratio"] as string, 0, string.Empty);
	                        break;
	                }
	            }
	        }

	        // With the defaults, p1 = 1/(1+9) = 0.1, so UnityAd is picked about one time in ten.
	        // If both ratios are 0, p1 is NaN, the comparison is false, and Chartboost is picked.
	        var p1 = 1.0f*unityAdsRatio/(unityAdsRatio + chartboostRatio);
	        _curVideoAdPlatform = (UnityEngine.Random.value <= p1 ? VideoAdPlatform.UnityAd : VideoAdPlatform.Chartboost);

            // With the defaults, p2 = 9/(9+90) ≈ 0.09, so ChartBoost is rarely chosen and Admob is
            // the usual pick.
            var p2 = 1.0f*chartboostRatio/(chartboostRatio + admobRatio);
	        _curInterstitialAdPlatform = (UnityEngine.Random.value <= p2 ? InterstitialAdPlatform.ChartBoost : InterstitialAdPlatform.Admob);

	        if (_debugMode)
	        {
	            Debug.Log(string.Format("AdsManager:OnGetAdsRatioComplete - _curVideoAdPlatform={0}, _curInterstitialAdPlatform={1}", _curVideoAdPlatform, _curInterstitialAdPlatform));
	        }

	        // The ads are fetched again so the chosen platform applies.
	        CacheAds();
	    }

	    private void OnGetAdsRatioFail(string e)
	    {
	        Debug.LogErrorFormat("AdsManager:OnGetAdsRatioFailed - Error={0}", e);
	        // Even on failure the ads are still fetched, using the default platform choices.
	        CacheAds();
	    }

	    /// <summary>
	    /// Called from Start, from both ratio callbacks, from ToggleRewardedVideo and from
	    /// SwitchVideoAdPlatform. Each ad kind checks its own gate, so the method can be repeated
	    /// safely.
	    /// </summary>
	    private void CacheAds()
	    {
	        //Banner
	        if (_canShowBanner)
	        {
	            ToggleBanner();
	        }

	        //Interstitial
	        if (_canShowInterstitial)
	        {
	            RequestInterstitial();
	        }

	        //Rewarded Video
	        var adTags = EnumUtils.GetValues<AdTag>();
	        // One fetch per AdTag, so any tag passed to ShowRewardedVideo can already be loaded.
	        foreach (var tag in adTags)
	        {
	            InitRewardedVideo(tag);
	        }
        }

        #region Rewarded Video

	    /// <summary>
	    /// Incremented by WatchRewardedVideoLater and used up one at a time by
	    /// CheckWatchRewardedVideoLater.
	    /// </summary>
	    public static int watchRewardedVideoLaterCount { get; private set; }

	    private static VideoAdPlatform _curVideoAdPlatform = VideoAdPlatform.Chartboost;
        public static bool isRewardedVideoEnabled { get { return _instance != null && _instance._isRewardedVideoEnabled; } }
        private static bool _isRewardedVideoUnlimited { get { return _instance != null && _instance._dailyRewardedVideoCount == -1; } } 

        /// <summary>
        /// With a daily limit of 15 and 0 left, this is false unless the limit is -1. It reads
        /// _instance without a null check, so Awake must have run.
        /// </summary>
        private static bool _canShowRewardedVideo { get { return _instance._isEnabled && _instance._isRewardedVideoEnabled && (_availableRewardedVideoCount > 0 || _isRewardedVideoUnlimited); } }
	    
        /// <summary>
        /// Only the UnityAd choice needs explicit SDK setup; Chartboost falls through.
        /// </summary>
        private static void InitRewardedVideo()
        {
            Debug.LogFormat("AdsManager:InitRewardedVideo - canshowAd={0}", _canShowRewardedVideo);
            if (!_canShowRewardedVideo) return;

            if (_instance._debugMode)
            {
                Debug.LogFormat("AdsManager:InitRewardedVideoAds - _curVideoAdPlatform={0}", _curVideoAdPlatform);
            }
            switch (_curVideoAdPlatform)
            {
                case VideoAdPlatform.Chartboost:
                    break; //No initial required
                case VideoAdPlatform.UnityAd:
                    if (UnityEngine.Advertisements.Advertisement.isSupported)
                    {
                        UnityEngine.Advertisements.Advertisement.Initialize(_instance.unityAdsIdAndroid, _instance._rewardedVideoTestMode);
                    }
                    else
                    {
                        Debug.LogWarning("AdsManager:InitRewardedVideoAds - UnityAd is not supported");
                    }
                    break;
            }
        }

	    /// <summary>
	    /// Fetches the tagged ad only when it is not already loaded. If the tagged call throws, an
	    /// untagged fetch is made instead.
	    /// </summary>
	    private static void InitRewardedVideo(AdTag adTag)
	    {
	        if (!_canShowRewardedVideo)
            {
                return;
            }

	        try
	        {
                if (!Heyzap.HZIncentivizedAd.IsAvailable(adTag.ToString()))
                {
                    Heyzap.HZIncentivizedAd.Fetch(adTag.ToString());
                }
            }
	        catch
	        {
                Heyzap.HZIncentivizedAd.Fetch();
            }
	    }

	    /// <summary>
	    /// Only refetches through CacheAds; it does not change _curVideoAdPlatform.
	    /// </summary>
	    private static void SwitchVideoAdPlatform()
	    {
	        _instance.CacheAds();
	    }

        /// <summary>
        /// CacheAds runs only on an off-to-on change. The new value is kept in memory only and is
        /// not written to PREF_REWARDED_VIDEO_ENABLED.
        /// </summary>
        public static void ToggleRewardedVideo(bool isActivated)
        {
            if (_instance == null) return;
            var prev = _instance._isRewardedVideoEnabled;
            _instance._isRewardedVideoEnabled = isActivated;
            if (!prev && isActivated)
                _instance.CacheAds();
        }

	    /// <summary>
	    /// All listed tags must be loaded. An empty argument list returns true.
	    /// </summary>
	    public static bool IsRewardedVideoAvailable(params AdTag[] tags)
	    {
	        foreach (var tag in tags)
	        {
                if (!Heyzap.HZIncentivizedAd.IsAvailable(tag.ToString()))
                {
                    return false;
                }
            }
	        return true;
	    }
        /// <summary>
        /// Checks untagged availability, unlike IsRewardedVideoAvailable, and is false before
        /// Awake.
        /// </summary>
        public static bool isRewardedVideoAvailable
        {
            get
            {
                if (_instance == null) return false;

                if (_instance._debugMode)
                {
                    Debug.LogFormat("AdsManager:isRewardedVideoAvailable - HZIncentivizedAd.IsAvailable()={0}", Heyzap.HZIncentivizedAd.IsAvailable());
                }
                return Heyzap.HZIncentivizedAd.IsAvailable();
            }
        }

        /// <summary>
        /// Shows the failure message and returns when quota, flags or the tagged ad rule out a
        /// show. Otherwise it stores the callbacks, shows the tagged ad, and falls back to an
        /// untagged show if the tagged SDK calls throw.
        /// </summary>
        public static void ShowRewardedVideo(AdTag adTag, UnityEngine.Events.UnityAction onComplete, UnityEngine.Events.UnityAction onCancel = null)
	    {
	        if (!_canShowRewardedVideo || !IsRewardedVideoAvailable(adTag))
	        {
	            ShowRewardedVideoFailed();
                return;
	        }

	        // Any callbacks from an earlier unfinished show are replaced here.
	        _rewardedVideoCompletedAction = onComplete;
	        _rewardedVideoCancelledAction = onCancel;

	        // Cleared so the Chartboost finished handler can tell whether this view earned its
	        // reward.
	        _isRewardedVideoCompleted = false;

	        bool isTrySwitchAdPlatform = false;
            try
	        {
                // The ad is checked again because availability can change after the guard above.
                isTrySwitchAdPlatform = !Heyzap.HZIncentivizedAd.IsAvailable(adTag.ToString());
                if (!isTrySwitchAdPlatform)
                {
                    Heyzap.HZIncentivizedAd.ShowWithOptions(new Heyzap.HZIncentivizedShowOptions
                    {
                        Tag = adTag.ToString()
                    });
                    Debug.Log("AdsManager:ShowRewardedVideo - Heyzap should be playing.");
                    GameAnalyticsManager.ShowRewardedVideoAd(adTag.ToString());
                }
                else
                {
                    ShowRewardedVideoFailed();
                    OnRewardedVideoAvailabilityUpdated();
                }
            }
	        catch
	        {
	            isTrySwitchAdPlatform = !Heyzap.HZIncentivizedAd.IsAvailable();
	            if (!isTrySwitchAdPlatform)
	            {
	                Heyzap.HZIncentivizedAd.Show();
	                Debug.Log("AdsManager:ShowRewardedVideo - Heyzap should be playing.");
	                GameAnalyticsManager.ShowRewardedVideoAd(string.Empty);
	            }
	            else
	            {
	                ShowRewardedVideoFailed();
	                OnRewardedVideoAvailabilityUpdated();
	            }
	        }
            // Besides refetching, DoVideoCancelled spends one quota unit and runs onCancel, so a
            // failed show still counts against the daily limit.
            if (isTrySwitchAdPlatform) //failed to show, switch because you may not be able to prepare for next time as fast as you can
	        {
	            SwitchVideoAdPlatform();
	            DoVideoCancelled();
	        }
        }

	    /// <summary>
	    /// Shows a localized notice and restores music in case an ad had muted it.
	    /// </summary>
	    private static void ShowRewardedVideoFailed()
	    {
            new Message
            {
                title = LocalizeUtils.Localize(TermCategory.Shop, "Ad Not Available"),
                content = LocalizeUtils.Localize(TermCategory.Message, "Please check your Internet connection and try again.")
            }.Show();
            SettingManager.SetMusic();
        }

	    //Rewarded Video
		public static void CheckRewardedVideoResetDateTime()
		{
		    // Pending "watch later" videos are handled before the quota is checked.
		    if (_instance == null) return;

		    CheckWatchRewardedVideoLater();

		    if (_isRewardedVideoUnlimited) {
		        return;
		    }

		    // On first run no reset time is stored, so the default equals now, the else branch
		    // runs, and the count refills to the daily limit.
		    var now = DateTimeUtils.Now();
			var pref = DateTimeUtils.GetPlayerPrefs(PREF_REWARDED_VIDEO_RESET_DATE_TIME, now);
			if (pref > now) {
                // Before the reset time, the saved count is restored; it falls back to the daily
                // limit if none was saved.
                SetAvailableRewardedVideoCount(PlayerPrefs.GetInt(PREF_REWARDED_VIDEO_AVAILIABLE_COUNT, _instance._dailyRewardedVideoCount));
			} else {
                SetAvailableRewardedVideoCount(_instance._dailyRewardedVideoCount);
				// Next reset at local midnight: a check on any time of one day schedules the start
				// of the next day.
				DateTimeUtils.SetPlayerPrefs(PREF_REWARDED_VIDEO_RESET_DATE_TIME, now.Date.AddDays(1));
			}
		}

		/// <summary>
		/// Only counts the request; the video is shown by a later CheckWatchRewardedVideoLater.
		/// </summary>
		public static void WatchRewardedVideoLater()
		{
		    watchRewardedVideoLaterCount++;
		}

		public static void CheckWatchRewardedVideoLater()
		{
		    if (watchRewardedVideoLaterCount <= 0) return;

		    // At most one video per call, with no callbacks. The counter drops even if the show
		    // fails.
		    ShowRewardedVideo(AdTag.HelperBalloon, null);
		    watchRewardedVideoLaterCount--;
		}
        //Rewarded Video END

        private void OnUnityAdsRewardedVideoFinished(UnityEngine.Advertisements.ShowResult result) {
            // Only Finished rewards; Skipped and Failed both fall through to the cancel path.
            switch (result)
            {
                case UnityEngine.Advertisements.ShowResult.Finished:
                    if (_debugMode)
                    {
                        Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video completed!");
                    }
                    DoVideoReward();
                    return;
                case UnityEngine.Advertisements.ShowResult.Skipped:
                    if (_debugMode)
                    {
                        Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video is skipped!");
                    }
                    break;
                case UnityEngine.Advertisements.ShowResult.Failed:
                    if (_debugMode)
                    {
                        Debug.Log("AdsManager:OnUnityAdsRewardedVideoFinished - Video failed to load!");
                    }
                    break;
            }
            DoVideoCancelled();
        }

	    /// <summary>
	    /// A Chartboost load or show failure ends the pending video as cancelled.
	    /// </summary>
	    private static void OnChartboostRewardedVideoFailed(string location, string error)
	    {
	        if (_instance._debugMode)
	        {
	            Debug.Log(string.Format("AdsManager:OnChartboostRewardedVideoFailed({0},{1})", location, error));
	        }
	        DoVideoCancelled();
        }

        /// <summary>
        /// Called after a video has been finished playing and before the user has been brought back to your application. 
        /// </summary>
        private static void OnCharboostRewardedVideoFinished(string location, string reason)
	    {
	        if (_instance._debugMode)
	        {
                Debug.Log(string.Format("AdsManager:OnCharBoostRewardedVideoFinished({0},{1})", location, reason));
            }

            //if confirmation is available, just ignore this - just started not finished (only 5s)
            if (_isRewardedVideoCompleted)
            {
                return;
            }

            //Hack: if confirmation is not available, then it probably means something wrong with the ad, cancel it
            Debug.Log("AdsManager:OnCharBoostRewardedVideoFinished - Something wrong with the reward video, canceling it instead.");
            DoVideoCancelled();
        }

	    /// <summary>
	    /// Set by OnChartboostVideoAdsCompleted and read by OnCharboostRewardedVideoFinished;
	    /// ShowRewardedVideo resets it.
	    /// </summary>
	    private static bool _isRewardedVideoCompleted = false;

        private static void OnChartboostVideoAdsCompleted(int amount)
        {
            if (_instance._debugMode)
            {
                Debug.Log("AdsManager:ChartBoostReward - Video completed!");
            }
            // Set before the reward so a later finished callback for the same view does not also
            // cancel it.
            _isRewardedVideoCompleted = true;
            DoVideoReward();
        }

        /// <summary>
        /// Spends one quota unit, runs the completion callback, restores music and restarts the
        /// isAdJustShown window.
        /// </summary>
        private static void DoVideoReward()
        {
            ConsumeRewardedVideoUsage();
            if (_rewardedVideoCompletedAction != null)
            {
                _rewardedVideoCompletedAction();
            }
            SettingManager.SetMusic();
            _lastAdShownTime = Time.time;
        }

	    /// <summary>
	    /// A cancel also spends quota, so skipped and failed views count against the daily limit.
	    /// </summary>
	    private static void DoVideoCancelled() {
            ConsumeRewardedVideoUsage();
            if (_rewardedVideoCancelledAction != null)
	        {
	            _rewardedVideoCancelledAction();
	        }
            SettingManager.SetMusic();
            _lastAdShownTime = Time.time;
        }

	    private static void ConsumeRewardedVideoUsage(int amount = 1)
	    {
	        // From 0 left, this asks for -1, which the clamp turns back into 0.
	        SetAvailableRewardedVideoCount(_availableRewardedVideoCount - amount);
        }
        /// <summary>
        /// Holds 15 until CheckRewardedVideoResetDateTime loads the saved or refilled value.
        /// </summary>
        private static int _availableRewardedVideoCount = 15;

        /// <summary>
        /// The count is clamped to 0..daily limit and persisted: with a limit of 15, 20 is stored
        /// as 15 and -2 as 0.
        /// </summary>
        private static void SetAvailableRewardedVideoCount(int count = 1)
	    {
	        // With an unlimited quota nothing is stored and no availability event is raised.
	        if (_isRewardedVideoUnlimited) return;

            _availableRewardedVideoCount = count;
            _availableRewardedVideoCount = Mathf.Clamp(_availableRewardedVideoCount, 0 ,_instance._dailyRewardedVideoCount);
            PlayerPrefs.SetInt(PREF_REWARDED_VIDEO_AVAILIABLE_COUNT, _availableRewardedVideoCount);

            if (_instance._debugMode)
	        {
                Debug.LogFormat("AdsManager:SetAvailableRewardedVideoCount - _availableRewardedVideoCount={0}", _availableRewardedVideoCount);
            }

	        OnRewardedVideoAvailabilityUpdated();
        }

        private static void OnRewardedVideoAvailabilityUpdated()
        {
            if (rewardedVideoAvailabilityUpdatedEvent != null)
            {
                rewardedVideoAvailabilityUpdatedEvent(_canShowRewardedVideo);
            }
        }

#endregion

#region Banner Ad

        /// <summary>
        /// Banners need the master switch, the banner flag, and no purchased ad removal.
        /// </summary>
        private static bool _canShowBanner { get { return _instance._isEnabled && _instance._isBannerAdEnabled && !removedAd; } }

        public static void ToggleBanner(bool doShow = true) {
        }


#endregion

#region Interstitial Ad

        /// <summary>
        /// Set when an interstitial is found available at show time; it is never cleared in this
        /// class.
        /// </summary>
        public static bool isFirstInterstitialAdShown { get; private set; }

        /// <summary>
        /// Set by the display listener for EndGameInterstitial and cleared on hide, failure or the
        /// Chartboost completion callback.
        /// </summary>
        public static bool isInterstitialAdOn { get; private set; }

        private static bool _isBannerAdShown = false;
        /// <summary>
        /// 0 means no interstitial has been attempted, which bypasses the interval check.
        /// </summary>
        private static float _lastInterstitialAdShownTime = 0;
        private static InterstitialAdPlatform _curInterstitialAdPlatform = InterstitialAdPlatform.Admob;

        /// <summary>
        /// Interstitials need the master switch, the interstitial flag, and no purchased ad
        /// removal.
        /// </summary>
        private static bool _canShowInterstitial { get { return _instance._isEnabled && _instance._isInterstitialEnabled && !removedAd; } }

        private static void SwitchInterstitialAdPlatform()
        {
            RequestInterstitial();
        }

        /// <summary>
        /// Fetches the EndGameInterstitial ad only when it is not loaded, and falls back to an
        /// untagged fetch if the tagged calls throw.
        /// </summary>
        private static void RequestInterstitial()
        {
            if (!_canShowInterstitial) return;
            
            if (_instance._debugMode)
            {
                Debug.LogFormat("AdsManager:RequestInterstitialAd - HZInterstitialAd.IsAvailable()={0}", Heyzap.HZInterstitialAd.IsAvailable(AdTag.EndGameInterstitial.ToString()));
            }

            try
            {
                if (!Heyzap.HZInterstitialAd.IsAvailable(AdTag.EndGameInterstitial.ToString()))
                {
                    Heyzap.HZInterstitialAd.Fetch(AdTag.EndGameInterstitial.ToString());
                }
            }
            catch
            {
                Heyzap.HZInterstitialAd.Fetch();
            }
        }

        /// <summary>
        /// Enforces the minimum interval, then schedules the delayed show if an ad is loaded or
        /// requests one otherwise.
        /// </summary>
        public static void ShowInterstitial()
        {
            if (!_canShowInterstitial) return;

            // With the default interval 45 and the last attempt at 100 s, a call at 130 s returns
            // here and one at 146 s goes ahead.
            if (_lastInterstitialAdShownTime != 0 && Time.time - _lastInterstitialAdShownTime < _instance._interstitialInterval) return;

            // Both timestamps are set before the availability check, so an attempt with no ad
            // loaded still starts the interval.
            _lastInterstitialAdShownTime = Time.time;
            _lastAdShownTime = Time.time;

            if (_instance._debugMode)
                Debug.Log("AdsManager:ShowInterstitialAd()");

            try
            {
                if (Heyzap.HZInterstitialAd.IsAvailable(AdTag.EndGameInterstitial.ToString()))
                {
                    isFirstInterstitialAdShown = true;
                    _instance.StartCoroutine(_instance.ShowInterstitialAdCoroutine());
                }
                else
                {
                    RequestInterstitial();
                }
            }
            catch
            {
                if (Heyzap.HZInterstitialAd.IsAvailable())
                {
                    isFirstInterstitialAdShown = true;
                    _instance.StartCoroutine(_instance.ShowInterstitialAdCoroutine());
                }
                else
                {
                    RequestInterstitial();
                }
            }
        }

        /// <summary>
        /// Instance coroutine, so it uses the instance's _interstitialDelay and stops if the
        /// component is disabled or destroyed.
        /// </summary>
        private IEnumerator ShowInterstitialAdCoroutine()
        {
            yield return new WaitForSeconds(_interstitialDelay);
            try
            {
                Heyzap.HZInterstitialAd.ShowWithOptions(new Heyzap.HZShowOptions
                {
                    Tag = AdTag.EndGameInterstitial.ToString()
                });
            }
            catch
            {
                Heyzap.HZInterstitialAd.Show();
            }

            // Requests the next interstitial right after showing so one is ready for the next
            // call.
            RequestInterstitial();

            if (_debugMode)
            {
                Debug.Log("AdsManager:ShowInterstitialAdCoroutine - Interstitial Ad should be showing now!");
            }
        }

        /// <summary>
        /// Chartboost's interstitial end callback clears the on-screen flag just as the hide state
        /// does.
        /// </summary>
        private static void OnChartboostInterstitialCompleted(string location, string reason)
        {
            if (_instance._debugMode)
            {
                Debug.Log(string.Format("AdsManager:OnFinishInterstitial({0},{1})", location, reason));
            }
            isInterstitialAdOn = false;
        }


#endregion

		/// <summary>
		/// The banner is hidden and subscribers are notified before the persisted flag is set.
		/// After this, _canShowBanner and _canShowInterstitial stay false, but rewarded videos keep
		/// working.
		/// </summary>
		public static void RemoveAds()
		{
		    if (_instance._debugMode)
		    {
		        Debug.Log("AdsManager:RemoveAds()");
		    }

            ToggleBanner(false);

            if (adRemovedEvent != null)
            {
                adRemovedEvent();
			}
            removedAd = true;
            DebugUtils.Log(removedAd, GS_REMOVED_AD);
        }


	}
