// Stand-in for the Tapjoy Unity plug-in (TapjoyPlugin, TapjoyViewType), written from its caller in
// src/ (TapjoyOperations, FreePopup). No Tapjoy server here: connect succeeds locally, the tap-point
// balance is 0 (nothing is ever earned), spending more than the balance fails, no full-screen ad is
// ever fetched or shown, and the offer wall opens and closes with no offer in it.
using System;
using UnityEngine;

#pragma warning disable CS0067 // events only the native side would raise

public enum TapjoyViewType { FULL_SCREEN_AD, OFFERWALL }

public static class TapjoyPlugin
{
	public static event Action connectCallSucceeded;
	public static event Action connectCallFailed;
	public static event Action<int> getTapPointsSucceeded;
	public static event Action getTapPointsFailed;
	public static event Action<int> spendTapPointsSucceeded;
	public static event Action spendTapPointsFailed;
	public static event Action awardTapPointsSucceeded;
	public static event Action awardTapPointsFailed;
	public static event Action<int> tapPointsEarned;
	public static event Action videoAdStarted;
	public static event Action videoAdFailed;
	public static event Action videoAdCompleted;
	public static event Action getFullScreenAdSucceeded;
	public static event Action getFullScreenAdFailed;
	public static event Action<TapjoyViewType> viewOpened;
	public static event Action<TapjoyViewType> viewClosed;

	static int tapPoints;

	public static void EnableLogging(bool enable) { }

	public static void RequestTapjoyConnect(string appId, string secretKey)
	{
		Debug.Log("[Tapjoy] connect " + appId + " (local, no ad server)");
		if (connectCallSucceeded != null) connectCallSucceeded();
	}

	public static void GetTapPoints()
	{
		Debug.Log("[Tapjoy] tap points: " + tapPoints);
		if (getTapPointsSucceeded != null) getTapPointsSucceeded(tapPoints);
	}

	public static int QueryTapPoints() { return tapPoints; }

	public static void SpendTapPoints(int points)
	{
		if (points < 0 || points > tapPoints)
		{
			Debug.Log("[Tapjoy] spend " + points + " tap points: only " + tapPoints);
			if (spendTapPointsFailed != null) spendTapPointsFailed();
			return;
		}
		tapPoints -= points;
		Debug.Log("[Tapjoy] spent " + points + " tap points, " + tapPoints + " left");
		if (spendTapPointsSucceeded != null) spendTapPointsSucceeded(tapPoints);
	}

	public static void GetFullScreenAd()
	{
		Debug.Log("[Tapjoy] no full-screen ad to fetch");
		if (getFullScreenAdFailed != null) getFullScreenAdFailed();
	}

	public static void ShowFullScreenAd() { Debug.Log("[Tapjoy] no full-screen ad to show"); }

	public static void ShowOffers()
	{
		Debug.Log("[Tapjoy] offer wall opened and closed: no offers here, no points awarded");
		if (viewOpened != null) viewOpened(TapjoyViewType.OFFERWALL);
		if (viewClosed != null) viewClosed(TapjoyViewType.OFFERWALL);
	}
}
