/*
 * Reads a table of fixed-size records packed into an index-resource blob through IdxResReader.
 * Initialize splits the blob's entries into a header entry, one group of record entries and one
 * group per string column. The getters then read a member at index*structSize+memberOffset inside
 * a record entry. A string member holds an offset that GetAsString turns into a position inside
 * the matching string entry. Initialize must succeed before any getter is called.
 */
using UnityEngine;
using System.Text;
using System;

public class IdxResExcelReader
{
	private byte[] m_bin = null;
	private byte[] m_head = null;
	private byte[][][] m_datas = null;
	private int m_dataNum = 0;
	private int m_structSize = 0;

	private IdxResReader m_ir = new IdxResReader();

	public bool Initialize( byte[] bin, int structSize ){
	
		m_bin = bin;
		m_structSize = structSize;
		
		if( !m_ir.Initialize( m_bin ) ){
			return false;
		}
		
		int num  = m_ir.GetDataNum();
		
		if(num < 2){
			return false;
		}
		
		m_head = m_ir.GetData(0);
		
		// The first two header bytes hold the number of string columns. The Int16 values after
		// them are those columns' member offsets.
		Int16 strNum = BitConverter.ToInt16( m_head, 0 );
		
		// The entries after the header must split evenly into 1+strNum groups. For example, 9
		// entries with 2 string columns give 3 rows per group, while 8 entries fail.
		if( ( num - 1 ) % ( 1 + strNum ) != 0 )
		{
			return false;
		}
		
		// データ数計算
		m_dataNum = (num - 1) / ( 1 + strNum );

		// データ構造を初期化
		m_datas = new byte[(1+strNum)][][];
		for( int i = 0; i < m_datas.Length; i++ )
		{
			m_datas[i] = new byte[m_dataNum][];
		}
		
		int dataId = 1;
		
		// Entries are taken group by group: all record entries first, then all entries for string
		// column 0, and so on. So m_datas[j][i] is row i of group j.
		for(int j = 0; j < (1+strNum); j++){
	
			for( int i = 0; i < m_dataNum; i++ )
			{
				m_datas[j][i] = m_ir.GetData( dataId );
				// Only record entries must be a whole number of structs long; string entries may
				// have any length.
				if( j == 0 && ( m_datas[j][i].Length % m_structSize ) != 0 )
				{
					return false;
				}
				dataId++;
			}
		}
		
		return true;
	}
	
	// IDが対応している項目のスロットの数を返す
	public int GetSlotNum( int id )
	{
		return m_datas[0][id].Length / m_structSize;
	}

	// 整数値としてデータを取得する
	public int GetAsInt( int id, int index, int memberOffset )
	{
		return BitConverter.ToInt32( m_datas[0][id], index*m_structSize+memberOffset );
	}

	// 浮動小数として取得する
	public float GetAsFloat( int id, int index, int memberOffset )
	{
		return BitConverter.ToSingle( m_datas[0][id], index*m_structSize+memberOffset );
	}

	// ブール値として取得する
	public bool GetAsBool( int id, int index, int memberOffset )
	{
		return BitConverter.ToBoolean( m_datas[0][id], index*m_structSize+memberOffset);
	}
	
	// 文字列としてデータを取得する
	public string GetAsString( int id, int index, int memberOffset )
	{
		
		// Finds which string column memberOffset belongs to by matching it against the header's
		// offset list.
		Int16 strNum = BitConverter.ToInt16( m_head, 0 );
		
		int strId = 0;
		
		for(strId = 0; strId < strNum; strId++){
		
			Int16 data = BitConverter.ToInt16( m_head, (1 + strId) * 2);
			if(data == memberOffset){
				break;
			}
		}
		
		string retStr = null;
		
		// Stored offsets are relative to slot 0's offset, so the difference is a position in
		// 16-bit units within the column entry. For example, offsets 120 and 125 give unit 5,
		// which is byte 10.
		int startIndex = GetAsInt(id, 0, memberOffset);
		int offset = GetAsInt( id, index, memberOffset );
		
		offset -= startIndex;
		
		byte[] strData = m_datas[ (1 + strId) ][ id ];
		
		// 文字の長さを計算
		int strLength = 0;
		// Counts 16-bit units up to the zero terminator, which is not included in the length.
		for( strLength = 0; BitConverter.ToInt16( strData, offset * 2 + strLength * 2 ) != 0; strLength++ );
		// 終端部分の0x0000を計算に入れない
		
		byte[] lsBinary = new byte[strLength*2];
		for( int i = 0; i < lsBinary.Length / 2; i++ )
		{
			// Swaps each byte pair so that little-endian UTF-16 source bytes decode correctly with
			// BigEndianUnicode.
			lsBinary[i*2] = strData[offset*2+i*2+1];
			lsBinary[i*2+1] = strData[offset*2+i*2];
		}
		
		retStr = System.Text.Encoding.BigEndianUnicode.GetString(lsBinary);
		
		return retStr;
	}
	// 文字列のおかしい文字を削除した文字列を返す
	public string GetAsStringEx( int id, int index, int memberOffset, bool ignoreSpace, bool ignoreEnter , bool asSingleFont ){
		
		string retStr = GetAsString(id, index, memberOffset);
	
		if( ignoreSpace ){
			retStr = retStr.Replace( "　" , string.Empty );
			retStr = retStr.Replace( " " , string.Empty );
		}
		
		if(ignoreEnter){
			retStr = retStr.Replace( "\n" , string.Empty );
		}
		
		// With asSingleFont, only the second character is kept; a string of one character is
		// returned unchanged.
		if( asSingleFont && retStr.Length > 1 ){
			retStr = retStr.Substring(1 , 1 );
		}
		
		return retStr;
	}
}
