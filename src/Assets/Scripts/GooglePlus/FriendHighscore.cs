/*
 * A leaderboard row that shows one friend's rank, name, score and avatar. The caller fills the
 * public fields (service, position, score, name, playerId, avatarUrl) and then calls updateData,
 * which branches on currentService. Other-service avatars are requested through PlayGameServices
 * and arrive on the static GPGManager.profileImageLoadedAtPathEvent, which every row hears; each
 * row reacts only to paths containing its own avatarId. Facebook avatars are fetched directly from
 * the graph picture URL. resetData blanks the row for reuse, and OnDestroy drops the event
 * subscription if no image was matched.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using Prime31;

public class FriendHighscore : MonoBehaviour
{
	public Texture2D 	emptyAvatar;
	public Texture    	avatar;
	
	public GameObject 	background;
	public TextMesh		positionText;
	public GameObject	avatarObj;
	public TextMesh		nameText;
	public TextMesh 	scoreText;
	public Shader		textShader;
	
	[HideInInspector]
	public FRIEND_SERVICE    currentService = FRIEND_SERVICE.NONE;
	[HideInInspector]	
	public int     			position;
	[HideInInspector]
	public int     			score;
	[HideInInspector]
	public string    		name;
	[HideInInspector]
	public string    		playerId;
	[HideInInspector]
	public string    		avatarUrl;
	[HideInInspector]
	public bool    			avatarLoaded;
	private string			avatarId;
	
	private Color			nameColor = new Color( 0, 0, 0 );
	
	public void Start()
	{		
		// Removing before adding keeps at most one subscription of this handler on the static
		// event.
		GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;	
		
		// Each label's material gets textShader and takes the colour already set on its TextMesh,
		// so the text keeps its authored tint.
		nameText.renderer.material.shader = textShader;
		nameText.renderer.material.color = nameText.color;
		
		scoreText.renderer.material.shader = textShader;
		scoreText.renderer.material.color = scoreText.color;
		
		positionText.renderer.material.shader = textShader;
		positionText.renderer.material.color = positionText.color;
	}
	
	
	public void updateData()
	{
		switch(currentService)
		{
		case FRIEND_SERVICE.FACEBOOK:
			// Facebook rows fetch avatars directly, so image events from the other service are
			// dropped.
			GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
			updateDataFacebook();
			break;
		case FRIEND_SERVICE.OTHER:
			// Re-subscribe, because the handler unsubscribes itself after matching an earlier
			// avatar.
			GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
			GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
			updateDataOther();
			break;
		default:
			break;
		}
	}
	
	
	private void updateDataOther()
	{
		if(string.IsNullOrEmpty(avatarUrl))
		{
			avatarObj.renderer.material.mainTexture = emptyAvatar;
		}
		else
		{
			// The id is the last two URL segments joined by '-', e.g. "x/y/photo/42.png" gives
			// "photo-42.png". avatarUrl needs at least one '/' for both indexes to exist.
			string[] urlArray = avatarUrl.Split('/');
			avatarId = urlArray[urlArray.Length-2] + "-" + urlArray[urlArray.Length-1];
			PlayGameServices.loadProfileImageForUri(avatarUrl);
		}
		
		// position is zero-based, so position 0 shows rank "1".
		positionText.text = (position + 1).ToString();
		
		// Until the local player's info exists, no row is marked as the player.
		if( AchievementsAndScoresOperations.instance.playerInfo != null &&
            playerId == AchievementsAndScoresOperations.instance.playerInfo.playerId)
		{
			nameText.text = "Me";
			// The red colour stays on this reusable row until resetData restores nameColor.
			nameText.color = new Color(1, 0, 0);
		}
		else
		{
			nameText.text = name;
		}
		
		scoreText.text = Utils.intToString( score );
		
		// Even positions (0, 2, 4…) show the background, giving alternating stripes.
		if( position % 2 == 0 )
		{
			background.SetActive( true );
		}
		else
		{
			background.SetActive( false );
		}
	}
	
	private void updateDataFacebook()
	{
		if( playerId == FacebookOperations.instance.playerInfo.user.id )
		{
			nameText.text = "Me";
			nameText.color = new Color(1, 0, 0);
		}
		else
		{
			nameText.text = name;
		}
		
		scoreText.text = score.ToString();
		
		positionText.text = (position + 1).ToString();
		
		if( position % 2 == 0 )
		{
			background.SetActive( true );
		}
		else
		{
			background.SetActive( false );
		}
		
		// Unlike the other service, the avatar is requested here on every updateData call.
		StartCoroutine( getUserAvatar( playerId ) );
	}
	
	
	/// <summary>
	/// Blanks data and labels so a pooled row can be refilled; service NONE makes updateData do
	/// nothing until a service is set again.
	/// </summary>
	public void resetData()
	{
		position         = 0;
		score            = 0;
		name             = string.Empty;
		avatarUrl        = string.Empty;
		playerId         = string.Empty;
		positionText.text = string.Empty;
		nameText.text = string.Empty;
		scoreText.text = string.Empty;
		nameText.color = nameColor;
		avatarObj.renderer.material.mainTexture = emptyAvatar;
		avatarLoaded = false;
		currentService = FRIEND_SERVICE.NONE;
	}


	private void profileImageLoadedAtPathEvent( string path )
	{
		// Every row receives every loaded path, so the row whose avatarId appears in the path
		// claims it; an empty id ignores all events.
		if( !string.IsNullOrEmpty( avatarId ) && path.Contains( avatarId ) )
		{
			avatarLoaded = true;
			
			GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
			StartCoroutine( loadProfileImage( path ) );
		}
	}


	private IEnumerator loadProfileImage( string path )
	{
		WWW www = new WWW( "file://" + System.IO.Path.Combine( Application.persistentDataPath, path ) );
		yield return www;
		
		if( string.IsNullOrEmpty( www.error ) )
		{
			// The 64×64 size is only initial; LoadImageIntoTexture resizes the texture to the
			// downloaded image.
			avatarObj.renderer.material.mainTexture = new Texture2D( 64, 64 );
			www.LoadImageIntoTexture( avatarObj.renderer.material.mainTexture as Texture2D ); 
		}
		else
		{
			avatarObj.renderer.material.mainTexture = emptyAvatar;
		}
	}
	
	
	private IEnumerator getUserAvatar( string userId )
	{
		WWW www = new WWW( "https://graph.facebook.com/"+userId+"/picture?type=large" );
		yield return www;
		
		if( string.IsNullOrEmpty( www.error ) )
		{
			avatarObj.renderer.material.mainTexture = new Texture2D( 64, 64 );
			www.LoadImageIntoTexture( avatarObj.renderer.material.mainTexture as Texture2D ); 
		}
		else
		{
			Debug.LogWarning( "Failed to retrieve player avatar for id: "+ userId );
			avatarObj.renderer.material.mainTexture = emptyAvatar;
		}
	}


	private void OnDestroy()
	{
		// When avatarLoaded is true the handler has already unsubscribed itself, so removal is
		// only needed otherwise, to keep the static event from calling a destroyed row.
		if( !avatarLoaded )
		{
			GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
		}
	}
}
