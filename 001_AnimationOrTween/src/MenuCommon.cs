/*
 * Init caches the MenuState on the object named "Menu" and later state changes go to it. Before
 * Init or after End, the state setters do nothing. Opening the HUD also returns MapDef.gameUImode
 * to map mode. Setting a state makes MenuState broadcast it to every active object.
 */
using UnityEngine;

/// <summary>
/// メニュー共通 : Menu が Init/End で登録するメニュー状態を外から切り替える
/// </summary>
public class MenuCommon
{
	private static MenuState s_menuState;

	// メニューの状態は "Menu" が持つ (ミッションなどが持つ別の MenuState ではなく)
	public static void Init()
	{
		GameObject menu = GameObject.Find("Menu");
		s_menuState = (menu != null) ? menu.GetComponent<MenuState>() : null;
	}

	public static void End()
	{
		s_menuState = null;
	}

	// HUDメニューに戻る : 街のタッチも通常に戻る (移動・配置の終わり)
	public static void OpenHUDMenu()
	{
		MapDef.gameUImode = MapDef.UIMODE_MAP;
		SetState(MenuState.State.REVOLVER);
	}

	public static void CloseHUDMenu()
	{
		SetState(MenuState.State.ALL_CLOSE);
	}

	// レベルアップ表示 (HUDメニューは閉じる)
	public static void OpenLevelUp()
	{
		SetState(MenuState.State.LEVELUP);
	}

	// アバター編集/ユニット編成からマップに戻る
	public static void CloseAvatarEdit()
	{
		MapDef.gameUImode = MapDef.UIMODE_MAP;
	}

	public static void CloseUnitFormationEdit()
	{
		MapDef.gameUImode = MapDef.UIMODE_MAP;
	}

	private static void SetState(MenuState.State state)
	{
		if (s_menuState != null)
		{
			s_menuState.state = state;
		}
	}
}
