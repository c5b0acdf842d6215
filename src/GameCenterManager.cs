/*
 * Signs the local player in to Unity's Social platform and logs whether authentication succeeded.
 * The achievement list is cleared before each sign-in and is cleared and dropped on destroy.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;


public class GameCenterManager : MonoBehaviour {
	
	List<IAchievement> achievements = new List<IAchievement>();
	

	
	//管理器初始化
	public void Init(){
	
		
	}
	
	//授权登录
	public void OnLogonGameCenter(){
		
		//重新登陆，清空成就
		achievements.Clear ();
	   	// The result arrives later through HandleAuthenticated.
	   	Social.localUser.Authenticate(HandleAuthenticated);
	}
	
	//授权回调
	void HandleAuthenticated (bool success)
	{
	  //认证成功
	  if (success) {
	    
	    Debug.Log ("Authenticate success");
		
	  //认证失败
	  }else{
	  	Debug.Log ("Authenticate failed");

	  }
	}

    
	public static void ReportLevelAchievement(int level)
    {
    }

    public static void ReportChallengeScore(int score)
    {
	}

	void OnDestroy(){
		//清空GameCenter成就
		achievements.Clear();
		achievements = null;
	}
	
}
