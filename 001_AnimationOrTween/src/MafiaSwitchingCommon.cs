/*
 * Looks up mafia-dependent and language-dependent texts in a table loaded lazily from a resource
 * file, and builds rank suffixes. The mafia flag comes from the player's own data, or from
 * comparing a level against MafiaRankUpLevel. SendMessageLocalize passes that flag to every object
 * in a hierarchy.
 */
using UnityEngine;

public class MafiaSwitchingCommon : MonoBehaviour
{
    static private IdxResExcelReader	idxResText = null;

    // 初期化
    static public void Init()
    {
        if( idxResText == null )
        {
            TextAsset txt = Resources.Load( "IdxResData/SwitchingText_MafiaMenu" ) as TextAsset;
            byte[] bs = txt.bytes;

		    idxResText = new IdxResExcelReader();
		    idxResText.Initialize( bs , 20 );
        }
    }
    /// <summary>
    /// 切り替え文言データ取得
    /// </summary>
    static public string GetSwitchingData( string key , bool isMyMafia , int level )
    {
		bool isMafiaFlag = isMyMafia ? GameResData.mafiaData.isMafia : ( level >= GameResData.MafiaData.MafiaRankUpLevel );

        if( idxResText == null ) Init();

        // A linear search on column 0 of sheet 0; if the key is not found, slotVal stays 0 and the
        // first row's text is returned.
        int slotNum = idxResText.GetSlotNum(0);
        int slotVal = 0;

        for ( int i = 0 ; i < slotNum ; i++ )
        {
            if ( idxResText.GetAsString( 0 , i , 0 ) == key )
            {
                slotVal = i;
                break;
            }
        }

        // The column is 4, plus 4 when mafia, plus 8 when language is 1. For example, a mafia
        // player on language 1 reads column 16.
        int elementNum = 4;
        elementNum = isMafiaFlag ? elementNum + 4 : elementNum;
		elementNum = Define.language == 1 ? elementNum + 8 : elementNum;

		return idxResText.GetAsString( 0 , slotVal , elementNum );
    }

    static public string GetSwitchingPost( int postId , bool isMyMafia , int level )
    {
		string keyString = postId == 1 ? "Boss" : "UnderBoss";
		return GetSwitchingData( keyString , isMyMafia ,level );
    }

	static public string GetSwichingRankOpt( int nowRank )
	{
		string rankOpt = "位";

		if( Define.language == 1 )
		{
			// Example: for rank 112, ten is 1 and one is 2, giving "th"; for rank 22 it gives
			// "nd".
			int ten = ( nowRank / 10 ) % 10;
			int one = nowRank % 10;

			switch( one )
			{
			case 1:		rankOpt = ( ten != 1 ) ? "st" : "th";	break;
			case 2:		rankOpt = ( ten != 1 ) ? "nd" : "th";	break;
			case 3:		rankOpt = ( ten != 1 ) ? "rd" : "th";	break;
			default:	rankOpt = "th";	break;
			}
		}

		return rankOpt;
	}


	// 再帰的に呼び出す
	static public void SendMessageLocalize( Transform t , bool isMyMafia , int mafiaLevel )
	{
		if( isMyMafia )
			SendMessageLocalize( t , GameResData.mafiaData.isMafia );
		else
			SendMessageLocalize( t , mafiaLevel >= GameResData.MafiaData.MafiaRankUpLevel );
		
	}

	static public void SendMessageLocalize( Transform t , bool isMafia )
	{
		// DontRequireReceiver lets objects without an OnLocalizeForce handler pass silently;
		// children are then visited depth-first.
		t.SendMessage( "OnLocalizeForce" , isMafia , SendMessageOptions.DontRequireReceiver );
		
		for( int i = 0 ; i < t.GetChildCount() ; i ++ )
		{
			SendMessageLocalize( t.GetChild(i) , isMafia );
		}
	}
}
