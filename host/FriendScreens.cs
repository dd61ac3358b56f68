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
			// the friends' scores: title, close and leaderboard on top, the invite/connect button, then the rows in a scroller
			FriendsPopup friends = popup<FriendsPopup>("friendsPopupPrefab");
			friends.friendsText.transform.localPosition = new Vector3(0, 4.4f, 0);
			friends.closeButton.transform.localPosition = new Vector3(2.4f, 4.4f, 0);
			friends.leaderboardButton.transform.localPosition = new Vector3(-2.4f, 4.4f, 0);
			friends.loadingText.transform.localPosition = new Vector3(0, 1f, 0);
			friends.scroller.transform.localPosition = new Vector3(0, 3f, 0);
			friends.scroller.visibleHeight = 6f;
			InviteButton invite = Blank.child(friends.gameObject, "inviteGroup", new Vector3(0, -4.3f, 0), false).AddComponent<InviteButton>();
			Blank.fill(invite);
			invite.connectButton.transform.localPosition = invite.inviteButton.transform.localPosition = Vector3.zero;
			invite.inviteText.transform.parent = invite.inviteButton.transform;
			invite.inviteText.transform.localPosition = new Vector3(0, -0.5f, -0.01f);
			friends.friendHighscorePrefab = friendRow();

			// log in to Google Play Games for melons, with the bug idling beside the reward
			LoginPopup login = popup<LoginPopup>("loginPopupPrefab");
			GameObject bug = Blank.child(login.content, "bug", new Vector3(-1.5f, 0, 0), false);
			login.charScript = bug.AddComponent<Character>();
			login.charScript.model = Blank.child(bug, "model", Vector3.zero, false);
			login.charScript.bugAnimation = animations(login.charScript.model, Character.ANIM_IDLE);
			login.charScript.eyes = Blank.child(login.charScript.model, "eyes", Vector3.zero, false);
			foreach (string part in new[] { "shield", "engine", "deadEyes" })
				typeof(Character).GetField(part).SetValue(login.charScript, Blank.child(bug, part, Vector3.zero, false));
			login.charScript.shield.SetActive(false);
			login.charScript.engine.SetActive(false);
			login.charScript.deadEyes.SetActive(false);

			// the cave unlock over the end screen: its second button shows only for the level messages
			EndGameLoginPopup share = popup<EndGameLoginPopup>("sharePopupPrefab");
			share.uselessButton.SetActive(false);

			popup<RatePopup>("ratePopupPrefab");
			popup<BonusPopup>("bonusPrefab");
		}

		// one row of the friends' leaderboard: place, avatar, name and score in text meshes, a background on every other row
		static GameObject friendRow()
		{
			GameObject row = new GameObject("FriendHighscore");
			row.layer = hud;
			FriendHighscore script = row.AddComponent<FriendHighscore>();
			script.background = Blank.child(row, "background", new Vector3(4.2f, 0, 0.05f), false);
			string[] texts = { "positionText", "nameText", "scoreText" };
			float[] xs = { 2.4f, 3.8f, 5.8f };
			for (int i = 0; i < texts.Length; i++)
			{
				GameObject text = Blank.child(row, texts[i], new Vector3(xs[i], 0, 0), false);
				text.AddComponent<MeshRenderer>();
				typeof(FriendHighscore).GetField(texts[i]).SetValue(script, text.AddComponent<TextMesh>());
			}
			script.avatarObj = Blank.child(row, "avatarObj", new Vector3(3f, 0, 0), false);
			script.avatarObj.AddComponent<MeshRenderer>();
			Blank.fill(script);
			Blank.paint(new[] { row });
			return row;
		}
	}
}
