using System;
using I2.Loc;
using UnityEngine.Events;

/// <summary>
/// Looks terms up in the localization tables; a term with no translation shows as written.
/// </summary>
public static class LocalizeUtils
{
    public static event UnityAction languageChangedEvent;

    public static string currentLanguageCode {
        get { return LocalizationManager.CurrentLanguageCode; }
    }

    /// <summary>
    /// The current language, from its name without spaces and brackets ("Chinese (Simplified)"); English if unknown.
    /// </summary>
    public static Language currentLanguage {
        get {
            Language language;
            string name = LocalizationManager.CurrentLanguage.Replace (" ", "").Replace ("(", "").Replace (")", "");
            return Enum.TryParse (name, out language) ? language : Language.English;
        }
    }

    static LocalizeUtils ()
    {
        LocalizationManager.OnLocalizeEvent += OnLocalize;
    }

    private static void OnLocalize ()
    {
        if (languageChangedEvent != null) {
            languageChangedEvent ();
        }
    }

    public static string Localize (string term)
    {
        string translation = LocalizationManager.GetTranslation (term);
        return string.IsNullOrEmpty (translation) ? term : translation;
    }

    public static string Localize (TermCategory category, string term)
    {
        string translation = LocalizationManager.GetTranslation (category + "/" + term);
        return string.IsNullOrEmpty (translation) ? term : translation;
    }

    public static string LocalizeFormat (TermCategory category, string format, params object[] args)
    {
        return string.Format (Localize (category, format), args);
    }

    public static void SetLocalizeText (UILabel label, TermCategory category, string term)
    {
        label.text = Localize (category, term);
    }
}
