/// <summary>
/// Languages told apart; LocalizeUtils reads any other as English.
/// </summary>
public enum Language
{
    English,
    ChineseSimplified
}
