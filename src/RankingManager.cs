/*
 * Keeps a single RankingManager across scene loads and wraps the Lobi calls. It signs up once per
 * instance, renames the player, and sends scores. Only after a send succeeds does it ask for the
 * player's own rank and store that rank in MyRankList.
 */
using System.Collections.Generic;
using UnityEngine;
using Beltelio.Lobi.SDK;

/// <summary>
/// ランキング: Lobiのランキングへのサインアップ、スコア送信、自分の順位の取得
/// タイトルシーンに置き、シーンをまたいで残す
/// </summary>
public class RankingManager : SingletonMonoBehaviour<RankingManager>
{
	public enum RankingType
	{
		Score1,		//距離
		Score2,		//合計距離
	}

	// 自分の順位。-1は未ランク
	public Dictionary<RankingType, int> MyRankList = new Dictionary<RankingType, int>
	{
		{ RankingType.Score1, -1 },
		{ RankingType.Score2, -1 },
	};

	private bool isSignedUp;

	void Awake()
	{
		// 2度目のタイトルで作られたものは捨てる
		if (Instance != this)
		{
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
	}

	public void SignUp(string name)
	{
		if (isSignedUp)
		{
			return;
		}
		// The flag is set before the answer arrives and whatever that answer says, so this
		// instance does not try a failed sign-up again.
		isSignedUp = true;
		LobiService.SignUp(name, status => Debug.Log("SignUp: " + status));
	}

	public void ChangeName(string name)
	{
		LobiService.Rename(name, status => Debug.Log("ChangeName: " + status));
	}

	/// <summary>
	/// スコアを送信し、その後自分の順位を取得する
	/// </summary>
	public void SendRanking(RankingType type, long score)
	{
		LobiService.SendScore(type.ToString(), score, status => {
			if (status != APIStatusCode.Success)
			{
				Debug.Log("SendRanking: " + status);
				return;
			}
			LobiService.GetRank(type.ToString(), (rankStatus, rank) => {
				if (rankStatus != APIStatusCode.Success)
				{
					Debug.Log("GetRank: " + rankStatus);
					return;
				}
				MyRankList[type] = rank;
				if (type == RankingType.Score1)
				{
					// Only the distance ranking's rank is also saved to PlayerPrefs, under
					// Score1Txt.
					PlayerPrefs.SetInt("Score1Txt", rank);
					PlayerPrefs.Save();
				}
			});
		});
	}

	public void ShowRanking()
	{
		LobiRankingBridge.PresentRanking();
	}
}
