// Test helper: a fresh start of the program for each test, its printed output, and what a player sees.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play {
	public static StringWriter output;

	/// <summary>
	/// Clears the shared state (scene, stored preferences, the settings and the plug-ins' state)
	/// and captures what the program prints.
	/// </summary>
	public static void Reset() {
		output = new StringWriter();
		Console.SetOut(output);
		Engine.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.seed = 3;
		foreach (Type type in new[] { typeof(GlobalSettings), typeof(FuseAPI), typeof(Upsight), typeof(ChartboostAndroid), typeof(AdMobAndroid), typeof(GoogleIAB), typeof(EtceteraAndroid) }) {
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (field.IsLiteral || typeof(Delegate).IsAssignableFrom(field.FieldType)) {
					continue;
				}
				if (!initial.ContainsKey(field)) {
					initial[field] = field.GetValue(null);
				}
				object value = initial[field];
				field.SetValue(null, value is IEnumerable && !(value is string) && !(value is Array) ? Activator.CreateInstance(field.FieldType) : value);
			}
		}
	}

	static Dictionary<FieldInfo, object> initial = new Dictionary<FieldInfo, object>();

	/// <summary>
	/// Starts the program at the splash, as the example does.
	/// </summary>
	public static void Boot() {
		Reset();
		Host.Boot();
	}

	public static void ToMenu() {
		Reset();
		Menu();
	}

	public static GamePlay ToGame() {
		Reset();
		return Game();
	}

	/// <summary>
	/// From the splash to the menu, on the state as the test has set it.
	/// </summary>
	public static void Menu() {
		Host.Boot();
		Host.Wait(3.1f);
		Assert.Equal(1, Application.loadedLevel);
	}

	/// <summary>
	/// From the splash through the menu's start button into the game's first frames.
	/// </summary>
	public static GamePlay Game() {
		Menu();
		Host.Run("tap startButton");
		Host.Wait(0.5f);
		Assert.Equal(2, Application.loadedLevel);
		return GameObject.Find("GamePlay").GetComponent<GamePlay>();
	}

	/// <summary>
	/// A player with this many games behind them, who has seen the first turtle offer lately and
	/// the parachute tip four times, so that no popup or tip opens the next game.
	/// </summary>
	public static void Played(int games) {
		PlayerPrefs.SetInt("TIMESPL", games);
		PlayerPrefs.SetInt("STO", 1);
		PlayerPrefs.SetInt("LSS", games);
		PlayerPrefs.SetInt("PARATIP", 4);
	}

	/// <summary>
	/// A hazard of the pool (a fire unless named) meets the frog; the game-over screen follows two
	/// seconds later.
	/// </summary>
	public static void Die(GamePlay game, string pool = "fireBuffer") {
		Get<Component[]>(game, pool)[0].transform.position = Item("playerFrog").position;
		Host.Wait(2.2f);
		Assert.True(Shown("gameOverOkButton"));
	}

	/// <summary>
	/// OK on the game-over screen, into the next game.
	/// </summary>
	public static GamePlay Again() {
		Host.Run("tap gameOverOkButton");
		Host.Wait(0.1f);
		return GameObject.Find("GamePlay").GetComponent<GamePlay>();
	}

	/// <summary>
	/// A script's own field, private or not.
	/// </summary>
	public static T Get<T>(object script, string field) {
		return (T)script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(script);
	}

	public static Transform Item(string name) {
		return GameObject.Find(name).transform;
	}

	public static bool Shown(string name) {
		return Item(name).position.x > -500000;
	}

	public static bool Printed(string text) {
		return output.ToString().Contains(text);
	}
}
