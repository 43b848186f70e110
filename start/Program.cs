// The start: the host's part. What each scene and prefab holds (the scenes themselves are not written:
// their content is blank placeholders, see DESIGN.md) and the frame loop from the first scene.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Register();
		Player.Paced = true;
		Player.Run("Splash", Console.In);
	}

	/// <summary>
	/// Scene name, then each object by name or "/" path with its components: "Main Camera" with the scene's
	/// manager, the panels and managers that no field of another reaches, and the objects the code finds by name.
	/// </summary>
	public static void Register()
	{
		Player.Scenes.Clear();
		Player.Prefabs.Clear();

		Scene("Splash", "Main Camera", typeof(SplashMgr));
		Scene("Intro", "Main Camera", typeof(HSPIntroMgr));
		Scene("Intro", "HSP", typeof(HSP));
		// The intro's popups and panels; "!" marks those the scene holds inactive until the code shows them.
		foreach (Type popup in new Type[] { typeof(PopupSelectAccount), typeof(PopupTransferWarning), typeof(PopupCreateCharacter),
			typeof(PopupOldAccount), typeof(PopupFindPwd), typeof(PopupFindPwdResult), typeof(PopupHSPResult) })
		{
			Scene("Intro", "!" + popup.Name, popup);
		}
		Scene("Intro", "PopupUpdate", typeof(PopupUpdate));
		Scene("Intro", "Main Camera/!m_objPatcher", typeof(Patcher));
		foreach (string panel in new string[] { "m_goLoading", "m_goBGMember", "m_goBGUpdate" })
		{
			Scene("Intro", "Main Camera/!" + panel);
		}
		Prefab("Common/PrefTerms", "", typeof(TermMgr));
		Scene("HSPIntro", "Main Camera", typeof(HSPIntro));
		Scene("ImageLoader", "Main Camera", typeof(ImageLoaderMgr));

		Scene("Lobby", "Main Camera", typeof(LobbyMgr), typeof(LobbySoundManager));
		Scene("Lobby", "CellContainer");
		Scene("Lobby", "MusicList", typeof(MusicListMgr), typeof(UIScrollList));
		Scene("Lobby", "MusicList/BtnRandom", typeof(UIButton));
		Scene("Lobby", "PopupKeySelect", typeof(PopupKeySelect));
		foreach (int key in new int[] { 2, 4, 5 })
		{
			Scene("Lobby", "PopupKeySelect/PopupSelectKeyBtn_" + key, typeof(UIButton));
		}
		Scene("Lobby", "Welcome", typeof(WelcomeMgr));
		Scene("Lobby", "Welcome/Text", typeof(SpriteText));
		Scene("Lobby", "AD", typeof(ADMgr));
		Scene("Lobby", "Info", typeof(InfoMgr));
		Scene("Lobby", "MyInfo", typeof(MyInfoMgr));
		Scene("Lobby", "MyInfo/m_popupJoin", typeof(PopupChangeJoin));
		Scene("Lobby", "MyInfo/m_popupPwd", typeof(PopupChangePwd));
		Scene("Lobby", "Option", typeof(OptionMgr));
		Scene("Lobby", "PopupGameOption", typeof(PopupGameOption));
		Scene("Lobby", "GameOption", typeof(LobbyGameOption));
		Scene("Lobby", "Shop", typeof(ShopMgr));
		Scene("Lobby", "Shop/MusicItemtList", typeof(MusicItemListMgr), typeof(UIScrollList));
		Scene("Lobby", "Shop/GemList", typeof(GemListMgr));
		Scene("Lobby", "Shop/CreditList", typeof(CreditListMgr));
		Scene("Lobby", "IABAndroidEventListener", typeof(IABAndroidEventListener));
		Scene("Lobby", "PopupBuyCashConfirm", typeof(PopupBuyCashConfirm));
		Scene("Lobby", "PopupRechargeResult", typeof(PopupRechargeResult));
		Scene("Lobby", "PopupLobbyNotice", typeof(PopupLobbyNotice));

		Scene("Loading", "Main Camera", typeof(LoadingMgr));

		Scene("Game", "Main Camera", typeof(GameMgr), typeof(AudioManager), typeof(LifeGaugeEffect), typeof(ComboGaugeEffect), typeof(UIJudge), typeof(UIMaxCombo));
		Scene("Game", "EventHandler", typeof(EventHandler));
		Scene("Game", "GroupEffect");
		Scene("Game", "GameUIMaxComboNum");
		Prefab("Game/Prefabs/UI/PrefPopupPause", "", typeof(PopupPause));
		Prefab("Game/Prefabs/UI/PrefPopupGameOver", "", typeof(PopupGameOver));
		Prefab("Game/Prefabs/UI/PrefPopupQuit", "", typeof(PopupQuit));

		Scene("Result", "Main Camera", typeof(ResultScript), typeof(AudioManager));
		foreach (string name in new string[] { "UINumScore", "UINumRanker", "UINumMaxCombo", "UINumJam_Miss",
			"UINumJam_1", "UINumJam_0", "UINumGem", "UINumEventGem", "UINumBestScore" })
		{
			Scene("Result", name);
		}

		// The on-screen keyboard's keys, which Keyboard finds by name: digits, letters and the special keys.
		Prefab("Common/PrefKeyboard", "", typeof(Keyboard));
		for (int i = 0; i < 10; i++)
		{
			Prefab("Common/PrefKeyboard", "btnKey_" + i, typeof(UIButton), typeof(KeyboardKey));
		}
		for (char c = 'a'; c <= 'z'; c++)
		{
			Prefab("Common/PrefKeyboard", "btnKey_" + c, typeof(UIButton), typeof(KeyboardKey));
		}
		for (int i = 0; i < Keyboard.MAX_VK; i++)
		{
			Type button = i == Keyboard.VK_SHIFT ? typeof(UIStateToggleBtn) : typeof(UIButton);
			Prefab("Common/PrefKeyboard", "btnKey_VK_" + i, button, typeof(KeyboardKey));
		}
	}

	static void Scene(string scene, string path, params Type[] components)
	{
		Add(Player.Scenes, scene, path, components);
	}

	static void Prefab(string prefab, string path, params Type[] components)
	{
		Add(Player.Prefabs, prefab, path, components);
	}

	static void Add(Dictionary<string, Dictionary<string, Type[]>> table, string key, string path, Type[] components)
	{
		if (!table.ContainsKey(key))
		{
			table[key] = new Dictionary<string, Type[]>();
		}
		table[key][path] = components;
	}
}
