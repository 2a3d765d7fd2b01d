/*
 * Shows the level-up window when MenuState broadcasts LEVELUP and hides it on any other state.
 * Opening sets MapDef.menuUItouchFlag and fills the level and reward labels. It also adds one row
 * for every asset whose unlock is by level and equals the current level exactly. Closing destroys
 * those rows and clears the flag. The open guard makes repeated broadcasts of the same state
 * harmless.
 */
using UnityEngine;

// レベルアップのウィンドウ (Menu の下に作られ、MenuState が LEVELUP の間開く)。
// 開いている間 (open) はステータスの更新とマップのタッチを止める
public class LevelUpMan : MonoBehaviour
{
	public GameObject	gobjWindow;
	public GameObject	gobjUnlockedRoot;		// このレベルで建てられるようになった建物の並び
	public GameObject	prefabUnlocked;			// 1行 (LevelUpUnlocked)
	public UILabel		labelLv;
	public UILabel		labelReward;			// 報酬 (MapCmn.SetLevelupReward) : コイン・デッキコスト・人口上限・体力

	public bool			open		= false;

	//----------------------------------------------------
	void Awake()
	{
		gobjWindow.SetActiveRecursively( false );
	}

	//----------------------------------------------------
	void MesChangeMenuState( MenuState.State state )
	{
		switch( state )
		{
		case MenuState.State.LEVELUP:
			Open();
			break;

		default:
			Close();
			break;
		}
	}

	//----------------------------------------------------
	void Open()
	{
		if( open )
		{
			return;
		}

		open = true;
		MapDef.menuUItouchFlag = true;
		gobjWindow.SetActiveRecursively( true );
		labelLv.text = "Lv." + GameResData.lv;
		labelReward.text = MapDef.lvupGetCoin + "\n" + MapDef.lvupChangeDeckCost + "\n" + MapDef.lvupChangeMaxPopulation + "\n" + MapDef.lvupChangeMaxHP;

		int idx = 0;
		for( int i = 0; i < DB_AssetData.tblMax; i++ )
		{
			DB_AssetDataTbl data = DB_AssetData.tbl[i];
			if( data.unlockType == DefineAsset.UNLOCKTYPE_LEVEL && data.unlockNum == GameResData.lv )
			{
				// idx counts only matching rows, so rows get positions 0, 1, 2 whatever their
				// table index.
				NGUITools.AddChild( gobjUnlockedRoot, prefabUnlocked ).GetComponent< LevelUpUnlocked >().Open( idx++, data );
			}
		}
	}

	//----------------------------------------------------
	void Close()
	{
		if( !open )
		{
			return;
		}

		// Rows are destroyed so a later Open does not stack duplicates on top of them.
		foreach( Transform child in gobjUnlockedRoot.transform )
		{
			Destroy( child.gameObject );
		}
		gobjWindow.SetActiveRecursively( false );
		MapDef.menuUItouchFlag = false;
		open = false;
	}

	//----------------------------------------------------
	// OKボタン : HUDメニューに戻す (MesChangeMenuState で閉じる)
	public void PushButton_OK()
	{
		MenuCommon.OpenHUDMenu();
	}
}
