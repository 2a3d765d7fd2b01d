/*
 * Wraps a DBAccess_Mafia created in Start. Both finish checks return its single IsFinish, so
 * download and upload share one completion flag, and they can only be called after Start has run.
 * The failure handlers only log the error code.
 */
using System.Collections;
using UnityEngine;

public class DB_AvaterSub : MonoBehaviour
{
	#region private members
	private DBAccess_Mafia dbAccessMafia;
	#endregion

	#region public method
	// GET処理失敗の時
	public void DownloadEndFailure(int errCode)
	{
		Debug.Log ("!!!! DB_MafiaData : Download EndFailure !!!! errCode = " + errCode);
	}

	// GET処理終了の確認
	public bool IsDownloadFinish()
	{
		return (this.dbAccessMafia.IsFinish());
	}
	
	// POST処理失敗の時
	public void UploadEndFailure(int errCode)
	{
		Debug.Log ("!!!! DB_MafiaData : Upload EndFailure !!!!! errCode = " + errCode);
	}
	
	// POST処理終了の確認
	public bool IsUploadFinish()
    {
		return this.dbAccessMafia.IsFinish();
	}
	#endregion
	#region private method
	/// <summary>
	/// Returns -1 when the key is missing or its value does not parse, which cannot be told apart
	/// from a stored -1.
	/// </summary>
	private int IntParse(Hashtable h, string key)
    {
        int ret;
        try
        {
            ret =  int.Parse(h[key].ToString());
        }
        catch (System.Exception e)
        {
            Debug.Log(key + " " +  e.ToString());
            return (-1);
        }
        return ret;
    }

    private float FloatParse(Hashtable h, string key) {

        float ret;
        try
        {
            ret =  float.Parse(h[key].ToString());
        }
        catch (System.Exception e)
        {
            Debug.Log(key + " " +  e.ToString());
            return (-1);
        }
        return ret;
    }
#endregion

    void Start () {
		this.dbAccessMafia = new DBAccess_Mafia ();
	}
}
