/*
 * Stand-in for the Lobi ranking service (not the service): accounts and rankings kept in memory.
 * Each ranking keeps every player's best score; a player's rank is 1 + the number of players with
 * a higher score, and a player with no score in it is unranked (-1). Every call does its work at
 * once and answers through its callback with an APIStatusCode half a second (30 frames) later, as
 * a network answer would, delivered on the main thread by a kept receiver object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Beltelio.Lobi.SDK
{
	public static class LobiService
	{
		internal class Player
		{
			public string name;
			public readonly Dictionary<string, long> best = new Dictionary<string, long>();
		}

		internal static readonly List<Player> players = new List<Player>();
		static Player me;

		/// <summary>Makes a new account under that name, and this device's account from now on.</summary>
		public static void SignUp(string name, Action<APIStatusCode> callback)
		{
			me = new Player { name = name };
			players.Add(me);
			Answer(() => callback(APIStatusCode.Success));
		}

		public static void Rename(string name, Action<APIStatusCode> callback)
		{
			var status = Status;
			if (me != null) me.name = name;
			Answer(() => callback(status));
		}

		/// <summary>Keeps the better of the score sent and the player's best in that ranking.</summary>
		public static void SendScore(string rankingId, long score, Action<APIStatusCode> callback)
		{
			var status = Status;
			if (me != null) me.best[rankingId] = me.best.TryGetValue(rankingId, out var old) ? Math.Max(old, score) : score;
			Answer(() => callback(status));
		}

		public static void GetRank(string rankingId, Action<APIStatusCode, int> callback)
		{
			var status = Status;
			int rank = me != null ? RankOf(me, rankingId) : -1;
			Answer(() => callback(status, rank));
		}

		/// <summary>The answer to a call made now: an error before any sign-up.</summary>
		static APIStatusCode Status => me != null ? APIStatusCode.Success : APIStatusCode.ResponseError;

		internal static int RankOf(Player p, string rankingId) => p.best.TryGetValue(rankingId, out var score)
			? 1 + players.Count(o => o.best.TryGetValue(rankingId, out var s) && s > score) : -1;

		/// <summary>Forgets every account, score and answer not yet delivered.</summary>
		public static void Reset()
		{
			players.Clear();
			me = null;
			Receiver.pending.Clear();
		}

		static void Answer(Action answer)
		{
			if (!Receiver.instance)
			{
				var go = new GameObject("LobiReceiver");
				Receiver.instance = go.AddComponent<Receiver>();
				UnityEngine.Object.DontDestroyOnLoad(go);
			}
			Receiver.pending.Add(new KeyValuePair<int, Action>(Time.frameCount + 30, answer));
		}

		class Receiver : MonoBehaviour
		{
			internal static Receiver instance;
			internal static readonly List<KeyValuePair<int, Action>> pending = new List<KeyValuePair<int, Action>>();

			void Update()
			{
				foreach (var answer in pending.Where(p => p.Key <= Time.frameCount).ToArray())
				{
					pending.Remove(answer);
					answer.Value();
				}
			}
		}
	}
}

namespace com.beltelio.lobi.sdk.ranking.unity
{
	using Beltelio.Lobi.SDK;

	/// <summary>The service's Java side, which the bridge reaches through AndroidJavaClass: prints each ranking.</summary>
	public static class LobiRankingBridge
	{
		public static void presentRanking()
		{
			foreach (var id in LobiService.players.SelectMany(p => p.best.Keys).Distinct().OrderBy(k => k))
			{
				Console.WriteLine("ranking " + id + ":");
				foreach (var p in LobiService.players.Where(p => p.best.ContainsKey(id)).OrderBy(p => LobiService.RankOf(p, id)))
					Console.WriteLine("  " + LobiService.RankOf(p, id) + " " + p.name + " " + p.best[id]);
			}
		}
	}
}
