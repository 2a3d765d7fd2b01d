/*
 * Sends a training request for a base unit and its material units and, on success, stores the
 * server's results and applies them to the player's coin and that unit. StartTraining does not
 * wait; callers poll IsStartTrainingFinish and then read the getters. A failure shows an error
 * dialog whose retry resends the same request.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// ユニット強化合成 : ベースユニットに素材ユニットを合成する (コントロールIDで指定)
/// </summary>
public class DB_UnitTraining : MonoBehaviour
{
	private DB_Download dbDownload = new DB_Download();

	private int		needCoin;		// 消費したコイン
	private int		level;			// 強化後のレベル
	private int		addExp;			// 加算EXP
	private float	levelExp;		// 強化後のlevel対応Exp
	private float	lastLevelExp;	// 強化前のlevel対応Exp
	private int		baseCtrlID;		// 強化するユニット

	public void StartTraining(int baseCtrlID, int[] foodCtrlIDs)
	{
		// Kept for the success handler, which updates the unit of the latest StartTraining call.
		this.baseCtrlID = baseCtrlID;
		Hashtable hashTable = new Hashtable();
		hashTable.Add("controlID", baseCtrlID);
		hashTable.Add("foodControlID", foodCtrlIDs);
		string urlStr = defineURL.GANG_UNITREINFORCE_PLAY;
		dbDownload.DLStart(urlStr, hashTable, StartTrainingEndSuccess, StartTrainingEndFailure);
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public void StartTrainingEndSuccess(Hashtable hashTbl)
	{
		Debug.Log("**** DB_UnitTraining : StartTraining EndSuccess ****");
		Hashtable data = (Hashtable)hashTbl["returnData"];
		// Values go through ToString and Parse, so they may arrive as numbers or strings.
		needCoin		= int.Parse(data["needCoin"].ToString());
		level			= int.Parse(data["level"].ToString());
		addExp			= int.Parse(data["addExp"].ToString());
		levelExp		= float.Parse(data["levelExp"].ToString());
		lastLevelExp	= float.Parse(data["lastLevelExp"].ToString());

		// コインを払い, ユニットのレベルを上げる
		GameResData.AddCoin(-needCoin);
		GameResData.BattleUnitData unit = GameResData.battleUnitData[baseCtrlID];
		unit.level		= level;
		// Level and levelExp are replaced but exp grows by addExp; lastLevelExp is only kept for
		// GetLastLevelExp.
		unit.exp		+= addExp;
		unit.levelExp	= levelExp;
	}

	public void StartTrainingEndFailure(int errCode)
	{
		Debug.Log("!!!! DB_UnitTraining : StartTraining EndFailure !!!! errCode = " + errCode);
		dbDownload.ShowErrorDialog(errCode, StartTrainingRetryStart);
	}

	public void StartTrainingRetryStart()
	{
		dbDownload.RetryInit();
		StartCoroutine(dbDownload.CountTimeout());
		StartCoroutine(dbDownload.DLMain());
	}

	public bool IsStartTrainingFinish()
	{
		return dbDownload.IsFinishSuccess();
	}

	public int GetNeedCoin()
	{
		return needCoin;
	}

	public int GetLevel()
	{
		return level;
	}

	public int GetAddExp()
	{
		return addExp;
	}

	public float GetLevelExp()
	{
		return levelExp;
	}

	public float GetLastLevelExp()
	{
		return lastLevelExp;
	}
}
