// Friends, login and share, rate and bonus.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		static void friendScreens()
		{
			popup<FriendsPopup>("friendsPopupPrefab");
			popup<LoginPopup>("loginPopupPrefab");
			popup<EndGameLoginPopup>("sharePopupPrefab");
			popup<RatePopup>("ratePopupPrefab");
			popup<BonusPopup>("bonusPrefab");
		}
	}
}
