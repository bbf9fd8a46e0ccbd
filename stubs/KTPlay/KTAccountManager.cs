// Stand-in for the KTPlay SDK: account sign-in with the game's own user id (answers after the call returns).
using UnityEngine;

public static class KTAccountManager
{
	public delegate void KTLoginDelegate(KTUser user, KTError error);

	public static KTUser currentAccount { get; private set; }

	public static void LoginWithGameUser(string gameUserId, KTLoginDelegate callback)
	{
		SdkFrameHook.Later(1, () => {
			KTError error = null;
			if (string.IsNullOrEmpty(gameUserId))
				error = new KTError { code = 1, description = "empty game user id" };
			else
				currentAccount = new KTUser { userId = gameUserId };
			if (callback != null) callback(error == null ? currentAccount : null, error);
		});
	}
}
