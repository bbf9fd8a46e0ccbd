/*
 * Turns a difficulty value into enemy HP, speed and damage multipliers held in static fields. When
 * there are subscribers, it sends them a localized summary of the multipliers that reach 1.1.
 * ResetBuff sets all three back to 1 and sends an empty string.
 */
using UnityEngine;

public class BuffManager {
	private static float _hpBuff = 1;
	private static float _speedBuff = 1;
	private static float _damageBuff = 1;

	public static event UnityEngine.Events.UnityAction<string> buffUpdatedEvent;

	public static void UpdateBuff(int diff) {
		// The divisions are integer, so each multiplier steps every 9000. For example, diff 12000
		// gives HP 2^1.5+1 ≈ 3.83, speed 1+1 = 2 and damage 1+1 = 2, and diff 0 gives 1 for all
		// three.
		_hpBuff = Mathf.Pow (Mathf.FloorToInt ((diff + 6000)/9000), 1.5f) + 1;
		_speedBuff = Mathf.Pow (Mathf.FloorToInt ((diff + 3000)/9000), 1.05f) + 1;
		_damageBuff = Mathf.Pow (Mathf.FloorToInt (diff/9000), 1.2f) + 1;

		// Speed is capped at 8 and damage at 10; HP has no cap.
		if(_speedBuff > 8) {
			_speedBuff = 8;
		}

		if (_damageBuff > 10) {
			_damageBuff = 10;
		}

        if (buffUpdatedEvent != null)
        {
            var message = string.Empty;
            if (_hpBuff >= 1.1)
            {
                message += LocalizeUtils.LocalizeFormat(TermCategory.InGame, "Enemy HP x{0}", _hpBuff.ToString("F1"));
            }
            if (_speedBuff >= 1.1)
            {
                message += "\n" + LocalizeUtils.LocalizeFormat(TermCategory.InGame, "Enemy Speed x{0}", _speedBuff.ToString("F1"));
            }
            if (_damageBuff >= 1.1)
            {
                message += "\n" + LocalizeUtils.LocalizeFormat(TermCategory.InGame, "Enemy Damage x{0}", _damageBuff.ToString("F1"));
            }
            
            if(!string.IsNullOrEmpty(message)) buffUpdatedEvent(message);
        }
    }

	public static void ResetBuff(){
		_hpBuff = 1;
		_speedBuff = 1;
		_damageBuff = 1;

	    if (buffUpdatedEvent != null) buffUpdatedEvent(string.Empty);
    }

    public static float GetHpBuff() {
		return _hpBuff;
	}

	public static float GetSpeedBuff() {
		return _speedBuff;
	}

	public static float GetAttackBuff() {
		return _damageBuff;
	}
}
