/*
 * Kinds of message box, checked when a message is shown.
 */
namespace CalriRio
{
    public enum MessageFormat
    {
        Default,
        Reward,
        QuickShop
    }
}
