/*
 * Stand-in for the Lobi ranking service (not the service): accounts and rankings kept in a file that
 * outlives the program and serves every device, lobi-ranking.json in the current folder or the file
 * that the environment variable LOBI_RANKING_FILE names. A device is its persistent data folder,
 * where it keeps its account's id, so a restart on the same folder signs in as the same player.
 * Each ranking keeps every player's best score; a player's rank is 1 + the number of players with
 * a higher score, and a player with no score in it is unranked (-1). Every call does its work at
 * once and answers through its callback with an APIStatusCode half a second (30 frames) later, as
 * a network answer would, delivered on the main thread by a kept receiver object.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Beltelio.Lobi.SDK
{
	public static class LobiService
	{
		internal class Player
		{
			public int id;
			public string name;
			public Dictionary<string, long> best = new Dictionary<string, long>();
		}

		static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true };
		static string ServerFile => Path.GetFullPath(Environment.GetEnvironmentVariable("LOBI_RANKING_FILE") ?? "lobi-ranking.json");
		static string DeviceFile => Path.Combine(Application.persistentDataPath, "lobi-account");

		internal static List<Player> Players() =>
			File.Exists(ServerFile) ? JsonSerializer.Deserialize<List<Player>>(File.ReadAllText(ServerFile), json) : new List<Player>();

		/// <summary>Reads every account, finds this device's, lets the call change them and writes them back.</summary>
		static APIStatusCode Call(Action<List<Player>, Player> work)
		{
			var players = Players();
			string id = File.Exists(DeviceFile) ? File.ReadAllText(DeviceFile) : null;
			var me = players.FirstOrDefault(p => p.id.ToString() == id);
			work(players, me);
			File.WriteAllText(ServerFile, JsonSerializer.Serialize(players, json));
			return me != null ? APIStatusCode.Success : APIStatusCode.ResponseError;
		}

		/// <summary>Makes a new account under that name for this device; a device that has one signs in to it.</summary>
		public static void SignUp(string name, Action<APIStatusCode> callback)
		{
			Call((players, me) =>
			{
				if (me != null) return;
				me = new Player { id = players.Select(p => p.id).DefaultIfEmpty().Max() + 1, name = name };
				players.Add(me);
				File.WriteAllText(DeviceFile, me.id.ToString());
			});
			Answer(() => callback(APIStatusCode.Success));
		}

		public static void Rename(string name, Action<APIStatusCode> callback)
		{
			var status = Call((players, me) => { if (me != null) me.name = name; });
			Answer(() => callback(status));
		}

		/// <summary>Keeps the better of the score sent and the player's best in that ranking.</summary>
		public static void SendScore(string rankingId, long score, Action<APIStatusCode> callback)
		{
			var status = Call((players, me) =>
			{
				if (me != null) me.best[rankingId] = me.best.TryGetValue(rankingId, out var old) ? Math.Max(old, score) : score;
			});
			Answer(() => callback(status));
		}

		/// <summary>The rank when the call is made: an error before any sign-up.</summary>
		public static void GetRank(string rankingId, Action<APIStatusCode, int> callback)
		{
			int rank = -1;
			var status = Call((players, me) => { if (me != null) rank = RankOf(players, me, rankingId); });
			Answer(() => callback(status, rank));
		}

		internal static int RankOf(List<Player> players, Player p, string rankingId) => p.best.TryGetValue(rankingId, out var score)
			? 1 + players.Count(o => o.best.TryGetValue(rankingId, out var s) && s > score) : -1;

		/// <summary>Drops the answers not yet delivered.</summary>
		public static void Reset() => Receiver.pending.Clear();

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
			var players = LobiService.Players();
			foreach (var id in players.SelectMany(p => p.best.Keys).Distinct().OrderBy(k => k))
			{
				Console.WriteLine("ranking " + id + ":");
				foreach (var p in players.Where(p => p.best.ContainsKey(id)).OrderBy(p => LobiService.RankOf(players, p, id)))
					Console.WriteLine("  " + LobiService.RankOf(players, p, id) + " " + p.name + " " + p.best[id]);
			}
		}
	}
}
