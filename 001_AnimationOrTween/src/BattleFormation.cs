/*
 * Manages one side's formation during a battle: the deck's units are spread over four front slots
 * and a hidden reserve, and per-card selection state decides who attacks, who forms a combo (連携)
 * and who can be targeted. Init must finish first, because every other method reads deckData,
 * frontUnits and battleAvater. On the player side OnClickTurnCommand toggles cards and recomputes
 * combo flags and cursors; on the enemy side EnemyAISelectUnits writes the same state directly.
 * Actors are read back through GetAttackUnit, GetAttackUnits and GetSpAttackUnits, and targets
 * through GetTargetUnits. TurnUpdate then retires the units that acted and refills their slots
 * from the reserve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// ユニットの部隊編成を管理するクラス

public class BattleFormation : MonoBehaviour
{

	// 定数
	const int		AVATAR_CARD_IDX = 4;			// アバター出撃時、 UnitCard[4] を使用する

	// メンバ
	public BattleField	battleField;		// 自陣取得用
	/// <summary>
	/// Init replaces this with the avatar found under the side's field object, so any inspector
	/// value is overwritten.
	/// </summary>
	public BattleAvatar	battleAvater;		// アバター
	
	BattleField.eSide	side;						// 陣営
	BattleDeckData		deckData;				// 陣営の編成ユニット
	/// <summary>
	/// Units still in play, front plus reserve. It starts at deckData.unitNum and drops by one per
	/// unit retired in TurnUpdate; while it is above 4, backUnits holds restUnitNum - 4 entries.
	/// </summary>
	public int			restUnitNum;			// 残りのユニット数
	/// <summary>
	/// Number of cards set to 1 in turnCommands; GetAttackUnits sizes its array from it.
	/// </summary>
	public int			turnCommandNum;					// 攻撃コマンドが選択されてるユニット数
	/// <summary>
	/// Set by GetSpAttackUnits to the length of its last result; TurnUpdate zeroes it.
	/// </summary>
	int					spUnitNum;					// 連携攻撃ユニット数
	public bool			isAvatarSelect;			// アバター攻撃か
	public bool			isSpAttack;				// 連携攻撃か
	
	/// <summary>
	/// Indexed by front slot 0 to 3, which is also the card index used by turnCommands and
	/// OnClickTurnCommand.
	/// </summary>
	int[]				frontUnits = new int[4];	// ユニット配列 要素にはユニット配列の [cardIdx] , 空の場合は -1
	/// <summary>
	/// Filled by Init in deck order with the units placed at slot 4 or higher, and drained from the
	/// end by TurnUpdate.
	/// </summary>
	List<int>			backUnits = new List<int>(4);	// 控えのユニット 要素にはユニット配列の [cardIdx]
	/// <summary>
	/// Index 4 is the avatar. A slot becomes -1 once its unit retires with no replacement, or once
	/// the avatar has acted. spAttacks uses the same indices and flags selected units that
	/// completed a combo.
	/// </summary>
	[System.NonSerialized]
	int[]				turnCommands = new int[5];		// 攻撃ユニットが選択されてるかどうか　選択済み=1, 未選択=0, 不在=-1
													// turnCommands[4] にはアバターが選択されてるか
	bool[]				spAttacks = new bool[5];
	
	/// <summary>
	/// Rebuilt on every call to GetAttackUnits or EnemyAISelectUnits.
	/// </summary>
	[System.NonSerialized]
	BattleUnit[]		attackUnits;					// 攻撃ユニットの配列
	
	[System.NonSerialized]
	BattleUnit[]		targetUnits;

	/// <summary>
	/// GetUnitSpStatus derives these values from the selection of a unit and of the front units its
	/// specialUnits list requires; OnClickTurnCommand maps each one to a cursor colour.
	/// </summary>
	public enum eUnitSpStatus {
		NoFriend,		// 条件を満たすユニットが存在しない状態
		NotSelectBoth,	// 条件は満たすが選択されてない状態
		NotSelectFriend,	// 自分は選択済みで条件ユニットが未選択の状態
		NotSelectSelf,	// 自分が選択してなくて条件ユニットが選択済みの状態
		SelectedBoth,	// 条件成立
	}
	
	// ランダム配置かどうか（チュートリアルでは指定位置）
	bool				isRandomPlace = true;
	
	void Start ()
	{
	
	}

	/// <summary>
	/// A coroutine: each unit is created, and the coroutine waits for it, before the next one
	/// starts. It assumes unitNum is at most 8 and that units and unitDatas have at least unitNum
	/// entries.
	/// </summary>
	public IEnumerator Init ( BattleDeckData deckData )
	{
		this.deckData = deckData;
		side = deckData.side;

		BattleUnit[] units = deckData.units;
		
		// チュートリアルなら指定位置配置に
		isRandomPlace = ( BattleEntrance.battleType != BattleDef.eBattleType.Tutorial );
		
		// 陣営のユニット配置
		int[] placeArray = new int[deckData.unitNum];

		// The result is a random permutation of 0..unitNum-1, read below as placeArray[i] = slot
		// of unit i.
		if ( isRandomPlace ) {
			// 初期化
			for ( int i=0; i<deckData.unitNum; ++i ) {
				placeArray[i] = -1;
			}
		
			// 配置場所を決める.
			for ( int i=0; i<deckData.unitNum; ++i )
			{
				// 乱数生成して配置場所を決める. まだ決まってない所にできるまで抽選
				int rand = 0;
				// Redraws until it hits a free slot. The loop ends because free slots always
				// remain; the integer Random.Range excludes its upper bound, so rand stays within
				// 0..unitNum-1.
				do {
					rand = Random.Range(0, deckData.unitNum);
				}while ( placeArray[rand] != -1 );
			
				// 場所が決まったので、第何部隊が入るか配列に入れる
				placeArray[rand] = i;
			}
		}
		else {
			// In the tutorial unit i goes to slot i, so the first four deck entries start in
			// front.
			for ( int i = 0; i < deckData.unitNum; i++ ) {
				placeArray[i] = i;
			}
		}
		
		if ( side == BattleField.eSide.Player ){
			battleAvater = battleField.playerField.FindChild("PlayerAvater").GetComponent<BattleAvatar> ();
		}
		else {
			battleAvater = battleField.enemyField.FindChild("EnemyAvater").GetComponent<BattleAvatar> ();
		}

		restUnitNum = deckData.unitNum;
		
		// Runs to 8 so that front slots left empty when unitNum < 4 get -1. Example: with unitNum
		// 6, slots 0 to 5 are used; the units placed at slots 4 and 5 go to backUnits and are
		// hidden.
		for ( int i = 0; i< 8; ++i )
		{
			if ( i < deckData.unitNum )
			{
				int placeId = placeArray[i];	// i 部隊は 指定位置に配置してね
				yield return StartCoroutine ( units[i].CreateBattleUnit (side, deckData.unitDatas[i].unitId, placeId) ) ;
				
				units[i].param = deckData.unitDatas[i];

				// Reserve units stay inactive until TurnUpdate brings them forward.
				if ( placeId < 4 ) {
					frontUnits[placeId] = i;
				}
				else {
					backUnits.Add( i );
					units[i].gameObject.SetActiveRecursively(false);
				}
			}
			else if ( i < 4 ) {

				frontUnits[i] = -1;
			}
			
			
		}
	}

	// ターン開始前の初期化
	public void TurnUpdate( BattleUnitCard[] unitCard = null )
	{
		
		// unitCard must hold five cards on the player side, where indices 0 to 4 are read; the
		// enemy side may pass nothing.
		BattleUnit[]	units = deckData.units;

		// Per-turn counters are cleared, but turnCommands keeps last turn's picks so the loop
		// below can retire the units that acted.
		turnCommandNum = 0;
		spUnitNum = 0;
		isSpAttack = false;

		for ( int i = 0; i < 5; ++i ) {
			spAttacks[i] = false;
		}

		Debug.Log ("turnCommandNum =" + turnCommandNum) ;
		Debug.Log ("turnCommands =" + turnCommands[0] +"," + turnCommands[1] +"," + turnCommands[2] +"," + turnCommands[3] +"," + turnCommands[4]) ;

		for ( int i = 0; i < 4; ++i )
		{
			// もしこのコマンドに行動したユニットがおったら
			if ( turnCommands[i] == 1 )
			{
				// 休憩させる
				units[frontUnits[i]].gameObject.SetActiveRecursively(false);
				
				// 残ってる部隊が4より多いならば入れ替え
				if ( restUnitNum > 4 )
				{
					// This is the last index of the reserve. Example: restUnitNum 6 with two in
					// reserve gives number 1; after RemoveAt and the decrement, 5 - 4 = 1 entry
					// remains, so the relation holds.
					int number = restUnitNum - 4 - 1;
					frontUnits[i] = backUnits[number];
					backUnits.RemoveAt(number);
					
					restUnitNum--;
					print ("restUnitNum = "+ restUnitNum );
					// 休憩してた子を前列へ
					units[frontUnits[i]].SetFront(i);

					// The replacement starts unselected.
					turnCommands[i] = 0;		// もう攻撃しない
				}
				// 残りが4隊以下なら入れ替えはない
				else
				{
					// With no reserve left, the slot is emptied and marked -1, so the card is set
					// as absent and later loops skip it.
					frontUnits[i] = -1;

					restUnitNum--;
					
					turnCommands[i] = -1;
				}
			}
		}
		
		// アバター攻撃していたらリセット
		if ( turnCommands[4] == 1 ) {
			// After a turn in which it attacked, the avatar's card stays -1, and SetAvatar below
			// receives true for it.
			isAvatarSelect = false;
			turnCommands[4] = -1;
		}
		
		// プレイヤーならカードの再設定
		if ( side == BattleField.eSide.Player ) {
			// Cards are re-enabled with their colliders switched off.
			for ( int i = 0; i < 5; ++i ) {
				unitCard[i].gameObject.SetActiveRecursively(true);
				// アバター設定
				if ( i == AVATAR_CARD_IDX ) {
					unitCard[i].SetAvatar( battleAvater.battleUnit.param.weaponType, turnCommands[i] == -1 );
				}
				// ユニット設定
				else {
					int unitId;
					// Empty slots pass unitId -1 together with true.
					if ( frontUnits[i] >= 0 ) unitId = units[frontUnits[i]].param.unitId; else unitId = -1;
					unitCard[i].Set( unitId, frontUnits[i] == -1 );
					unitCard[i].UpdateBP ();
				}
				GameObject obj = unitCard[i].gameObject;
				obj.collider.enabled = false;
			}
		}

		// ターゲットと与ダメを初期化
		for ( int i = 0; i < 4; ++i )
		{
			if ( frontUnits[i] != -1 ) {
				units[frontUnits[i]].isTarget = false;
				units[frontUnits[i]].damage = 0;
			}
		}
	}

	/// <summary>
	/// cardIdx 0 to 3 must name an occupied front slot, because frontUnits is read unguarded; 4 is
	/// the avatar. A selected card, or any call with isToSelect false, deselects, and every other
	/// call selects. Afterwards every occupied front card's cursor is recomputed, since one choice
	/// changes the combo state of its partners.
	/// </summary>
	public void OnClickTurnCommand ( int cardIdx, bool isToSelect ){
		
		BattleUnit[] units = deckData.units;
		// カードと同じindexのユニットかアバター
		BattleUnit	unit = ( cardIdx == 4 ) ? battleAvater.battleUnit : units[frontUnits[cardIdx]];
		
		// 選択解除
		if ( turnCommands[cardIdx] == 1 || ! isToSelect )
		{
			// The count drops only if the card really was selected, so repeated deselects leave
			// turnCommandNum intact.
			if ( turnCommands[cardIdx] == 1 ) {
				// 攻撃解除
				turnCommands[cardIdx] = 0;
				// 全体の攻撃数減らす
				turnCommandNum--;
				
				AudioSE.GetInstance().Play ( (int)GameDataManager.eSoundSE.Cancel );
			}
			// アバター
			if ( cardIdx == 4 ) {
				isAvatarSelect = false;
				
				BattleUnitCard card = BattleManager.GetInstance().unitCard[ AVATAR_CARD_IDX ];
				card.SetCursor ( BattleUnitCard.eCursorColor.NotSelected );
			}
			else {
				unit.SlideOut();
				
				// 連携解除
				spAttacks[cardIdx] = false;
				// Partners lose their combo flag too, since their combo depended on this unit.
				List<int>	spPartners = SearchSpAttackers( cardIdx );
				if ( spPartners != null ) {
					for ( int i = 0; i < spPartners.Count; ++i ) {
						spAttacks[spPartners[i]] = false;
					}
				}
			}
			
		}
		// 選択状態
		else if ( turnCommands[cardIdx] == 0 || isToSelect )
		{
			// This branch runs whenever isToSelect is true and the card is not already selected;
			// only a card at 0 is counted.
			if ( turnCommands[cardIdx] == 0 ) {
				// 攻撃選択中
				turnCommands[cardIdx] = 1;
				// カウント増やす
				turnCommandNum++;
			}
			
			// アバター
			if ( cardIdx == 4 ) {
				isAvatarSelect = true;
				
				BattleManager.GetInstance().audioSE.Play ( (int)GameDataManager.eSoundSE.Cooperate );
			}
			// ユニット
			else {
				unit.SlideIn();
				
				List<int>	spAttackers = SearchSpAttackers( cardIdx );
				eUnitSpStatus	status = GetUnitSpStatus( cardIdx );
				
				// 連携判定
				if ( spAttackers != null )
				{
					// 連携成立
					if ( status == eUnitSpStatus.SelectedBoth )
					{
						Debug.Log ("連携成立->" + cardIdx ) ;
						spAttacks[cardIdx] = true;
						for ( int i = 0; i < spAttackers.Count; ++i )
						{
							if ( turnCommands[spAttackers[i]] == 1 ) {
								spAttacks[spAttackers[i]] = true;
							}
						}
						
						// sound
						BattleManager.GetInstance().audioSE.Play ( (int)GameDataManager.eSoundSE.Cooperate );
					}
					else
					{
						BattleManager.GetInstance().audioSE.Play ( (int)GameDataManager.eSoundSE.NotCooperate );
					}
				}
				else
				{
					 BattleManager.GetInstance().audioSE.Play ( (int)GameDataManager.eSoundSE.NotCooperate );
				}
				
			}
			
		}
		
		// カードのカーソル更新
		for ( int i = 0; i < 4; ++i )
		{
			// まだ前列のユニットが配置されてないなら
			if ( frontUnits[i] < 0 )
			{
				continue;
			}
			
			BattleUnitCard card = BattleManager.GetInstance().unitCard[i];
			eUnitSpStatus	status = GetUnitSpStatus(i);
			// Combo colour marks an unselected unit whose partner is already selected; a selected
			// unit shows Selected whether or not its combo is complete.
			switch ( status )
			{
			case eUnitSpStatus.NoFriend :
				if ( turnCommands[i] == 1 ) {
					card.SetCursor ( BattleUnitCard.eCursorColor.Selected );
				}
				else {
					card.SetCursor ( BattleUnitCard.eCursorColor.NotSelected );
				}
				break;
			case eUnitSpStatus.NotSelectBoth :
				card.SetCursor ( BattleUnitCard.eCursorColor.NotSelected );
				break;
			case eUnitSpStatus.NotSelectFriend :
				card.SetCursor ( BattleUnitCard.eCursorColor.Selected );
				break;
			case eUnitSpStatus.NotSelectSelf :
				card.SetCursor ( BattleUnitCard.eCursorColor.Combo );
				break;
			case eUnitSpStatus.SelectedBoth :
				card.SetCursor ( BattleUnitCard.eCursorColor.Selected );
				break;
			}
		}
	}

	/*
	 *	指定したユニットカードの連携可能なユニットを配列で返す
	 */
	List<int> SearchSpAttackers( int cardIdx ) 
	{
		// Returns the other front slots whose unit ID is in this unit's specialUnits. It returns
		// null if that list is empty or if fewer slots match than it has entries. Example: {10,
		// 20} with 10 in slot 1 and 20 in slot 3 gives [1, 3]; with 20 absent only one slot
		// matches, so the result is null.
		BattleUnit[]	units = deckData.units;
		BattleUnit unit = units[ frontUnits[cardIdx] ];
		if ( unit.param.specialUnits.Length <= 0 ) return null ;
		
		List<int> attackers = new List<int>( unit.param.specialUnits.Length );
		
		for ( int i = 0; i < 4; ++i )
		{
			// ユニットが配置されてない
			if ( frontUnits[i] < 0 ) continue ;
			// 自分自身なら continue
			if ( cardIdx == i ) continue ;
			// 一致してたらそのindexを改めて返す
			for ( int j = 0; j < unit.param.specialUnits.Length; ++j )
			{
				if ( unit.param.specialUnits[j] == units[frontUnits[i]].param.unitId ) {
					attackers.Add ( i );
					// Each slot is added at most once.
					break ;
				}
			}
		}
		
		// 全てマッチしてなかったら
		if ( attackers.Count < unit.param.specialUnits.Length ) {
			return null;
		}
		return attackers;	
	}
	

	/*
	 *	指定したユニットが連携できるかどうか
	 */
	public eUnitSpStatus GetUnitSpStatus( int cardIdx ) 
	{
		eUnitSpStatus status = eUnitSpStatus.NoFriend;
		
		BattleUnit[] units = deckData.units;
		BattleUnit unit = units[ frontUnits[cardIdx] ];
		int specialUnitNum = unit.param.specialUnits.Length;
		if ( specialUnitNum <= 0 ) return eUnitSpStatus.NoFriend ;
		
		// 0 = 不在, 1 = 未選択, 2 = 選択済み
		int[] checkStatus = new int[unit.param.specialUnits.Length];
		
		// This value is replaced below; only whether it turns into NoFriend matters.
		if ( turnCommands[cardIdx] == 1 ) {
			status = eUnitSpStatus.SelectedBoth;
		}
		else {
			status = eUnitSpStatus.NotSelectSelf;
		}
		
		
		// 配置状況からステータスを割り出す
		
		// 連携検索する回数 = 条件となる連携ユニットID数
		for ( int i = 0; i < specialUnitNum; ++i )
		{
			int specialUnitId = unit.param.specialUnits[i];
			checkStatus[i] = 0;
			
			for ( int j = 0; j < 4; ++j )
			{
				// ユニットが配置されてない
				if ( frontUnits[j] < 0 ) continue ;
				
				// 連携条件を満たしていたら
				if ( specialUnitId == units[frontUnits[j]].param.unitId )
				{
					// 選択中なら成立
					if ( turnCommands[j] == 1 ) {
						// A selected match outranks an unselected one for the same ID, whatever
						// the slot order.
						checkStatus[i] = 2;
					}
					// いない以外で未選択なら、成立を返す為に未選択を保存しておく
					else if ( checkStatus[i] < 1 ) {
						checkStatus[i] = 1;
					}
				}
			}
			
			// 連携なしが残っていたら連携が組めないので抜ける
			if ( checkStatus[i] == 0 ) {
				// A single absent partner ID rules out the combo.
				status = eUnitSpStatus.NoFriend;
				break;
			}
		}
		
		if ( status == eUnitSpStatus.NoFriend ) return eUnitSpStatus.NoFriend;
		
		// 値を返す
		for ( int i = 0; i < specialUnitNum; ++i )
		{
			// 成立を返す
			if ( checkStatus[i] == 2 ) {
				// Example: specialUnits {10, 20}, 10 selected, 20 present but unselected gives
				// checkStatus {2, 1}, so a selected self yields SelectedBoth; one selected partner
				// is enough.
				return ( turnCommands[cardIdx] == 1 ) ? eUnitSpStatus.SelectedBoth : eUnitSpStatus.NotSelectSelf ;
			}
		}
		return ( turnCommands[cardIdx] == 1 ) ? eUnitSpStatus.NotSelectFriend : eUnitSpStatus.NotSelectBoth ;
	}
	



	/// <summary>
	/// Collects the selected cards whose unit has not finished acting, slots 0 to 3 and then the
	/// avatar, and returns null if there are none. The array is sized by turnCommandNum and trimmed
	/// to the number found.
	/// </summary>
	public BattleUnit[] GetAttackUnits ()
	{
		BattleUnit[]	units = deckData.units;
		
		int attackNum = turnCommandNum;
		attackUnits = new BattleUnit[attackNum];
		
		int cnt = 0;
		for ( int	i = 0; i < 5 ; ++i ) {
			if ( turnCommands[i] == 1 ) {
				if ( i != 4 ) {
					if ( ! units[ frontUnits[i] ].isEndAct ) {
						attackUnits[cnt] = units[ frontUnits[i] ];
						cnt++;
					}
				}
				else {
					if ( ! battleAvater.battleUnit.isEndAct ) {
						attackUnits[cnt] = battleAvater.battleUnit;	// アバター
						cnt++;
					}
				}
			}
		}

		if ( cnt == 0 ) {
			return null;
		}
		System.Array.Resize<BattleUnit>(ref attackUnits, cnt);
		
		return attackUnits;
	}
	
	
	// ターン順に回って来るユニットを返す ないならnull
	public BattleUnit GetAttackUnit ()
	{
		// A combo attacker comes first and sets isSpAttack. Otherwise it returns the first
		// selected card in slot order whose unit has not finished acting, or null once every
		// selected unit has acted.
		BattleUnit[]	units = deckData.units;
		
		BattleUnit attackUnit = null;
		// 先ず連携ユニットから
		attackUnit = GetSpAttackUnit();
		if ( attackUnit != null && ! attackUnit.isEndAct ) {
			isSpAttack = true;
			return attackUnit;
		}
		
		// 連携攻撃が無い限り通常攻撃
		isSpAttack = false;
		for ( int	i = 0; i < 5 ; ++i ) {
			if ( turnCommands[i] == 1 ) {
				// 攻撃予定ユニットがいる
				if ( i != 4 ) {
					attackUnit = units[ frontUnits[i] ];
					if ( ! attackUnit.isEndAct ) {
						return attackUnit;
					}
				}
				// アバターなら
				else {
					attackUnit = battleAvater.battleUnit;	// アバター
					if ( ! attackUnit.isEndAct ) {
						return attackUnit;
					}
				}
			}
		}
		
		// 誰もいないのでnull
		return null;
	}
	
	/*
	 *	第一連携アタッカーを返す.
	 */
	BattleUnit	GetSpAttackUnit ()
	{
		BattleUnit unit = null;
		// A selected avatar always counts as a combo attacker and goes ahead of the units.
		if( isAvatarSelect == true && ! battleAvater.battleUnit.isEndAct ){
			return battleAvater.battleUnit;
		}

		for ( int i = 0; i < 4; ++i )
		{
			// Both flags are required, so a slot deselected after its combo formed is skipped.
			if ( spAttacks[i] && turnCommands[i] == 1 ) {
				unit = deckData.units[frontUnits[i]];
				if ( ! unit.isEndAct ) {
					isSpAttack = true;
					return unit;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Puts the avatar at index 0 when selected, then the combo-flagged front units that have not
	/// finished acting. The result is trimmed to spUnitNum, or is null when empty.
	/// </summary>
	public BattleUnit[]	GetSpAttackUnits ()
	{
		BattleUnit[]	sU = new BattleUnit[5];
		spUnitNum = 0;
		
		if ( isAvatarSelect && ! battleAvater.battleUnit.isEndAct ) {
			sU[0] = battleAvater.battleUnit;
			spUnitNum++;
		}
		
		for ( int i = 0; i < 4; ++i )
		{
			if ( spAttacks[i] && turnCommands[i] == 1 && ! deckData.units[frontUnits[i]].isEndAct ) {
				sU[spUnitNum] = deckData.units[frontUnits[i]];
				spUnitNum++;
			}
		}
		
		Debug.Log ( "spUnitNum = " + spUnitNum );
		if ( spUnitNum == 0 ) {
			return null;
		}
		System.Array.Resize<BattleUnit>(ref sU, spUnitNum );
		
		return sU;
	}
	
	// 防御ターゲットの配列を返す
	public BattleUnit[] GetTargetUnits()
	{ 
		// The avatar is always at index 0, followed by the selected front units in slot order. The
		// initial size min(restUnitNum, 4) + 1 is only a cap. Example: restUnitNum 6 with slots 0
		// and 2 selected starts at 5 and is trimmed to 3.
		BattleUnit[]	units = deckData.units;

		// 防御側表示というか ターゲットにされる隊数　アバター自体は1隊
		targetUnits = new BattleUnit[ restUnitNum < 4 ? restUnitNum + 1 : (4 + 1)];
		
		// 最初はアバター
		targetUnits[0] = battleAvater.battleUnit;
		
		// その他のユニットについて
		int cnt = 1;
		for ( int i = 0; i < 4; ++i ) {
			// ユニットが存在して 攻撃コマンドが選択してあるなら、つまり戦っているユニットなら
			if ( frontUnits[i] >= 0 && turnCommands[i] == 1 ) {
				// ターゲットの配列に代入
				targetUnits[cnt] = units[frontUnits[i]];
				cnt++;
			}
		}
		// アクティブなユニット数に合わせる
		System.Array.Resize<BattleUnit>(ref targetUnits, cnt);
		
		return targetUnits;
	}

	public BattleUnit[] GetAttackUnitsEnemy ()
	{
		return GetAttackUnits();
	}

	/// <summary>
	/// Marks the enemy's attackers by writing turnCommands and turnCommandNum directly, the state
	/// that player clicks would otherwise set.
	/// </summary>
	public void	EnemyAISelectUnits( int turnNum ) {
		BattleUnit[]	units = deckData.units;
		
		int attackableUnitNum = 0;
		// アバターは防御専用なのでいつでも攻撃
		if ( ! battleAvater.battleUnit.isEndAct && BattleEntrance.battleType != BattleDef.eBattleType.Tutorial ) {
			isAvatarSelect = true;
			isSpAttack = true;
		}
		
		for ( int i = 0; i < 4; ++i ) {
			if ( frontUnits[i] >= 0 ) {
				attackableUnitNum++;
			}
		}
		Debug.Log ("attackableUnitNum = " + attackableUnitNum );
		
		int	attackUnitNum;
		// Integer division. With restUnitNum 6, turnNum 0 gives 1 + 6/3 = 3 and turnNum 1 gives 4;
		// turnNum 2 gives 7, which is then capped to the occupied front slots. turnNum must differ
		// from 3.
		attackUnitNum = 1 + restUnitNum / ( 3 - turnNum );
		if ( attackUnitNum > attackableUnitNum ) {
			attackUnitNum = attackableUnitNum;
		}
		
		Debug.Log ("attackUnitNum = " + attackUnitNum );

		if ( isAvatarSelect ) {
			// The avatar's place is added on top, so it does not reduce the number of units
			// chosen.
			attackUnitNum++;
		}
		if ( attackUnitNum == 0 ) {
			return ;
		}
		
		attackUnits = new BattleUnit[attackUnitNum];

		int num = 0;
		if ( isAvatarSelect ) {
			attackUnits[0] = battleAvater.battleUnit;
			
			turnCommands[4] = 1;
			turnCommandNum++;
			
			num++;
		}
		// Occupied slots are taken in order until the array is full; when the avatar holds index
		// 0, num starts at 1.
		for ( int i = 0; i < 4; ++i ) {
			if ( frontUnits[i] >= 0 ) {
				attackUnits[num] = units[frontUnits[i]];
			
				turnCommands[i] = 1;
				turnCommandNum++;
				
				num++;
				if ( num == attackUnitNum ) {
					break;
				}
			}
		}
		
		Debug.Log ("attackUnits = " + attackUnits.Length );
	}
		
	// 攻撃ユニットたちを前に出す
	public void SlideInSelectUnits () {
		
		for ( int i = 0; i < 4; ++i ) {
			if ( frontUnits[i] >= 0 && turnCommands[i] == 1 ) {
				deckData.units[frontUnits[i]].SlideIn();
			}
		}
	}
	
	public void SlideOutSelectUnits () {
		for ( int i = 0; i < 4; ++i ) {
			if ( frontUnits[i] >= 0 && turnCommands[i] == 1 ) {
				deckData.units[frontUnits[i]].SlideOut();
			}
		}
	}
	
	// １隊以上が存在してるなら true
	public bool IsUnitActive () {
		// Only front slots are checked; reserve units stay inactive until TurnUpdate brings them
		// forward.
		for ( int i = 0; i < 4; ++i ) {
			if ( frontUnits[i] >= 0 && deckData.units[frontUnits[i]].gameObject.active == true ) {
				return true;
			}
		}
		return false;
	}
	
	// ダメージのぴゅっと飛ばすローカル座標を指定するメソッド
	public void SetDamagePos (){
		// Index i doubles as the damage display position, so the avatar always gets 0.
		BattleUnit[] targets = GetTargetUnits();
		
		for ( int i = 0; i < targets.Length; ++i ) {
			targets[i].SetDamagePos( i );
		}
	}
	
	public void RetDamagePos () {
		// Rebuilds the target list, so it matches SetDamagePos only if selections and restUnitNum
		// have not changed in between.
		BattleUnit[] targets = GetTargetUnits();
		
		for ( int i = 0; i < targets.Length; ++i ) {
			targets[i].RetDamagePos();
		}
	}
}
