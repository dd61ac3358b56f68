// The hero chooser and the scratch card.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		static void heroScreens()
		{
			popup<HeroChooserPopup>("chooseBugPopupPrefab");
			popup<ScratchPopup>("coinSurprisePrefab");
		}
	}
}
