/*
 * Builds and manages the enemy-attack speech balloons on the map. Load reads a fixed 30 slots from
 * GameResData and passes each used slot to AddBalloon. AddBalloon clones the balloon prefab under
 * parentBalloon and finds its window and labels by path. It hands the attack parameters to the
 * clone's AttackBalloonEventReceiver and stores everything in atkBalloonList. The index returned
 * when an entry is added is the listID handle that SetText, SetPos and SetDrawFlag take.
 * SetDrawFlagAll also leaves the balloon-window game mode when the balloons are shown again.
 */
using UnityEngine;
using System.Collections;

public class AttackBalloon : MonoBehaviour
{
	public GameObject		parentBalloon;		// 吹き出し検索場所
	public GameObject		sprAtkBalloon;		// 敵攻撃の吹き出し
	public MapPlant			mapPlant;
	/// <summary>
	/// Holds one AtkBalloonData per balloon; an entry's index in this list is its listID.
	/// </summary>
	private ArrayList		atkBalloonList;

	private void Awake ()
	{
		// Allocated in Awake, which Unity runs before any Start, so Load or AddBalloon called from
		// another component's Start finds the list ready.
		this.atkBalloonList = new ArrayList();
	}

	private void Start ()
	{

	}

	private void Update ()
	{

	}

	public void Load()
	{
		Vector2		mapPos;
		int			btlType;
		int			enemyID;
		int			enemyLevel;
		string		messageStr;

		for( int ii = 0; ii < 30; ++ii )
		{
			// A btlType of -1 marks an empty slot, which is skipped.
			if( GameResData.attackBalloonData[ii].btlType != -1 )
			{
				mapPos = new Vector2( (float)GameResData.attackBalloonData[ii].posX, (float)GameResData.attackBalloonData[ii].posY );
				btlType = GameResData.attackBalloonData[ii].btlType;
				enemyID = GameResData.attackBalloonData[ii].enemyID;
				enemyLevel =GameResData.attackBalloonData[ii].enemyLevel;
				messageStr = GameResData.attackBalloonData[ii].messageStr;

				AddBalloon( btlType, mapPos, enemyID, enemyLevel, messageStr );
			}
		}
	}

	// 攻撃吹き出し追加
	public int AddBalloon( int btlType, Vector2 mappos, int enemyID, int enemyLevel, string messageStr )
	{
		// Only one balloon is allowed per map position: a duplicate mappos returns -1 and creates
		// nothing, so calling Load twice adds no copies.
		for( int ii = 0; ii < atkBalloonList.Count; ++ii )
		{
			AtkBalloonData data = (AtkBalloonData)atkBalloonList[ii];
			if( data.mapPos == mappos )
			{
				return( -1 );
			}
		}

		AtkBalloonData	atkBalloonData = new AtkBalloonData();
		atkBalloonData.gobjBalloon = NGUITools.AddChild( parentBalloon, sprAtkBalloon );
		// The clone is named by its integer map cell, e.g. (12.0, 7.0) gives "AtkBalloon_12_7", so
		// the Find calls below reach this clone's children by path; the rename must come first.
		string	gobjName = "AtkBalloon_" + (int)mappos.x + "_" + (int)mappos.y;
		atkBalloonData.gobjBalloon.transform.name = gobjName;
		AttackBalloonEventReceiver	eventReceiver = atkBalloonData.gobjBalloon.GetComponent<AttackBalloonEventReceiver>();

		atkBalloonData.gobjBalloonWindow = GameObject.Find( gobjName + "/Window" );
		GameObject gobjLabel = GameObject.Find( gobjName + "/Window/Attack Button/Label_Button" );
		atkBalloonData.labelWindowButton  = gobjLabel.GetComponent<UILabel>();
		gobjLabel  = GameObject.Find( gobjName + "/Window/Label_WindowText" );
		atkBalloonData.labelWindowText  = gobjLabel.GetComponent<UILabel>();

		atkBalloonData.mapPos = mappos;
		atkBalloonData.btlType = btlType;
		atkBalloonData.enemyID = enemyID;
		atkBalloonData.enemyLevel = enemyLevel;
		// The plant laid out at this map position decides stockPlantType, which travels with the
		// other attack parameters to the event receiver.
		int		plantID = mapPlant.GetPlantIDfromLayoutData( mappos );
		atkBalloonData.stockPlantType = MapCmn.GetStockPlantType( plantID );
		eventReceiver.SetAttackParam( mappos, btlType, enemyID, enemyLevel, atkBalloonData.stockPlantType );

		// ArrayList.Add returns the new element's index, which becomes the listID used by the
		// setters and returned to the caller.
		int		listID = atkBalloonList.Add(atkBalloonData);
		string	str1 = messageStr;
		string	str2 = Localize.GetString("MapWnd_Btn_TakeEmOut");
		SetText( listID, str1, str2 );
		SetPos( listID );
		// A new balloon is shown with its window closed.
		SetDrawFlag( listID, true );
		return( listID );
	}

	// 表示テキスト設定
	public void	SetText( int listID, string strText, string strButton )
	{
		AtkBalloonData data = (AtkBalloonData)atkBalloonList[listID];
		data.labelWindowText.text = strText;
		data.labelWindowButton.text = strButton;

		// 既定言語以外はボタンのフォントサイズを変更する
		if( Define.language != 0 )
		{
			data.labelWindowButton.transform.localScale = new Vector3( 26.0f, 26.0f );
		}
	}

	// 吹き出し位置設定
	public void	SetPos( int listID )
	{
		AtkBalloonData data = (AtkBalloonData)atkBalloonList[listID];
		if( data.gobjBalloon != null )
		{
			Vector2	ofs = new Vector2( 0.0f, 0.0f );
			// The offset is always zero, so the draw position is the base position MapPlant gives
			// for this map cell, with z fixed at -50.
			data.basePos = mapPlant.GetWorldDrawPosBase( data.mapPos );
			data.ofsPos = ofs;
			Vector2	drawPos = data.basePos + data.ofsPos;
			data.gobjBalloon.transform.localPosition = new Vector3( drawPos.x, drawPos.y, -50.0f );
		}
	}

	// 吹き出し表示フラグ設定
	public void	SetDrawFlag( int listID, bool flag )
	{
		AtkBalloonData data = (AtkBalloonData)atkBalloonList[listID];
		if( flag )
		{
			// Activating the whole hierarchy also turns the window on, so the window is switched
			// back off afterwards; in the reverse order the window would stay visible.
			data.gobjBalloon.SetActiveRecursively( true );
			data.gobjBalloonWindow.SetActiveRecursively( false );
		}
		else
		{
			data.gobjBalloon.SetActiveRecursively( false );
		}
	}

	public void SetDrawFlagAll( bool flag )
	{
		for( int listID = 0; listID < atkBalloonList.Count; ++listID )
		{
			SetDrawFlag( listID, flag );
		}
		// Showing all balloons also cancels an open balloon window. In BALLOON_WINDOW mode the
		// game returns to NORMAL and attackBalloonFlag is cleared so another balloon can be
		// tapped, since SetDrawFlag has just hidden every window.
		if( flag )
		{
			if( MapDef.gameMode == (int)MapDef.GameMode.BALLOON_WINDOW )
			{
				MapDef.gameMode = (int)MapDef.GameMode.NORMAL;
				MapDef.attackBalloonFlag = false;
			}
		}
	}
}
