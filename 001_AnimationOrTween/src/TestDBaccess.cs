/*
 * Test component that sends sample building data through a DB_Download coroutine and logs the
 * result. Both DBAccessSet overloads fill a fresh table, call DLStart and then DLMain on the same
 * DB_Download, and route replies to Success or Failure.
 */
using UnityEngine;
using System.Collections;

public class TestDBaccess : MonoBehaviour
{
	public	DB_DeckData	dbDeckData;
	
	DB_Download					dbDownload		 = new DB_Download();
	
	// --------------------------------------------------

	void Start()
	{
	}

	/// <summary>
	/// Uses the fixed stock-start URL and four sample fields.
	/// </summary>
	public void DBAccessSet()
	{
		Hashtable	hashTbl = new Hashtable();
		
		hashTbl.Clear();
				
		hashTbl.Add( "buildingType"		, 1 );
		hashTbl.Add( "posX"		, 120 );
		hashTbl.Add( "posY"		, 135 );
		hashTbl.Add( "isBuy"	, 0 );
		
		string	url	= defineURL.GANG_RESOURCE_STOCK_START;

		dbDownload.DLStart( url, hashTbl, Success, Failure );
		StartCoroutine(dbDownload.DLMain());

	}
	
	// --------------------------------------------------
	
		// Update is called once per frame
	void Update () {
	}
	
	// --------------------------------------------------
	
	public void DBAccessSet( string urlStr )
	{
		// Same flow as the parameterless overload, but with a URL supplied by the caller and three
		// fields.
		Hashtable	hashTbl = new Hashtable();
		
		hashTbl.Clear();
				
		hashTbl.Add( "posX"		, 2 );
		hashTbl.Add( "posY"		, 4 );
		hashTbl.Add( "buildingType"		, 0 );
		
		dbDownload.DLStart( urlStr, hashTbl, Success, Failure );
		StartCoroutine(dbDownload.DLMain());
	}
	
	// --------------------------------------------------

	
	public void Success( Hashtable hashTbl )
	{
		Debug.Log("oooo End Success oooo");
	}

	public void Failure( int errCode )
	{
		Debug.Log("xxxx End Failure xxxx errCode = "+errCode);
	}



}
