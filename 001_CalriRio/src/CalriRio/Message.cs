using UnityEngine;
using UnityEngine.Events;

namespace CalriRio
{
    /// <summary>
    /// A message box. Show puts it up (one at a time, the last shown on top); Confirm closes it and runs confirmCallback.
    /// </summary>
    public class Message
    {
        public static Message current { get; private set; }

        public string title;
        public string content;
        public string confirmButtonText;
        public MessageFormat format = MessageFormat.Default;
        public CurrencyItem cost;
        public UnityAction confirmCallback;

        public void Show ()
        {
            current = this;
            Debug.LogFormat ("Message:Show - [{0}] {1}: {2}", format, title, content);

            // The quick shop opens the currency shop on the currency that is short.
            if (format == MessageFormat.QuickShop && cost != null) {
                ShopManager.ShowCurrencyShop (cost.itemType == ItemType.Gem);
            }
        }

        public void Confirm ()
        {
            if (current == this) {
                current = null;
            }
            if (confirmCallback != null) {
                confirmCallback ();
            }
        }
    }
}
