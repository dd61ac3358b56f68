/*
 * Wraps the Prime31 Facebook plugin for an Android Unity game. The first object to start becomes
 * the shared instance and subscribes to session events. If a cached token is still valid on the
 * server, it loads the player's profile, clears pending app requests and refreshes scores. Scores
 * load as a chain of callbacks: the player's own score comes first and is raised to the local best
 * if lower, then friends are listed and each friend's score is requested separately while
 * usersList is kept sorted highest first. Listeners learn the outcome through the static
 * facebookFriendsLoaded and facebookFriendsFailedToLoad actions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Prime31;


public class FacebookOperations : MonoBehaviour 
{
	
	#region Fields

	// Custom event listeners
	public static Action<FRIEND_SERVICE> facebookFriendsLoaded;
	/// <summary>
	/// Raised when the player's score request, the friends request or a single friend's score
	/// request returns an error.
	/// </summary>
	public static Action facebookFriendsFailedToLoad;
	
	/// <summary>
	/// Set by the first object to run Start; later copies leave it untouched and never register
	/// handlers or initialize the plugin.
	/// </summary>
	public static FacebookOperations instance;
	[HideInInspector] public bool isUserLoggedIn;
	/// <summary>
	/// Set once a publish-permission check has started, so updateUsersData asks the server for
	/// permissions at most once per instance.
	/// </summary>
	[HideInInspector] public bool didAskForPublishActions;
	
	//message string required for sharign
	private const string linkToImage = "http://www.gamestudio.example/media/uploads/turbo_bugs_picture_smallFiNaLNEW%20QR.png";
	private const string redirectLink = "https://play.google.com/store/apps/details?id=com.example.turbobugs2";
	private const string inviteMsg = "Join the crazy Survival Race and save a bug’s life in Turbo Bugs 2. Outrun the mad kid’s deadly magnifying glass, while collecting all fruits from all around the course!";
	/// <summary>
	/// Name of the method that onLikesFetched calls through SendMessage on likeCallbackTarget; a
	/// new checkLikes call before the reply overwrites both.
	/// </summary>
	private string likeCallback;
	private GameObject likeCallbackTarget;
	/// <summary>
	/// Entry for the logged-in player; onGetPlayerScores replaces it, and it is appended once to
	/// every rebuilt friends list.
	/// </summary>
	public FacebookUser playerInfo = new FacebookUser();
	/// <summary>
	/// Friend and player entries kept in descending score order; a friends reply swaps in a new
	/// list, while friend scores arriving later update entries in place.
	/// </summary>
	public List<FacebookUser> usersList = new List<FacebookUser>();
	
	/// <summary>
	/// Popup created by showReward, kept so removeOkMessage can dismiss it later.
	/// </summary>
	private GameObject okMessage;
	
	[HideInInspector]
	public bool shouldShowPopup = true;
	
	/// <summary>
	/// Requested at login; the publish permission is asked for separately through reauthorization
	/// once the player has a score.
	/// </summary>
	private string[] readPermissions = new string[] { "user_friends", "user_likes", "email", "user_games_activity" };
	private string[] publishPermissions = new string[] { "publish_actions" };

	#endregion


	#region Private

	void Start()
	{
		// A second copy of this component returns here, so the plugin's event handlers are
		// registered only by the first.
		if( instance )
			return;

		instance = this;
		Facebook.instance.debugRequests = true;
		
		// force Facebook initialization on application start
		instance.initialize();
	}

	#endregion
	
	
	#region Public
	public void initialize()
	{
		// OnDestroy removes these same five handlers, so the two lists must stay in step or a
		// destroyed object keeps receiving events.
		FacebookManager.sessionOpenedEvent += onSessionOpenedEvent;
		FacebookManager.preLoginSucceededEvent += onPreloginSuccessEvent;
		FacebookManager.loginFailedEvent += onLoginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent += onDialogSuccess;
		FacebookManager.dialogFailedEvent += onDialogFailed;

		FacebookAndroid.init();
		
		FacebookAndroid.setSessionLoginBehavior(FacebookSessionLoginBehavior.SSO_WITH_FALLBACK);

		// Only a cached token triggers the server check; without one the player stays logged out
		// until a login completes.
		if( !string.IsNullOrEmpty( Facebook.instance.accessToken ) )
		{
			Facebook.instance.checkSessionValidityOnServer( onCheckSessionValidity );
		}
	}
	
	public void realLogin( bool shouldShowReward )
	{
		// Stored for onSessionOpenedEvent, which runs later when the login actually completes.
		shouldShowPopup = shouldShowReward;
		FacebookAndroid.loginWithReadPermissions( readPermissions );
	}
	
	public void logout()
	{
		FacebookAndroid.logout();
		// The flag is cleared at once rather than waiting for a plugin event.
		isUserLoggedIn = false;
	}
	
	public void updateUsersData( bool shouldCheckPermissions )
	{
		// The permission check runs only when requested, only once, and only after a positive
		// local best score; the data fetch below runs in every case.
		if( shouldCheckPermissions && !didAskForPublishActions )
		{
			if( Configuration.highestScore() > 0 )
			{
				didAskForPublishActions = true;
				
				// Fetch current permissions
				Facebook.instance.getSessionPermissionsOnServer( onPermissionsRetrieved );
			}
		}
		
		//fetch data
		fetchPlayersData();
	}
	
	public void postScores()
	{
		// Posts the local best rather than playerInfo.score; the callback only logs whether the
		// post succeeded.
		Facebook.instance.postScore( Configuration.highestScore(),
		                            ( bool result ) =>
		{
			Debug.Log( "Facebook: scores posted: " + result );
		} );
	}
	
	public void shareHighscoreImage()
	{
		string story = "Turbo Bugs 2 - Survival Run, Bro!";
		string linkName = "Turbo Bugs 2 Link";
		string caption = "Turbo Bugs 2 Caption";
		
		//link to actual app
		Facebook.instance.postMessageWithLinkAndLinkToImage( story, redirectLink, linkName, linkToImage, caption, onImageShareCompleted );
	}
	
	public void openInviteDialog()
	{
		Dictionary<string, string> parameters = new Dictionary<string, string>()
		{
			{ "title", Configuration.APP_NAME },
			{ "message", inviteMsg },
            { "filters", "app_non_users"}
		};
		// The "app_non_users" filter limits the invite picker to friends who do not use the app
		// yet.
		FacebookAndroid.showDialog( "apprequests", parameters );
	}
	
	public void checkLikes( string callback, GameObject callbackTarget )
	{
		likeCallback = callback;
		likeCallbackTarget = callbackTarget;
		// The reply goes to onLikesFetched, which forwards the decoded likes to the stored target.
		Facebook.instance.graphRequest( "/me/likes", onLikesFetched );
	}
	//fetch logged in player scores
	void getPlayerScores()
	{
		Facebook.instance.graphRequest( "/me/scores", HTTPVerb.GET, onGetPlayerScores );
	}
	//Fetch user scores and 
	void fetchPlayersData()
	{
		// Emptied before the request, so until the callback chain finishes readers see no stale
		// entries.
		usersList.Clear();
		
		getPlayerScores();
	}
	
	//get logged in user friends that uses the app
	void getFriendsInfo()
	{
		string friendIdsQuery = "SELECT uid, name FROM user WHERE is_app_user AND uid IN (SELECT uid2 FROM friend WHERE uid1 = me()) AND uid IN (SELECT user_id FROM score WHERE user_id IN (SELECT uid2 FROM friend WHERE uid1 = me())) ORDER BY uid DESC";
		string friendScoresQuery = "SELECT app_id, user_id, value FROM score WHERE user_id IN (SELECT uid2 FROM friend WHERE uid1 = me()) ORDER BY user_id DESC";
		Dictionary<string, string> fqlMap = new Dictionary<string, string>()
		{
			{ "friend_ids",  friendIdsQuery },
			{ "friend_score", friendScoresQuery }
		};
		
		string encodedFql = Json.encode( fqlMap );
		encodedFql = Uri.EscapeUriString(encodedFql);
		encodedFql = encodedFql.Replace(" ", "+");
		
		// The reply goes to onGetFriends, which builds the list and requests each friend's score.
		Facebook.instance.getFriends( onGetFriends );
	}
	
	void onGetFriends(string error, FacebookFriendsResult friendsResult)
	{
		if (string.IsNullOrEmpty(error))
		{
			List<FacebookUser> _tempUsersList = new List<FacebookUser>();
			
			// Each friend enters with score 0, and its real score arrives later through
			// onGetScores, with one request per friend.
			for(int i=0; i<friendsResult.data.Count; i++)
			{
				print("Name: " + friendsResult.data[i].name);
				print("ID: " + friendsResult.data[i].id);
				string userListName = friendsResult.data[i].name;
				string userListId = friendsResult.data[i].id;
				Facebook.instance.getScores(userListId, onGetScores);
				_tempUsersList.Add(new FacebookUser(userListId, userListName, 0));
			}
			// The player is added once, after the friends; Sort uses FacebookUser.CompareTo, so
			// the highest score ends up first.
			_tempUsersList.Add(playerInfo);
			_tempUsersList.Sort();
			usersList = _tempUsersList;
			if(facebookFriendsLoaded != null)
				facebookFriendsLoaded(FRIEND_SERVICE.FACEBOOK);
		}
		else
		{
			Debug.Log("Facebook: Failed to load friends: " + error);
			if(facebookFriendsFailedToLoad != null)
			{
				facebookFriendsFailedToLoad();
			}
		}
	}
	
	void onGetScores(string error, object result)
	{
		if (string.IsNullOrEmpty(error))
		{
			print("Score result: " + result);
			// Each returned entry overwrites the score of every usersList entry with the same user
			// id, and the list is then re-sorted. For example, a friend added at 0 and reported at
			// 250 moves above one at 100.
			FacebookUserScores userScores = SimpleJson.decodeObject<FacebookUserScores>(result);
			foreach (FacebookUser scored in userScores.data)
				foreach (FacebookUser user in usersList)
					if (user.user.id == scored.user.id)
						user.score = scored.score;
			usersList.Sort();
		}
		else
		{
			Debug.Log("Facebook: Failed to load friends: " + error);
			if(facebookFriendsFailedToLoad != null)
			{
				facebookFriendsFailedToLoad();
			}
		}
	}
	
	void showReward()
	{
		// Needs the popup flag and both managers to exist; otherwise the reward is granted
		// silently.
		if(shouldShowPopup && PopupManager.instance != null && Localizer.instance != null)
			okMessage = PopupManager.instance.showOkPopup(  Localizer.getString("scratchCard_winMelons", new string[]{ Utils.intToString(Configuration.LOGIN_REWARD) }), string.Empty, null);
	}
	#endregion
	
	#region Coroutines

	IEnumerator sendUserDataToServer( string userData, string userEmail )
	{
		// Platforms other than iPhone and Android are reported as "unknown".
		string platform = "unknown";
		switch( Application.platform )
		{
			case RuntimePlatform.IPhonePlayer:
				platform = "iOS";
				break;
			case RuntimePlatform.Android:
				platform = "google";
				break;
			default:
				break;
		}

		string udid = string.Empty;
		udid = OpenUdidAndroid.getOpenUDID();

		var ht = new Hashtable()
		{
			{ "deviceType", SystemInfo.deviceModel },
			{ "application", Configuration.BUNDLE_INDENTIFIER },
			{ "osVersion", SystemInfo.operatingSystem },
			{ "platform", platform },
			{ "macAddress", string.Empty },
			{ "deviceId", udid }
		};

		// Without profile data the coroutine ends here, before any request is made.
		if( !string.IsNullOrEmpty( userData ) )
			ht.Add( "facebookData", userData );
		else
			yield break;			// no reason to post user without fb data

		if( !string.IsNullOrEmpty( userEmail ) )
		{
			ht.Add( "mail", userEmail );
			ht.Add( "mailTags", new int[] { 2 } );
		}
		
		
		var form = new WWWForm();
		var headers = form.headers;
		// The authorization header goes into the form's header table, which is then sent with the
		// raw JSON body rather than the form itself.
		headers["Authorization"] = Configuration.SERVICES_AUTORIZATION;
		
		var w = new WWW( Configuration.DATA_SERVICE_URL, Encoding.UTF8.GetBytes( Json.jsonEncode( ht ) ), headers );
		yield return w;
		
		// Only a request without an error marks the data as collected, so after a failed post a
		// later onMeLoaded sends it again.
		if (!string.IsNullOrEmpty (w.error))
		{
		}
		else
		{
			Configuration.fbDataCollected( true );
		}
	}
	#endregion
	
	#region FacebookManager event listeners
	
	void onPreloginSuccessEvent()
	{
		Debug.Log("Facebook prelogin succeeded!");
	}
	
	//handle friends
	void onFriendsInfoRetrieved( string error, object jSonData )
	{
		Debug.Log("Facebook: Friend scores retrieved!");
		if (string.IsNullOrEmpty(error))
		{
			print(jSonData);
			FqlFriendsQueries fqlFriendQuery = SimpleJson.decodeObject<FqlFriendsQueries>(jSonData);
			
			print("Friend list count: " + fqlFriendQuery.data.Count);
			
			List<FacebookUser> _tempUsersList = new List<FacebookUser>();
			try 
			{
				foreach (FqlFriendsInfo friend in fqlFriendQuery.data)
				{
					string usrListId = friend.user.id;
					string usrListName = friend.user.name;
					int   usrListScore= friend.score;
					print("SCORES: " + usrListId + " " + usrListName + " " + usrListScore);
					// The player's own row is skipped here because playerInfo is appended once
					// after the loop.
					if (usrListId != playerInfo.user.id)
					{
						_tempUsersList.Add(new FacebookUser(usrListId, usrListName, usrListScore));
					}
				}
			}
			catch (ArgumentException){ print("out of range"); }
			// If decoding a row throws ArgumentException, the rows gathered so far are kept and
			// the list is still built.
			_tempUsersList.Add(playerInfo);
			_tempUsersList.Sort();
			
			usersList = _tempUsersList;
			
			if(facebookFriendsLoaded != null)
				facebookFriendsLoaded(FRIEND_SERVICE.FACEBOOK);

		}
		else
		{
			Debug.Log("Facebook: Failed to load friends: " + error);
			if(facebookFriendsFailedToLoad != null)
			{
				facebookFriendsFailedToLoad();
			}
		}
	}
	
	class FacebookUserScores : FacebookBaseDTO
	{	
		public FacebookUserScores() { }
		
		public List<FacebookUser> data { get; set; }
	}
	
	void onGetPlayerScores( string error, object jSonData )
	{
		Debug.Log("Facebook: User data!");
		if (string.IsNullOrEmpty(error))
		{
			print(jSonData.ToString());
			FacebookUserScores userScores = SimpleJson.decodeObject<FacebookUserScores>(jSonData);
			
			try 
			{
				// An empty data list throws here, and a placeholder entry with id "1", name "Me"
				// and score 0 is used instead.
				playerInfo = userScores.data[0];
			}
			catch (System.ArgumentOutOfRangeException) 
			{ 
				playerInfo = new FacebookUser("1", "Me", 0);
			}
			
			//Check if user has local high score. if there is higher local total score post it to facebook
			if(playerInfo.score < Configuration.highestScore())
			{
				// For example, a server score of 40 with a local best of 90 sets playerInfo to 90
				// and posts it, while a server score of 120 is left unchanged.
				playerInfo.score = Configuration.highestScore();
				postScores();
			}
			
			//fetch friends
			getFriendsInfo();
		}
		else
		{
			Debug.Log("Facebook: Failed to load user: " + error);
			if(facebookFriendsFailedToLoad != null)
			{
				facebookFriendsFailedToLoad();
			}
		}
	}
	
	void onSessionOpenedEvent()
	{
		Debug.Log("Facebook login succeeded!");
		isUserLoggedIn = true;

		// The bonus is recorded under the "facebook" key, so the melons are granted only once
		// across logins; the balance is written before the flag.
		if( !Configuration.gaveLoginBonus( "facebook" ) )
		{
			Configuration.melons( Configuration.melons() + Configuration.LOGIN_REWARD );
			Configuration.gaveLoginBonus( "facebook", true );
			showReward();
		}
	}
	
	void onLoginFailedEvent( object result )
	{
		Debug.LogWarning("Facebook: login failed!");
		
		isUserLoggedIn = false;
		
		if( result != null )
		{
			Debug.LogWarning("Facebook: LOGIN FAILED WITH RESULT: " + result.ToString());
		}
	} 
	#endregion

	#region Facebook graph API callbacks
	
	void onGetMe( string error, object meResult )
	{
		//get stuff out of user info
		
		if (!string.IsNullOrEmpty(error))
		{
			print("OnMeLoaded error: " + error);
			return;
		}
		print(meResult);
	}
	
	void onMeLoaded( string error, FacebookMeResult meResult )
	{
		print("OnMeLoaded error: " + error);
		if( !string.IsNullOrEmpty( error ) )
			return;
		// Profile data is sent only while the stored flag is false, and never from the editor.
		if( Configuration.fbDataCollected() == false )
		{
			if (Application.isEditor==false)
				StartCoroutine( sendUserDataToServer( meResult.ToString(), meResult.email ) );
		}
	}
	
	void onScoresPosted( bool result )
	{
		Debug.Log("Facebook: scores posted: " + result);
	}
	
	void onImageShareCompleted( string error, object jSonData )
	{
	}

	#endregion
	
	#region FB methods
	
	void onCheckSessionValidity( bool isValid )
	{
		Debug.Log("Facebook: Session valid " + isValid);
		isUserLoggedIn = isValid;

		// A valid session loads the profile, clears pending app requests and refreshes scores
		// without a permission check.
		if( isValid )
		{
			Facebook.instance.getMe( onMeLoaded );
				
			Facebook.instance.graphRequest( "/me/apprequests", onAppRequestsRetrieved );
			updateUsersData( false );
		}
	}

	void onPermissionsRetrieved( string error, List<string> permissions )
	{
		if( !string.IsNullOrEmpty( error ) )
		{
			Debug.Log("Facebook: Error occured while fetching permissions: " + error);
			return;
		}
		
		// Each missing publish permission triggers its own reauthorization request, with friends
		// as the audience.
		for( int i = 0; i < publishPermissions.Length; ++i )
		{
			if( !permissions.Contains( publishPermissions[i] ) ) 
			{
				print("reauthorizeWithPublishPermissions");
				FacebookAndroid.reauthorizeWithPublishPermissions( new string[] { publishPermissions[i] },
				                                                  FacebookSessionDefaultAudience.FRIENDS );
			}
		}
	}
	
	void onAppRequestsRetrieved( string error, object jSonData )
	{
		if (!string.IsNullOrEmpty(error))
			return;
		
		FacebookRequestResult apprequests = SimpleJson.decodeObject<FacebookRequestResult>(jSonData);
		foreach( FacebookRequest fbr in apprequests.data )
		{
			// Each pending request is deleted by its id with a DELETE call; the replies are
			// otherwise ignored.
			Facebook.instance.graphRequest( "/" + fbr.id, HTTPVerb.DELETE, onDeleteRequest );
		}
		
		
	}
	
	void onDeleteRequest( string error, object jSonData )
	{
		if(!string.IsNullOrEmpty(error))
			return;
		
	}
	
	void onDialogSuccess( string url )
	{
	}
	
	void onDialogFailed( P31Error error )
	{
	}
	
	void onLikesFetched( string error, object jSonData )
	{
		if( !string.IsNullOrEmpty( error ) )
		{
			// On error the target still gets a message, with an empty list, so the caller is
			// answered either way.
			if( likeCallbackTarget != null )
				likeCallbackTarget.SendMessage( likeCallback, new List<FacebookLike>() );

			return;
		}

		FacebookUserLikes likesResult = SimpleJson.decodeObject<FacebookUserLikes>(jSonData);
		if( likeCallbackTarget != null )
			likeCallbackTarget.SendMessage( likeCallback, likesResult.data );
	}
	
	#endregion

	/// <summary>
	/// Removes ok message popup
	/// </summary>
	public void removeOkMessage()
	{
		if( okMessage != null )
		{
			PopupManager.instance.removePopup( okMessage );
			okMessage = null;
		}
	}
	
	void OnDestroy()
	{
		// Remove all the event listeners that we added
		FacebookManager.sessionOpenedEvent -= onSessionOpenedEvent;
		FacebookManager.preLoginSucceededEvent -= onPreloginSuccessEvent;
		FacebookManager.loginFailedEvent -= onLoginFailedEvent;
		FacebookManager.dialogCompletedWithUrlEvent -= onDialogSuccess;
		FacebookManager.dialogFailedEvent -= onDialogFailed;
	}
	
	#region Data classes
	public class User : FacebookBaseDTO
	{
		public User() { }
		
		public User( string id, string name )
		{
			this.id = id;
			this.name = name;
		}
		
		public string id { get; set; }
		public string name { get; set; }
	}
	
	/// <summary>
	/// Sorted by score, highest first: CompareTo negates the score comparison, so 300 sorts before
	/// 120, and equal scores compare as 0.
	/// </summary>
	public class FacebookUser : FacebookBaseDTO, IComparable<FacebookUser>
	{
		public User user;
        public int score;
		
		public FacebookUser() {}
		
		public FacebookUser( string id, string name, int score )
		{
			this.user = new User( id, name );
            this.score = score;
		}
		
		public int CompareTo( FacebookUser otherUser )
		{
			return -score.CompareTo( otherUser.score );
		}
	}
	
	public class FacebookApp : FacebookBaseDTO
	{
		public FacebookApp() { }
		public string name { get; set; }
		public string @namespace { get; set; }
		public string id { get; set; }
	}

	public class FacebookRequestResult : FacebookBaseDTO
	{
		public FacebookResultsPaging paging;
		public List<FacebookRequest> data = new List<FacebookRequest>();
	}
	
	public class FacebookRequest : FacebookBaseDTO
	{
		public FacebookApp application = new FacebookApp();
		public User to = new User();
		public User from = new User();
		
		public string id;
		public string message;
		public string created_time;
		
		public string getRequestId()
		{
			// Keeps the part before the first underscore, so "123_456" gives "123"; an id without
			// an underscore is returned whole.
			return id.Split('_')[0];
		}
	}
	
	public class FacebookUserLikes : FacebookBaseDTO
	{
		public FacebookResultsPaging paging;
		public List<FacebookLike> data = new List<FacebookLike>();
	}
	
	public class FacebookLike : FacebookBaseDTO
	{
		public string category;
		public string name;
		public string created_time;
		public string id;
	}
	
	public class FqlResultSet : FacebookBaseDTO
	{
		public FqlResultSet() {}
		
		public string uid { get; set; }
		public string name { get; set; }
		public string app_id { get; set; }
		public string user_id { get; set; }
		public int value { get; set; }
		
	}
	
	public class FqlFriendsInfo : FacebookBaseDTO
	{
		public FacebookApp application = new FacebookApp();
		public User user = new User();
		public FqlFriendsInfo(){}
		
		public int score { get; set; }

	}

	public class FqlFriendsQueries
	{
		public List<FqlFriendsInfo> data = new List<FqlFriendsInfo>();
	}

	#endregion
}
