using UnityEngine;

namespace Beltelio.Lobi.SDK
{
	/// <summary>
	/// ランキング
	/// このスクリプトをObjectにアタッチする必要はない
	/// </summary>
    public class LobiRankingBridge
    {
		public static void PresentRanking()
		{
			#if UNITY_ANDROID && !UNITY_EDITOR
				AndroidJavaClass jc = new AndroidJavaClass("com.beltelio.lobi.sdk.ranking.unity.LobiRankingBridge");
				jc.CallStatic("presentRanking");
			#endif
		}
	}
}
