using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The game's start. The engine calls OnLaunch when the game launches; from then on each loaded scene gets
/// the objects its scripts need, named as the scripts find them, with their fields wired. The objects
/// that live across scenes are made once.
/// </summary>
public static class GameStart
{
	static readonly Dictionary<string, Type[]> parts = new Dictionary<string, Type[]> {
		{ "CanvasHome", new[] { typeof(CanvasScaler) } },
		{ "prefabShaman", new[] { typeof(ShamanRanking), typeof(Animation) } },
		{ "pnlXpRankCircle", new[] { typeof(XPRankCircle) } },
		{ "messageBoxPanel", new[] { typeof(Image) } },
		{ "messageBoxText", new[] { typeof(Text) } },
		{ "referencePiggyPanel", new[] { typeof(PiggyBankPanel) } },
	};
	static readonly List<string> hidden = new List<string> { "imgDiamondObj", "CanvasGameMessageImage", "pnlExitGame", "imgBaloonChangeMask", "RevivalManager" };
	static GameObject gameCenter;

	[RuntimeInitializeOnLoadMethod]
	static void OnLaunch()
	{
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (gameCenter == null) {
			gameCenter = Make("GameCenter", null, typeof(GameCenterUtil), typeof(NotificationHandle), typeof(NativePopup));
			UnityEngine.Object.DontDestroyOnLoad(gameCenter);
			UnityEngine.Object.DontDestroyOnLoad(Make("TGAdjust", null, typeof(TGAdjust)));
		}
		switch (scene.name) {
		case "LevelLoader":
			Make("LevelLoader", null, typeof(LevelLoaderScreen));
			break;
		case "Home":
			Make("Intro", null, typeof(Intro), typeof(ThemeOrganizerHome));
			Make("WatcchPanel", null, typeof(WatchAdPanel));
			MakeCounters();
			break;
		case "LevelCommonScene":
			GameData.SingleInstance.RevivalsUsedInThisGame = 0;
			Make("Main", null, typeof(Main)).GetComponent<Main>().RevivalPopup = Make("RevivalManager", null, typeof(RevivalManager)).GetComponent<RevivalManager>();
			Make("WatcchPanel", null, typeof(WatchAdPanel)).GetComponent<WatchAdPanel>().MyLocation = "InGameTopMenu";
			Make("PurchaserWithoutShop", null, typeof(PurchaserWithoutShop));
			MakeCounters();
			break;
		}
	}

	static void MakeCounters()
	{
		Make("imgBigDiamond", null, typeof(Image));
		Make("txtGems", null, typeof(Text));
		foreach (BoosterName booster in Enum.GetValues(typeof(BoosterName)))
			Make("txtBooster_" + booster, null, typeof(Text));
		GUIManager.SingleInstance.WriteBoostersGemsToGUI();
	}

	/// <summary>
	/// Builds an inactive object with its components, wires every empty GameObject or component field of
	/// the game's scripts to a child named after the field, then activates it (unless it starts hidden).
	/// </summary>
	static GameObject Make(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		go.AddComponent<RectTransform>().SetParent(parent);
		foreach (Type type in components) {
			Component component = go.AddComponent(type);
			if (type.Namespace == null)
				Wire(component);
		}
		go.SetActive(!hidden.Contains(name));
		return go;
	}

	static void Wire(Component component)
	{
		foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			bool isObject = field.FieldType == typeof(GameObject);
			if ((!isObject && !typeof(Component).IsAssignableFrom(field.FieldType)) || field.GetValue(component) != null)
				continue;
			GameObject child = Make(field.Name, component.transform, isObject ? PartsOf(field.Name) : new[] { field.FieldType });
			field.SetValue(component, isObject ? (object)child : child.GetComponent(field.FieldType));
		}
	}

	static Type[] PartsOf(string name)
	{
		if (parts.ContainsKey(name))
			return parts[name];
		string lower = name.ToLowerInvariant();
		if (lower.StartsWith("txt"))
			return new[] { typeof(Text) };
		if (lower.StartsWith("btn"))
			return new[] { typeof(Button) };
		if (lower.StartsWith("img") || lower.StartsWith("go_img"))
			return new[] { typeof(Image) };
		return new Type[0];
	}
}
