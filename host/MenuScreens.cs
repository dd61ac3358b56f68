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
			// the menu: its buttons carry their labels and slide in (MenuAnimation); one hero model shows
			MainMenuPopup menu = popup<MainMenuPopup>("mainMenuPrefab");
			var rows = new[] { menu.settingsButton, menu.statisticsButton, menu.buyFruitsButton, menu.goalsButton, menu.shareButton, menu.getMoreButton };
			var labels = new[] { menu.settingsText, menu.statisticsText, menu.buyFruitsText, menu.goalsText, menu.shareText, menu.getMoreText };
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i].transform.localPosition = new Vector3(0.8f, 2.2f - i * 0.9f, 0);
				labels[i].transform.parent = rows[i].transform;
				labels[i].transform.localPosition = new Vector3(0, 0, -0.05f);
			}
			menu.gameObject.AddComponent<MenuAnimation>().objectsToAnimate = rows;
			foreach (GameObject bug in new[] { menu.bug1, menu.bug2, menu.bug3 }) bug.SetActive(false);
			GameObject melons = Blank.child(menu.gameObject, "melons", new Vector3(1.8f, -3.6f, 0), true);
			MelonsUpdate melonsUpdate = melons.AddComponent<MelonsUpdate>();
			melonsUpdate.makeButton = true;
			Blank.fill(melonsUpdate);
			melonsUpdate.melonsText.Font = ScriptableObject.CreateInstance<CCFont>();

			// settings: the sound button shows one of its two icons, drawn behind it
			SettingsMenuPopup settings = popup<SettingsMenuPopup>("settingsPopupPrefab");
			GameObject sound = Blank.child(settings.gameObject, "soundOnOff", new Vector3(1.2f, 0.5f, 0), true);
			SoundOnOff soundOnOff = sound.AddComponent<SoundOnOff>();
			soundOnOff.soundOn = Blank.child(sound, "soundOn", new Vector3(0, 0, 0.05f), true);
			soundOnOff.soundOff = Blank.child(sound, "soundOff", new Vector3(0, 0, 0.05f), true);

			popup<StatisticsPopup>("statisticsPopupPrefab");

			// goals: three goal rows under the level, sliding in again when the completed goals close
			GoalsPopup goals = popup<GoalsPopup>("goalsPopupPrefab");
			goals.currentGoalsScr = Enumerable.Range(0, 3).Select(i => goalRow(goals.gameObject, "currentGoalsScr" + i, new Vector3(-2.5f, 1.5f - i * 1.2f, 0))).ToArray();
			goals.gameObject.AddComponent<MenuAnimation>().objectsToAnimate = goals.currentGoalsScr.Select(g => g.gameObject).ToArray();

			// completed goals: a row of the goal prefab for each passed goal, in a scroller
			CompletedGoalsPopup completed = popup<CompletedGoalsPopup>("completedGoalsPopupPrefab");
			completed.goalPrefab = goalRow(null, "Goal", Vector3.zero).gameObject;
			Blank.paint(new[] { completed.goalPrefab });
			completed.scroller.transform.localPosition = new Vector3(1f, 2.5f, 0);
			completed.scroller.visibleHeight = 6f;
		}

		// a goal row: its check box and tick on the left, its name and progress beside them
		static Goal goalRow(GameObject parent, string name, Vector3 position)
		{
			GameObject row = new GameObject(name);
			row.layer = hud;
			if (parent != null) row.transform.parent = parent.transform;
			row.transform.localPosition = position;
			Goal goal = row.AddComponent<Goal>();
			goal.checkBox = Blank.child(row, "checkBox", new Vector3(0.5f, 0, 0.05f), false);
			goal.tick = Blank.child(row, "tick", new Vector3(0.5f, 0, 0.04f), true);
			goal.tick.SetActive(false);
			goal.goalName = Blank.child(row, "goalName", new Vector3(1.2f, 0.2f, 0), false).AddComponent<CCText>();
			goal.goalDescrtiption = Blank.child(row, "goalDescrtiption", new Vector3(1.2f, -0.2f, 0), false).AddComponent<CCText>();
			goal.goalName.gameObject.AddComponent<CCTextProperties>();
			goal.goalDescrtiption.gameObject.AddComponent<CCTextProperties>();
			return goal;
		}
	}
}
