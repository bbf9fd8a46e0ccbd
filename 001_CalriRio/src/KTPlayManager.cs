/*
 * Connects the KTPlay SDK to the game. On Awake it subscribes to language changes and platform
 * sign-in, and forwards SDK availability and activity status to two static events. On Start it
 * sends the current language to the SDK and wires SDK view and sound callbacks to pausing the game
 * and muting its music. A platform sign-in logs the player into KTPlay with the platform player
 * id. Rewards dispatched by the SDK are credited in one static callback and summed up in a single
 * message.
 */
using UnityEngine;
using UnityEngine.Events;

public class KTPlayManager : MonoBehaviour
{
    private static KTPlay.KTPlayAvailabilityChangedDelegate availabilityChangedDelegate;
    private static KTPlay.KTPlayActivityStatusDelegate activityStatusChangedDelegate;
    private static KTPlay.KTPlayDelegate viewDidAppearDelegate;
    private static KTPlay.KTPlayDelegate viewDidDisappearDelegate;
    private static KTPlay.KTPlayDelegate soundStartDelegate;
    private static KTPlay.KTPlayDelegate soundStopDelegate;
    /// <summary>
    /// Cached so the same delegate instance is registered on every Start rather than a new one each
    /// time.
    /// </summary>
    private static KTPlay.KTPlayRewardsDelegate didDispatchRewardsDelegate;

    public static event UnityAction<bool> availabilityChangedEvent;
    public static event UnityAction<bool> activityStatusChangedEvent;

    public static bool isEnabled
    {
        get { return KTPlay.IsEnabled(); }
    }

    private void Awake()
    {
        LocalizeUtils.languageChangedEvent += SetLanguage;
        PlayGameCenterManager.authenticationSucceededEvent += LoginPlayGameCenter;

        KTPlay.SetAvailabilityChangedDelegate(isEnabled =>
       {
           // The null check lets the SDK callback fire safely when no component has subscribed to
           // the static event.
           if (availabilityChangedEvent != null)
               availabilityChangedEvent(isEnabled);
       });

        KTPlay.SetActivityStatusChangedDelegate(hasNewActivities =>
        {
            if (activityStatusChangedEvent != null)
                activityStatusChangedEvent(hasNewActivities);
        });
    }

    private void Start()
    {
        SetLanguage();

        // The game stays paused while a KTPlay view is open and resumes when it closes.
        KTPlay.SetViewDidAppearDelegate(() => TimeManager.PauseGame());
        KTPlay.SetViewDidDisappearDelegate(() => TimeManager.ResumeGame());
        // SDK sound playback mutes the game's music, and SetMusic is called when that sound stops.
        KTPlay.SetSoundStartDelegate(() => SettingManager.MuteMusic());
        KTPlay.SetSoundStopDelegate(() => SettingManager.SetMusic());
        if (KTPlayManager.didDispatchRewardsDelegate == null)
        {
            KTPlayManager.didDispatchRewardsDelegate = new KTPlay.KTPlayRewardsDelegate(KTPlayManager.DidDispatchRewardsCallback);
        }
        KTPlay.SetDidDispatchRewardsDelegate(KTPlayManager.didDispatchRewardsDelegate);
    }

    #region Language
    private void SetLanguage()
    {
        KTPlay.SetLanguage(LocalizeUtils.currentLanguageCode, null);
    }
    #endregion

    #region Play Game Center
    private void LoginPlayGameCenter()
    {
        Login(PlayGameCenterManager.GetPlayerId());
    }
    #endregion

    #region Login
    private void Login(string playerId)
    {
        // Logs a warning and skips login when the platform returned no id, so KTPlay never
        // receives an empty user.
        if (string.IsNullOrEmpty(playerId))
        {
            Debug.LogWarning("KTPlayManager:Login - Empty playerId");
            return;
        }

        KTAccountManager.LoginWithGameUser(playerId, (KTUser user, KTError error) =>
        {
            // A null error means the login succeeded; either outcome is only logged.
            if (error == null)
                Debug.LogFormat("KTPlayManager:Login - Login success with playerId={0}", playerId);
            else
                Debug.LogFormat("KTPlayManager:Login - Login failed, code={0}, description={1}", error.code,
                    error.description);
        });
    }
    #endregion

    private static void DidDispatchRewardsCallback(KTPlayReward reward)
    {
        string rewardMessage = string.Empty;
        for (int i = 0; i < reward.items.Count; i++)
        {
            KTPlayRewardsItem rewardItem = (KTPlayRewardsItem)reward.items[i];
            // The reward's type id is read as an integer and cast to ItemType, so the SDK's ids
            // must match that enum's values.
            ItemType itemType = (ItemType)DataUtils.GetInt(rewardItem.typeId, 0, string.Empty);

            switch (itemType)
            {
                // Coins and gems are credited and each adds one localized line to the message. Map
                // rewards unlock without a line and other types are skipped, so a reward of only
                // maps shows a message with empty content.
                case ItemType.Coin:
                case ItemType.Gem:
                    Currency currency = new Currency(itemType, DataUtils.GetInt(rewardItem.value, 0, string.Empty));
                    CurrencyManager.AddCurrency(currency);

                    rewardMessage += LocalizeUtils.LocalizeFormat(TermCategory.Shop, "Received {0}.", CurrencyManager.GetCurrencyString(currency)) + "\n";
                    break;
                case ItemType.Map:
                    HometownManager.UnlockMapTo(DataUtils.GetInt(rewardItem.value, 0, string.Empty));
                    break;
            }
        }

        Message msg = new Message();
        msg.format = MessageFormat.Reward;
        msg.content = rewardMessage;
        msg.Show();
    }
}
