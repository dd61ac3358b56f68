// Stand-in for the NativeX (W3i) Unity plug-in (NativeXCore, NativeXHandler, NativeXAndroid,
// NativeXiOS, NativeXCurrencyData, NativeXBalance), written from its caller in src/
// (NativeXOperations). No ad server here: the SDK reports itself initialised on the next frame
// (NativeXOperations subscribes only after initialization()), no interstitial ever loads
// ("NO_INTERSTITIAL_LOADED"), and there is never offer-wall currency to redeem.
using System;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

public class NativeXAndroid
{
	public string actionId;
	public NativeXAndroid(string appId, string packageName, string appName, string publisherUserId) { }
}

public class NativeXiOS
{
	public string actionId;
	public NativeXiOS(string appId, string appName, string publisherUserId) { }
}

public class NativeXBalance
{
	public double Amount;
	public string DisplayName;
	public string ExternalCurrencyId;
	public string Id;
}

public class NativeXCurrencyData
{
	public List<NativeXBalance> balances = new List<NativeXBalance>();
}

public static class NativeXHandler
{
	public static event Action<bool> e_didSDKinitialize;
	public static event Action<string> e_didAdLoad;
	// Raised for offer-wall actions, currency and ad taps; none happen here.
	public static event Action<string> e_actionFailed;
	public static event Action<string> e_actionCompleted;
	public static event Action<NativeXCurrencyData> e_balanceTransfered;
	public static event Action<bool> e_userLeavingApplication;

	internal static void raiseDidSDKinitialize(bool ok) { if (e_didSDKinitialize != null) e_didSDKinitialize(ok); }
	internal static void raiseDidAdLoad(string result) { if (e_didAdLoad != null) e_didAdLoad(result); }
}

public static class NativeXCore
{
	public static void initialization(NativeXAndroid android, NativeXiOS iOS)
	{
		Debug.Log("[NativeX] initialization (no ad server here)");
		NativeXLater.Run(() => NativeXHandler.raiseDidSDKinitialize(true));
	}

	public static void appWasRun() { Debug.Log("[NativeX] appWasRun"); }

	public static void actionTaken(string androidActionId, string iOSActionId) { Debug.Log("[NativeX] actionTaken " + androidActionId); }

	public static void fetchAd(string placement)
	{
		Debug.Log("[NativeX] no interstitial to load for " + placement);
		NativeXHandler.raiseDidAdLoad("NO_INTERSTITIAL_LOADED");
	}

	public static void redeemCurrency() { Debug.Log("[NativeX] no currency to redeem"); }
}

// Runs queued actions on the next frame (a hidden object kept across scenes).
class NativeXLater : MonoBehaviour
{
	static NativeXLater runner;
	static readonly List<Action> queue = new List<Action>();

	internal static void Run(Action action)
	{
		queue.Add(action);
		if (runner != null) return;
		var go = new GameObject("NativeXLater");
		DontDestroyOnLoad(go);
		runner = go.AddComponent<NativeXLater>();
	}

	/// <summary>
	/// Copied and cleared before running, so an action queued during a run waits for the next
	/// frame.
	/// </summary>
	void Update()
	{
		var due = queue.ToArray();
		queue.Clear();
		foreach (var a in due) a();
	}
}
