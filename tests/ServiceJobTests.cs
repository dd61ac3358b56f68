/*
 * Plays the service-facing jobs through Play while Printed captures everything written to Console,
 * so tests can match the logged calls to outside services. Each test creates Printed before Play,
 * so lines printed at start-up are captured too, and Play is disposed first. Restarts through
 * Play.restart check which rewards and prompts are kept on the saved state and which happen only
 * once.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Jobs 21 to 27: friends, the title's popups, sound, texts, analytics, ads and the app going to the
// background, played through the host as a player would.
public class ServiceJobTests
{
	// what the program prints while a test runs: its log and the game server's
	sealed class Printed : IDisposable
	{
		/// <summary>
		/// This is the writer in place when Printed is made, and Dispose puts it back.
		/// </summary>
		readonly TextWriter console = Console.Out;
		readonly StringWriter text = new StringWriter();
		/// <summary>
		/// TextWriter.Synchronized serialises writes, so lines from concurrent writers are not
		/// interleaved inside the StringWriter.
		/// </summary>
		public Printed() { Console.SetOut(TextWriter.Synchronized(text)); }
		public override string ToString() { return text.ToString(); }
		public void Dispose() { Console.SetOut(console); }
	}

	[Fact]
	public void job21_friendsButtonSignsInToPlayGamesForTheRewardAndListsTheScores()
	{
		using (Printed printed = new Printed())
		using (Play p = new Play(before: () => Configuration.highestScore(1234)))
		{
			Assert.Contains("[PlayGameServices] init", printed.ToString());
			p.Do("tap friendsButton");
			// The login popup offers a reward of 5 melons. The player holds none beforehand, so
			// after signing in the melons equal LOGIN_REWARD.
			Assert.Contains("LoginPopup(Clone)/rewardText: \"5\"", p.look());
			p.Do("tap googleButton");
			string screen = p.look();
			Assert.Contains("OkPopup(Clone)/textField: \"You won 5 melons!\"", screen);
			Assert.Contains("FriendHighscore(Clone)/nameText: \"Me\"", screen);
			Assert.Contains("FriendHighscore(Clone)/scoreText: \"" + Utils.intToString(1234) + "\"", screen);
			Assert.Equal(Configuration.LOGIN_REWARD, Configuration.melons());
			p.Do("tap okButton", "key escape");
			Assert.Contains("titleScreen/friendsButton", p.look());
			p.noExceptions();
		}
	}

	[Fact]
	public void job21_likeButtonLogsInToFacebookForTheRewardTheFriendsListAndTheNextStart()
	{
		using (Printed printed = new Printed())
		using (Play p = new Play().run())
		{
			p.obstacleAhead(0.6f);
			int melons = Configuration.melons();
			// The like button on the death popup pays the login reward at once, records the bonus
			// as given and opens the page link, which shows in the printed log.
			p.Do("wait 1.5", "tap likeButton");
			Assert.Equal(melons + Configuration.LOGIN_REWARD, Configuration.melons());
			Assert.True(Configuration.gaveLoginBonus("facebook"));
			Assert.Contains("[Application.OpenURL] fb://page/", printed.ToString());
			p.Do("wait 6");
			Assert.Contains("ContinuePopup(Clone)/mainContainer/likeButton", p.look());
			// Going to the background and back does not count as a save from the like, so the
			// continue popup times out and the bug stays dead.
			p.Do("pause", "resume");
			Assert.False(Configuration.savedFromLike());
			p.Do("wait 6");
			Assert.DoesNotContain("ContinuePopup", p.look());
			Assert.True(Play.player.GetComponent<Character>().dead);
			p.Do("wait 2", "tap homeButton", "wait 3", "tap closeButton", "tap friendsButton", "tap googleButton", "tap okButton");
			string screen = p.look();
			Assert.DoesNotContain("Loading", screen);
			Assert.Contains("FriendHighscore(Clone)/nameText: \"Me\"", screen);
			// The friends list holds exactly one user.
			Assert.Single(FacebookOperations.instance.usersList);
			p.noExceptions();

			// a new start is still signed in to both
			using (Play again = p.restart())
			{
				// The restarted program is still logged in, so the friends button skips the login
				// popup.
				Assert.True(FacebookOperations.instance.isUserLoggedIn);
				again.Do("tap friendsButton");
				Assert.DoesNotContain("LoginPopup", again.look());
				again.noExceptions();
			}
		}
	}

	[Fact]
	public void job22_titleGivesTheDailyBonusAndOnTheNextStartAsksForARatingUntilRated()
	{
		// The bonus timestamp is set 30 × 60 × 60 = 108000 s before now, more than a day earlier,
		// so the title pays the daily bonus of 1 melon.
		int yesterday = (int)Utils.getTimeStamp(DateTime.Now) - 30 * 60 * 60;
		using (Play p = new Play(before: () => { Configuration.bonusTimestamp(yesterday); Configuration.totalGames(1); }))
		{
			p.Do("wait 0.2");
			string screen = p.look();
			Assert.Contains("BonusPopup(Clone)/messageText: \"Here is your daily bonus: 1 melons!\"", screen);
			Assert.DoesNotContain("RatePopup", screen);
			Assert.Equal(1, Configuration.melons());
			p.Do("tap okButton");
			Assert.Contains("titleScreen/playButton", p.look());
			p.noExceptions();

			// On the second start, the bonus is not paid again and the rating popup appears. Its
			// ok button saves ratePressed as 1.
			using (Play again = p.restart())
			{
				again.Do("wait 0.2");
				screen = again.look();
				Assert.DoesNotContain("BonusPopup", screen);
				Assert.Contains("RatePopup(Clone)/textField: \"Enjoying Turbo Bugs 2? Please rate us!\"", screen);
				again.Do("tap okButton");
				Assert.Equal(1, PlayerPrefs.GetInt("ratePressed", 0));
				Assert.Contains("titleScreen/playButton", again.look());
				again.noExceptions();

					// Once ratePressed is saved, a third start shows no rating popup, and the
					// melons are still the single bonus melon.
					using (Play rated = again.restart())
				{
					Assert.DoesNotContain("RatePopup", rated.look());
					Assert.Equal(1, Configuration.melons());
					rated.noExceptions();
				}
			}
		}
	}

	[Fact]
	public void job22_rewardLinkGivesTheStarterPackOnceTheServerTimeIsKnownAndOnlyOnce()
	{
		// The launch link is read at start. The finally block clears it so that later tests start
		// without it.
		Environment.SetEnvironmentVariable("UNITY_LAUNCH_URL", "rws2://reward");
		try
		{
			using (Play p = new Play())
			{
				Hashtable pack = (Hashtable)ProductIds.PACKS_VALUES["pack1"];
				p.Do("wait 0.2");
				Assert.Contains("OkPopup(Clone)/textField: \"Congratulations! Your weekly reward is: Starter Pack\"", p.look());
				Assert.Equal((int)pack["cherries"], Configuration.cherries());
				Assert.Equal((int)pack["melons"], Configuration.melons());
				Assert.Equal((int)pack["turbos"], Configuration.lightnings());
				// The reward is stamped with the server time, which is what keeps the restart
				// below from paying the pack again.
				Assert.Equal(ServerTime.instance.serverTime, Configuration.juliusBonusTimestamp());
				p.Do("tap okButton");
				p.noExceptions();

				using (Play again = p.restart())
				{
					Assert.DoesNotContain("OkPopup", again.look());
					Assert.Equal((int)pack["melons"], Configuration.melons());
					again.noExceptions();
				}
			}
		}
		finally { Environment.SetEnvironmentVariable("UNITY_LAUNCH_URL", null); }
	}

	[Fact]
	public void job23_musicAndButtonSoundsPlayAndTheAppIsSilentInTheBackground()
	{
		using (Play p = new Play())
		{
			Assert.True(BackgroundMusic.instance.audio.isPlaying);
			p.Do("tap menuButton");
			// The menu tap played the button sound as the audio source's last one-shot.
			Assert.Same(SoundManager.instance.buttonSound, SoundManager.instance.audio.lastOneShot);
			p.Do("pause");
			Assert.Equal(0f, AudioListener.volume);
			p.Do("resume");
			Assert.Equal(1f, AudioListener.volume);
			p.noExceptions();
		}
	}

	[Fact]
	public void job24_textsComeFromTheLanguageFileInTheFontOfTheDevicesLanguage()
	{
		using (Play p = new Play())
		{
			p.Do("tap friendsButton");
			Assert.Contains("FriendsPopup(Clone)/friendsText: \"Friends\"", p.look());
			FriendsPopup friends = Play.the<FriendsPopup>();
			Assert.Same(FontLocalizer.instance.DIMBO, friends.friendsText.Font);
			// The text's renderer carries two materials, in this order: shadow, then outline.
			Assert.Equal(new[] { FontLocalizer.instance.DIMBO_SHADOW_BLACK, FontLocalizer.instance.DIMBO_OUTLINE_BLACK }, friends.friendsText.renderer.materials);
			p.noExceptions();
		}
		// With the device language set to Japanese, the same text is drawn in the MING_LIU font.
		Environment.SetEnvironmentVariable("UNITY_LANGUAGE", "Japanese");
		try
		{
			using (Play p = new Play())
			{
				p.Do("tap friendsButton");
				Assert.Contains("FriendsPopup(Clone)/friendsText: \"Friends\"", p.look());
				Assert.Same(FontLocalizer.instance.MING_LIU, Play.the<FriendsPopup>().friendsText.Font);
				p.noExceptions();
			}
		}
		finally { Environment.SetEnvironmentVariable("UNITY_LANGUAGE", null); }
	}

	[Fact]
	public void job25_firstStartSendsTheDeviceDataOnceAndLogsTheConnection()
	{
		using (Printed printed = new Printed())
		using (Play p = new Play(returningPlayer: false))
		{
			p.Do("wait 0.2");
			string log = printed.ToString();
			Assert.Contains("[Flurry] startSession", log);
			Assert.Contains("[GameServer] POST " + Configuration.DATA_SERVICE_URL + " {", log);
			// The device data posted at the first start carries the device id.
			Assert.Contains("\"deviceId\":\"" + Prime31.OpenUdidAndroid.getOpenUDID() + "\"", log);
			Assert.Contains("[Flurry] logEvent Internet Connectivity {Unique=Yes}", log);
			Assert.True(Configuration.dataCollected());
			Assert.True(InternetConnectivity.connected);
			p.noExceptions();

			using (Play again = p.restart())
			{
				again.Do("wait 0.2");
				log = printed.ToString();
				// The captured log still holds the first start's lines, so cutting it at the last
				// startSession keeps only the second start's.
				log = log.Substring(log.LastIndexOf("[Flurry] startSession"));
				Assert.DoesNotContain("[GameServer] POST " + Configuration.DATA_SERVICE_URL, log);
				// The first start logs the connectivity event with Unique=Yes, and later starts
				// log it with All=Yes.
				Assert.Contains("[Flurry] logEvent Internet Connectivity {All=Yes}", log);
				again.noExceptions();
			}
		}
	}

	[Fact]
	public void job26_serverSetsTheAdMixGoingHomeShowsOneInterstitialAndTheOfferWallOpens()
	{
		using (Printed printed = new Printed())
		using (Play p = new Play().run())
		{
			Assert.True(AdsManager.ADS_ENABLED);
			Assert.Equal(3, AdsManager.NUMBER_OF_CLICKS);
			// The server's ad settings fix the provider order checked here.
			Assert.Equal(new[] { "chartboost", "nativex", "tapjoy", "supersonic" }, AdsManager.AD_PROVIDERS_LIST.Select(a => a.getProviderName()));
			Assert.DoesNotContain("ERROR: ", printed.ToString());
			p.obstacleAhead(0.6f);
			p.Do("wait 7.5", "tap homeButton", "wait 3", "tap closeButton", "wait 0.5", "tap menuButton", "wait 1", "tap buyFruitsButton", "wait 0.5", "tap freeButton", "wait 0.5");
			// Across the whole path (home, title, menu, store and free) exactly one interstitial
			// is shown.
			Assert.Single(Regex.Matches(printed.ToString(), @"\[Heyzap\] interstitial ad shown"));
			p.Do("tap tapjoyButton");
			Assert.Contains("HandleViewOpened of view type OFFERWALL", printed.ToString());
			Assert.Contains("HandleViewClosed of view type OFFERWALL", printed.ToString());
			Assert.Equal(1f, AudioListener.volume);
			p.noExceptions();
		}
	}

	[Fact]
	public void job27_appInTheBackgroundPausesTheRunSilentlyAndComesBackToThePause()
	{
		using (Printed printed = new Printed())
		using (Play p = new Play().run())
		{
			int cherries = Configuration.cherries();
			p.Do("pause");
			Assert.True(LevelController.instance.paused);
			Assert.Equal(0f, AudioListener.volume);
			// The current length marks where output after resume begins, so the check below reads
			// only the new lines.
			int before = printed.ToString().Length;
			p.Do("resume", "wait 2");
			Assert.Equal(1f, AudioListener.volume);
			// After resuming, the run stays paused behind the pause popup, with the sound back on.
			Assert.True(LevelController.instance.paused);
			Assert.Contains("PausePopup(Clone)/resumeButton", p.look());
			Assert.Contains("TapPointsLoaded- 0", printed.ToString().Substring(before));
			// Going to the background and back leaves the saved cherries unchanged.
			Assert.Equal(cherries, Configuration.cherries());
			p.noExceptions();
		}
	}
}
