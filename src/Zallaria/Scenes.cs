/*
 * Maps ScenesList enum values to scene name strings. getScene returns null for any value without a
 * case, so callers loading the result must handle that.
 */
using UnityEngine;


public class Scenes : MonoBehaviour
{
	public static string THE_FIRST = "TheFirst";
	
	public static string GAME = "GameScene";
	
	public static string CHOOSE_HERO = "ChooseHeroScene";
	
	public static string getScene (ScenesList type)
	{	
		string scene = null;
		
		switch (type)
		{
		
		case ScenesList.THE_FIRST:
		
			scene = THE_FIRST;
			
			break;
		
		case ScenesList.GAME:
		
			scene = GAME;
			
			break;
			
		case ScenesList.CHOOSE_HERO:
		
			scene = CHOOSE_HERO;
			
			break;
		
		}
		
		return scene;
	}
}
