/*
 * Static wrappers over Unity PlayerPrefs for a few settings. Game type and daily play time use
 * keys prefixed with the current student's keyHead, so each student keeps separate values. The
 * auto-login phone and the pop-up flag use fixed keys that all students share. Every getter checks
 * HasKey first and returns a default when the key is absent.
 */
using UnityEngine;

public class PrefsPort : MonoBehaviour
{
	public static int GetGameType()
	{
		if (PlayerPrefs.HasKey(StudentInfo.Get().keyHead + "GameType"))
		{
			return PlayerPrefs.GetInt(StudentInfo.Get().keyHead + "GameType");
		}

		return 1;
	}

	public static void SetGameType(int game_type)
	{
		Debug.Log("设置游戏模式：game_type=" + game_type);
		PlayerPrefs.SetInt(StudentInfo.Get().keyHead + "GameType", game_type);
	}



	public static string GetAutoLoginPhone()
	{
		Debug.Log("AutoLoginPhone");
		if (PlayerPrefs.HasKey("AutoLoginPhone"))
		{
			return PlayerPrefs.GetString("AutoLoginPhone");
		}

		return string.Empty;
	}

	public static void SetAutoLoginPhone(string phone_number)
	{
		Debug.Log("保存登录痕迹AutoLoginPhone " + phone_number);

		PlayerPrefs.SetString("AutoLoginPhone", phone_number);

	}

	public static PlayGameTime GetPlayGame_EveryDay()
	{
		string key = StudentInfo.Get().keyHead + ":PlayGame_EveryDay";
		if (PlayerPrefs.HasKey(key))
		{
			// Daily play time is stored as the string from PlayGameTime.ToString and rebuilt
			// through its string constructor. A null return means no record exists yet.
			return new PlayGameTime(PlayerPrefs.GetString(key));
		}

		return null;
	}

	public static void SetPlayGame_EveryDay(PlayGameTime time)
	{
		Debug.Log("保存每天已经游戏时间\n" + time);
		string key = StudentInfo.Get().keyHead + ":PlayGame_EveryDay";
		PlayerPrefs.SetString(key, time.ToString());

	}


	/// <summary>
	/// 是否已近弹窗
	/// </summary>
	/// <returns></returns>
	public static bool GetIsPopContract()
	{
		string key = "IsPopContract";
		if (PlayerPrefs.HasKey(key))
		{
			// The flag is stored as an int, so any value other than 1 reads as false.
			return PlayerPrefs.GetInt(key) == 1;
		}

		return false;
	}
	public static void SetIsPopContract(bool isPop)
	{
		string key = "IsPopContract";
		PlayerPrefs.SetInt(key, isPop ? 1 : 0);

	}
}
