// The main menu and its screens: menu, settings, statistics, goals and completed goals.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace GameHost
{
	public static partial class GameScene
	{
		static void menuScreens()
		{
			popup<MainMenuPopup>("mainMenuPrefab", typeof(MenuAnimation));
			popup<SettingsMenuPopup>("settingsPopupPrefab");
			popup<StatisticsPopup>("statisticsPopupPrefab");
			popup<GoalsPopup>("goalsPopupPrefab");
			popup<CompletedGoalsPopup>("completedGoalsPopupPrefab");
		}
	}
}
