/*
 * Validates and slices an index-resource blob that begins with a table of 32-bit offsets, one per
 * entry plus a final end offset, followed by the entry bytes. Entry i spans from offset i up to
 * offset i+1.
 */
using UnityEngine;

public class IdxResReader{
       	private byte[] m_bin = null;
       	public bool Initialize( byte[] bin )
       	{
    		m_bin = bin;
    		
    		if( m_bin.Length < 4 ){
    			return false;
    		}
    		
    		// SIC:idxファイル
    		// [ POFS data_0, POFS data_1,..., POFS data_last, POFS eof ]
    		int firstData = System.BitConverter.ToInt32( m_bin, 0 );
    		// The first offset also marks where the table ends, so it must be at least 4 and lie
    		// inside the blob. The table's last slot must then equal the blob length.
    		if( firstData < 4 ){
    			return false;
    		}
    		if( firstData >= m_bin.Length ){
    			return false;
    		}
    		
    		// 整合性検査
    		if( System.BitConverter.ToInt32( m_bin, firstData - 4 ) != m_bin.Length ){
    			return false;
    		}
    		
    		return true;
    	}

    	// データの個数を返す
    	public int GetDataNum(){
    		// headオフセットにデータの個数情報が入っている
    		int headOfs = System.BitConverter.ToInt32( m_bin, 0 );
    		// C# intの自動切り捨て処理によって、データ数が切り捨てた個数に近い数になる
    		return  headOfs / 4 - 1;// ポインタを計算に入れて-1;
    	}

    	// 指定したデータを返す
    	public byte[] GetData( int dataId ){
    		// データをスタートポインタから終点ポインタのデータを返す
    		int start = System.BitConverter.ToInt32( m_bin, dataId * 4 );
    		// The next slot serves as the end, so for example a first offset of 12 means three
    		// slots and two entries.
    		int end = System.BitConverter.ToInt32( m_bin, (dataId + 1 ) * 4 );

    		int length = end - start;

    		byte[] ret = new byte[ length ];
    		for( int i = 0; i < length; i++ ){
    			ret[ i ] = m_bin[ start + i ];
    		}
 
    		return ret;
    	}
}
