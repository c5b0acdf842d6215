/*
 * Builds a UserInfo from server JSON by casting its id and token fields; headIcon always starts
 * empty.
 */
using UnityEngine;
using LitJson;

public class UserInfo {
	public int id;
	public string token;
	public string headIcon;

	public static UserInfo InitWithData (JsonData data){
		UserInfo tmpData = new UserInfo ();
		tmpData.id = (int)data ["id"];
		tmpData.token = (string)data ["token"];
		tmpData.headIcon = string.Empty;
		return tmpData;
	}
}
