/*
 * Checks the commentary scripts: each event the game names renders lines with the saved names
 * filled in, and conditional events pick their text by comparing a value. Text groups are chosen
 * serially or in parallel, and malformed input is refused with an exception. The constructor
 * stores three names in PlayerPrefs and then calls ScriptsManager.ForceInit(true), after the base
 * class has already set up the device.
 */
using System;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Xunit;

public class CommentaryTests : TestBase
{
	public CommentaryTests()
	{
		// None of these three is the name the player has when nothing is saved, which the first
		// test relies on.
		PlayerPrefs.SetString("playerName", "山田");
		PlayerPrefs.SetString("enemyName", "高橋");
		PlayerPrefs.SetString("broadName", "伊藤");
		ScriptsManager.ForceInit(true);
	}

	/// <summary>
	/// Parses one event from JSON with LitJson and renders it for VALUE into a fresh list, so each
	/// call sees only its own output.
	/// </summary>
	static List<string> Build(string eventJson, int value)
	{
		var lines = new List<string>();
		JsonMapper.ToObject<ScriptEvent>(eventJson).BuildTextWithCond(lines, value);
		return lines;
	}

	[Fact]
	public void EveryEventTheGameNamesRendersWithTheSavedNames()
	{
		var all = new List<string>();
		// Events without a condition must each yield at least one line.
		foreach (var name in new[] { "on_start", "on_run", "on_enemy_appear", "on_enemy_dead", "on_dead", "on_interview1", "on_interview3", "on_interview5" })
		{
			var lines = new List<string>();
			ScriptsManager.OnEvent(name, lines);
			Assert.NotEmpty(lines);
			all.AddRange(lines);
		}
		// Conditional events are tried at each listed value; on_reward must give at least two
		// lines per value, and the others at least one.
		foreach (var (name, values) in new[] {
			("on_jump", new[] { 3, 4 }), ("on_interview2_endtype1", new[] { 1, 2, 3 }), ("on_interview4_endtype2", new[] { 1, 2, 3 }),
			("on_reward", new[] { 100, 500, 1000, 2000, 3000, 4000, 5000, 10000 }) })
			foreach (int value in values)
			{
				var lines = new List<string>();
				ScriptsManager.OnEventWithCond(name, lines, value);
				Assert.True(lines.Count >= (name == "on_reward" ? 2 : 1), name + " " + value);
				all.AddRange(lines);
			}
		string text = string.Join("\n", all);
		// No opening brace left in the joined text means every {variable} placeholder was
		// replaced.
		Assert.DoesNotContain("{", text);
		Assert.Contains("山田", text);
		Assert.Contains("高橋", text);
		Assert.Contains("伊藤", text);
		// The default player name must not appear, which shows that the saved names took effect.
		Assert.DoesNotContain("鈴木", text);
	}

	[Fact]
	public void TheFirstMatchingConditionWinsAndTheEventTextIsTheFallback()
	{
		// Conditions are checked in order: 7 matches >=5 before >=3 is tried and gives five, 3
		// fails >=5 and matches >=3, and 1 matches neither and falls back to the event's own text,
		// as does an event with no conditions.
		const string ev = @"{""name"":""e"",""text"":[[""fallback""]],""conditions"":[
			{""condition"":"">=5"",""text"":[[""five""]]},{""condition"":"">=3"",""text"":[[""three""]]}]}";
		Assert.Equal(new[] { "five" }, Build(ev, 7));
		Assert.Equal(new[] { "three" }, Build(ev, 3));
		Assert.Equal(new[] { "fallback" }, Build(ev, 1));
		Assert.Equal(new[] { "text only" }, Build(@"{""name"":""e"",""text"":[[""text only""]]}", 1));
	}

	[Theory]
	[InlineData("=5", 5, 4)]
	[InlineData("<5", 4, 5)]
	[InlineData(">5", 6, 5)]
	[InlineData("<=5", 5, 6)]
	[InlineData(">=5", 5, 4)]
	[InlineData("!=5", 4, 5)]
	public void EachOperatorMatchesOnlyItsValues(string condition, int matching, int other)
	{
		// Each case pairs a value the operator accepts with one it rejects; for <=5, 5 gives yes
		// and 6 gives no.
		string ev = @"{""name"":""e"",""text"":[[""no""]],""conditions"":[{""condition"":""" + condition + @""",""text"":[[""yes""]]}]}";
		Assert.Equal(new[] { "yes" }, Build(ev, matching));
		Assert.Equal(new[] { "no" }, Build(ev, other));
	}

	[Fact]
	public void SerialAddsOneParagraphAndParallelOneLineOfEachGroup()
	{
		// The choice is random, so twenty rounds check that each outcome stays within the allowed
		// set.
		for (int i = 0; i < 20; i++)
		{
			var serial = new List<string>();
			// Serial mode adds one whole group, so the joined result is ab or cd and never a mix.
			ScriptsManager.BuildText(serial, new[] { new[] { "a", "b" }, new[] { "c", "d" } }, TextType.serial);
			Assert.Contains(string.Join("", serial), new[] { "ab", "cd" });

			var parallel = new List<string>();
			// Parallel mode takes one line from each group, so two groups give two lines, and a
			// one-line group always yields its line with the variable replaced.
			ScriptsManager.BuildText(parallel, new[] { new[] { "a", "b" }, new[] { "{playerName}" } }, TextType.parallel);
			Assert.Equal(2, parallel.Count);
			Assert.Contains(parallel[0], new[] { "a", "b" });
			Assert.Equal("山田", parallel[1]);
		}
	}

	[Fact]
	public void StrictCheckRefusesUndeclaredVariablesAndBadNames()
	{
		var undeclared = new[] { new[] { "{coachName}" } };
		// With strict checking on, an undeclared variable throws; with it off the same text
		// passes, but a name with a hyphen is still refused.
		Assert.Contains("定義されていない変数", Assert.Throws<Exception>(() => ScriptsManager.VerifyText(undeclared, true)).Message);
		ScriptsManager.VerifyText(undeclared, false);
		Assert.Contains("変数名の仕様に違反", Assert.Throws<Exception>(() => ScriptsManager.VerifyText(new[] { new[] { "{player-name}" } }, false)).Message);
	}

	[Fact]
	public void UnknownEventsAndMalformedConditionsAreRefused()
	{
		Assert.Contains("'on_goal'は定義されていません", Assert.Throws<Exception>(() => ScriptsManager.OnEvent("on_goal", new List<string>())).Message);
		Assert.Contains("'on_goal'は定義されていません", Assert.Throws<Exception>(() => ScriptsManager.OnEventWithCond("on_goal", new List<string>(), 1)).Message);
		// Constructing a ScriptCondition parses the condition at once, so a reversed operator
		// throws right there.
		Assert.Contains("'=>3'は構文違反", Assert.Throws<Exception>(() => new ScriptCondition { condition = "=>3" }).Message);
	}
}
