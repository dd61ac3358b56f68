// The store, the upgrades and the free offers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		static void storeScreens()
		{
			popup<StorePopup>("storePopupPrefab");
			popup<UpgradesPopup>("upgradesPopupPrefab");
			popup<FreePopup>("freePopupPrefab");
		}
	}
}
