/*
 * Handles taps on one attack-balloon clone, whose parameters AttackBalloon sets through
 * SetAttackParam. A tap opens the window, switches the map to BALLOON_WINDOW mode and sets the
 * shared MapDef.attackBalloonFlag. OK copies the parameters into MapDef and asks the map event
 * receiver to start the battle, or opens a dialog when BP is zero or below. Cancel closes the
 * window and restores NORMAL mode. Opening, starting a battle and cancelling each set
 * MapDef.assetTouchTimer to 5.
 */
using UnityEngine;

public class AttackBalloonEventReceiver : MonoBehaviour
{
	public GameObject	gobjWindow;
	public Vector2		mapPos;				// 遊園地座標
	public int			btlType;			// バトルタイプ
	public int			enemyID;			// エネミーID
	public int			enemyLevel;			// エネミーレベル
	public int			stockPlantType;		// 経由しているプラントのタイプ

	private MapEventReceiver	mapEventReceiver;
	private MissionManager		missionMng;
	private Dialog				dialog;
	private CommonButtonCopier	comp;

	private void Start ()
	{
		mapEventReceiver = MapEventReceiver.GetInstance();
		missionMng = MissionManager.GetInstance();
		// If no UIMapMainDialog object exists, dialog stays null; it is only used in the low-BP
		// branch of PushButton_AttackOK.
		GameObject go = GameObject.Find( "UIMapMainDialog" );
		if( go != null )
		{
			dialog = (Dialog)go.GetComponent<Dialog>();
		}
	}

	// 攻撃吹き出し押下時
	public void	PushButton_AttackBalloon()
	{
		Debug.Log( "PushButton_AttackBalloon" );

		// Taps are ignored while a mission window is open or while any balloon window is up; the
		// flag is static, so only one balloon window opens at a time.
		if( missionMng.isMissionWindowActive() )
		{
			return;
		}

		if( MapDef.attackBalloonFlag )
		{
			return;
		}

		MapDef.attackBalloonFlag = true;

		gobjWindow.SetActiveRecursively( true );

		// ここで点滅するAI初期化
		Transform trans = this.transform.FindChild( "Window/Attack Button" );
		if( trans != null )
		{
			TweenColor[]	comp = trans.GetComponentsInChildren<TweenColor>();
			for( int ii = 0; ii < comp.Length; ++ii )
			{
				comp[ii].InitColor();
			}
		}
		MapDef.assetTouchTimer = 5;
		MapDef.gameMode = (int)MapDef.GameMode.BALLOON_WINDOW;

		Debug.Log( "#### gameMode = " + MapDef.gameMode );
	}

	// 遊園地攻撃パラメータ設定
	public void	SetAttackParam( Vector2 map_pos, int btl_type, int enemy_id, int enemy_level, int stockPlant_type )
	{
		mapPos = map_pos;
		btlType = btl_type;
		enemyID = enemy_id;
		enemyLevel = enemy_level;
		stockPlantType = stockPlant_type;
	}

	// OKボタン
	public void	PushButton_AttackOK()
	{
		Debug.Log( "PushButton_AttackOK" );

		// Zero or negative BP blocks the battle; the dialog's OK callback is PushButton_SupplyBP,
		// and the flag, mode and window are left as they are.
		if( GameResData.bp <= 0 )
		{
			// BPが足りない場合
			dialog.Init( Localize.GetString( "Warning_CanNotBattle" ), Localize.GetString( "Btn_Ok" ), PushButton_SupplyBP, null );
			dialog.Open( true );

			return;
		}

		// The battle parameters are passed through static MapDef fields, so they are written
		// before PushButton_BattleStart runs.
		MapDef.attackMapPos = mapPos;
		MapDef.attackBattleType = btlType;
		MapDef.attackEnemyID = enemyID;
		MapDef.attackEnemyLevel = enemyLevel;
		MapDef.attackStockPlantType = stockPlantType;
		Debug.Log( "AttackBalloonEventReceiver : mapPos = " + MapDef.attackMapPos + " btlType = " + MapDef.attackBattleType +
							" enemyID = " + MapDef.attackEnemyID + " enemyLevel = " + MapDef.attackEnemyLevel + " stockPlantType = " + MapDef.attackStockPlantType );
		if( mapEventReceiver != null )
		{
			mapEventReceiver.PushButton_BattleStart();
		}

		MapDef.assetTouchTimer = 5;
	}

	// bp回復を促す
	public void PushButton_SupplyBP()
	{
		Debug.Log( "!!!! BP is missing !!!! = " + GameResData.bp );
	}

	// キャンセルボタン
	public void	PushButton_AttackCancel()
	{
		Debug.Log( "PushButton_AttackCancel" );

		// Clearing the flag lets any balloon be tapped again.
		MapDef.attackBalloonFlag = false;

		gobjWindow.SetActiveRecursively( false );

		MapDef.assetTouchTimer = 5;
		MapDef.gameMode = (int)MapDef.GameMode.NORMAL;
	}
}
