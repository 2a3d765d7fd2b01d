/*
 * Shows the player's name, level and experience left to the next level, and animates the
 * experience gauge. Level and progress are kept together in one float, levelExp, whose integer
 * part is the level and whose fraction is progress within it. Update moves levelExp toward
 * levelExpTrg a step per frame, raises the level, hands out rewards and opens the level-up dialog
 * when it crosses an integer. It pauses while a menu is being touched or a level-up window is
 * open.
 */
using UnityEngine;

/// <summary>
/// バトルを行うステータス管理を担当します
/// アバター画像などはここでは管理せず、UIがUnityオブジェクトで用意する
/// </summary>
public class PlayerStatus : MonoBehaviour
{
	/// <summary>
	/// Gauge width at full progress.
	/// </summary>
	public const int		GAUGE_MAX	= 285;
	
	public UILabel	labelPlayerName;
	public UILabel	labelLv;
	public UILabel	labelEx;
	public UISprite sprGauge;
	
	private 	string		strPlayerName;
	private 	int 		targetLv;
	private 	float		addPer;
	private 	int			xpNext;
	private LevelUpMan		mLevelUpMan;
	
	//------------------------------------------------------------------------
	private void Start()
	{
		Debug.Log("PlayerStatus Start");
		mLevelUpMan	= FindObjectOfType(typeof(LevelUpMan)) as LevelUpMan;
		
		strPlayerName 	= GameResData.playerName;
		targetLv		= 0;
		addPer			= 0;
		
		xpNext 			= GameResData.xp_next;

		// Experience span of the current level, taken as the difference between consecutive table
		// entries; the level must be at least 1.
		GameResData.xp_len = DB_UniversalData.expLvData[GameResData.lv].reqExp - DB_UniversalData.expLvData[GameResData.lv - 1].reqExp;

		DrawStatus(GameResData.levelExp, GameResData.lv, xpNext);
		DrawGauge (GameResData.levelExp, GameResData.lv);
	}
	
	//------------------------------------------------------------------------
	private void Update()
	{
		if( MapDef.menuUItouchFlag ){
			return;
		}
		
		// Halts the fill while the level-up window is open, so one level-up finishes before the
		// next begins.
		if( mLevelUpMan != null && mLevelUpMan.open){
			return;
		}
		//-自陣経験値の更新--------------------------
		if (GameResData.levelExpTrg > GameResData.levelExp)
		{
			targetLv = (int)Mathf.Floor(GameResData.levelExpTrg);
			if (targetLv == GameResData.lv)
			{
				// Within one level, each step covers a quarter of the remaining gap, with a
				// minimum of 0.01: 5.2 toward 5.6 steps to 5.3. When the target is in a higher
				// level, a fixed 0.05 per frame is used instead.
				addPer = (GameResData.levelExpTrg - GameResData.levelExp)/4;
				if(addPer < 0.01f)
				{
					addPer = 0.01f;
				}
			}
			else
			{
				addPer = 0.05f;
			}
			GameResData.levelExp += addPer;				
			
			// Clamped so the last step never overshoots the target.
			if (GameResData.levelExp > GameResData.levelExpTrg)
			{
				GameResData.levelExp = GameResData.levelExpTrg;
			}

			targetLv = (int)Mathf.Floor(GameResData.levelExp);
			// Levels stop rising at 100.
			if (targetLv > GameResData.lv && GameResData.lv < 100)
			{
				GameResData.lv = targetLv;
				GameResData.xp_next = GameResData.xp_next_trg;
				GameResData.xp_len = DB_UniversalData.expLvData[GameResData.lv].reqExp - DB_UniversalData.expLvData[GameResData.lv - 1].reqExp;	// 経験値の範囲

				MapCmn.SetLevelupReward( GameResData.lv );	// LV上昇時の獲得説明のセット
				MapCmn.AddLevelupReward( GameResData.lv );	// LV上昇時の獲得アイテム処理
				
				Debug.Log("LLLL LevelUp !!!! coin = " + GameResData.coin + " deckCost = " + GameResData.deckCost
							+ " population_max = "+ GameResData.population_max);
				// レベルアップダイアログを立ち上げる
				MenuCommon.OpenLevelUp();
			}
			
			// Remaining experience equals the span multiplied by the unfilled fraction: a span of
			// 400 at levelExp 5.25 and level 5 leaves 300.
			xpNext = (int)(GameResData.xp_len * (1 - (GameResData.levelExp - GameResData.lv)));
			GameResData.xp_next_trg = xpNext;
		}
		else
		{
			// With no fill in progress, the remaining experience comes straight from the table and
			// the stored xp.
			xpNext = DB_UniversalData.expLvData[GameResData.lv].reqExp - GameResData.xp;
			GameResData.xp_next_trg = xpNext;
		}
		
		//-----------------------------------------------		
		
		
		
		DrawStatus(GameResData.levelExp, GameResData.lv, xpNext);
		DrawGauge (GameResData.levelExp, GameResData.lv);
	}
	
	//------------------------------------------------------------------------
	private void DrawStatus(float levelExp, int lv, int xp_next)
	{
		labelPlayerName.text 	= strPlayerName;
		labelLv.text 			= "Lv." + lv;
		labelEx.text 			= "" + xp_next;

	}
	
	
	//------------------------------------------------------------------------
	private void DrawGauge(float lvExpPer, int nowLV)
	{
		// For example, a fraction of 0.4 gives a width of 0.4 × 285 = 114.
		float valueGauge = lvExpPer - nowLV;						// 現在のレベル割合(0.00~0.99)と現在のレベルの差で割合を計算
		
		// This happens when the level has been raised past the value shown; the gauge is left as
		// it is.
		if (valueGauge < 0)											// 現在のレベル割合より現在のレベルが大きくなったら
		{
			return;
		}
		if (valueGauge == 0)										// 0の場合プラス1レベル目なので0になるハズ
		{
			sprGauge.gameObject.SetActiveRecursively(false);
			return;
		}
		sprGauge.gameObject.SetActiveRecursively(true);

		if (sprGauge != null)										// ゲージ
		{
			float localScaleX 		= GAUGE_MAX * valueGauge;
			sprGauge.transform.localScale = new Vector3(localScaleX,
													   sprGauge.transform.localScale.y,
													   sprGauge.transform.localScale.z);
		}
	}
	
}
