/*
 * Fills in one side's player panel in battle: name, level, a mode-specific class line and a
 * thumbnail that stays hidden until it has loaded. OnEnable and OnDisable keep the thumbnail's
 * renderer in step with the panel's visibility.
 */
using UnityEngine;

public class BattleUIPlayerStatus : MonoBehaviour
{
	public BattleField.eSide side;
	public UILabel labelPlayerName;
	public UILabel labelClass;
	public UILabel labelLv;
	public UISprite sprIcon;
	public ThumbnailTexture thumbnail;
	
	private string strPlayerName;
	private int numLv;
	
	//------------------------------------------------------------------------
	private void Start()
	{
	}
	//------------------------------------------------------------------------
	public void InitDisp(string dispName, string dispClass, int level, string userId)
	{
		strPlayerName = dispName;
		numLv = level;
		
		if( !string.IsNullOrEmpty(userId) ){
			thumbnail.ThumbnailLoad(userId);
			// Hidden at first; OnEnable shows it once the load has succeeded.
			thumbnail.renderer.enabled = false;
		} else {
			thumbnail.notRenderTexture();
			// Clearing the reference makes OnEnable and OnDisable skip the thumbnail from now on.
			thumbnail = null;
		}
		
		NGUICommon.SetStringWithScaleAuto(labelPlayerName, strPlayerName, 8.0f);
		if ( BattleEntrance.battleType == BattleDef.eBattleType.MafiaLeague )
		{
			// Only this battle type shows the chain rate; all others leave the line blank.
			labelClass.text		= "ChainRate:" + BattleEntrance.chainRate.ToString() + "%";	// ROLL抽選確率
		}
		else
		{
			labelClass.text		= string.Empty;					// ROLL抽選確率
		}
		
		labelLv.text		= "Lv." + numLv.ToString();
	}
	
	//------------------------------------------------------------------------
	private void OnEnable()
	{
		if( thumbnail && thumbnail.isSuccess ){
			thumbnail.renderer.enabled = true;
		}
	}
	
	//------------------------------------------------------------------------
	private void OnDisable()
	{
		if( thumbnail ){
			thumbnail.renderer.enabled = false;
		}
	}
}
