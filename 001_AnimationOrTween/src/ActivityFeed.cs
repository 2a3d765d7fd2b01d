/*
 * Runs a scrolling news ticker built from the activity feed. Start polls DB_ActivityFeed
 * immediately and then every 60 seconds, and DownSuccess joins the downloaded messages into one
 * string. Update slides the label left each frame and only swaps in the newest string when the
 * label has scrolled fully off the left edge. A menu state of REVOLVER opens the panel and any
 * other state closes it, through MenuAction when one is assigned.
 */
using UnityEngine;

public class ActivityFeed : MonoBehaviour
{
	public MenuAction	menuAction	= null;
	public UILabel		labelText	= null;

	private bool				mOpen			= false;
	private DB_ActivityFeed		mDB_ActivityFeed;
	/// <summary>
	/// Latest joined feed text; it stays null until the first download succeeds, and Update does
	/// not scroll before then.
	/// </summary>
	private string				mText			= null;

	public float		speed	= 60f;
	
	//----
	//----------------------------------------------------
	void Awake()
	{
		mDB_ActivityFeed	= MenuTools.FindObject< DB_ActivityFeed >();		
	}	
	// Use this for initialization
	void Start()
	{
		// The first call runs at once and later calls follow every 60 seconds until OnEntryLoading
		// cancels them.
		InvokeRepeating( "DownActivityFeed", 0.0f, 60 );
	}
	//----------------------------------------------------
	void Update()
	{
		// move text
		if( mText != null )
		{
			Vector3 pos	= labelText.transform.localPosition;
			float moveX	= pos.x;
			
			// With speed 60 and a 0.5 second frame, the label moves 30 units left.
			moveX	-= speed * Time.deltaTime;
			// Width is relativeSize times scale, so the wrap fires only once the label's right
			// edge is past LEFT_X, not its left edge.
			if( ( moveX + labelText.relativeSize.x*labelText.transform.localScale.x ) < DefineSize.LEFT_X )
			{
				// New text is applied only at the wrap point, so a refreshed feed never replaces
				// the message halfway across the screen.
				moveX		= DefineSize.RIGHT_X;
				labelText.text	= mText;
			}
			
			pos.x = moveX;
			labelText.transform.localPosition	= pos;
		}
	}
	
	//----------------------------------------------------
	void MesChangeMenuState( MenuState.State state )
	{
		switch( state )
		{
		case MenuState.State.REVOLVER:
			Open();
			break;
			
		default:
			Close();
			break;
		}
	}
	//----------------------------------------------------
	void Open()
	{
		// Guards against reopening, which would restart the open animation.
		if( mOpen )
		{
			return;
		}
		
		mOpen = true;		
		MenuTools.SetActive( transform, true, true, false );
		
		if( menuAction != null )
		{
			menuAction.Open( OpenFinish );
		}
		else
		{
			OpenFinish();
		}
	}
	void OpenFinish()
	{
	}

	//----------------------------------------------------
	void Close()
	{
		if( !mOpen )
		{
			return;
		}
		
		mOpen = false;
		
		if( menuAction != null )
		{
			menuAction.Close( CloseFinish );
		}
		else
		{
			CloseFinish();
		}
	}
	void CloseFinish()
	{
		MenuTools.SetActive( transform, false, true, false );
	}
	
	//----------------------------------------------------
	void DownActivityFeed()
	{
		if( mDB_ActivityFeed != null )
		{
			StartCoroutine( mDB_ActivityFeed.DownActivity( DownSuccess ) );
		}
	}
	
	//----------------------------------------------------
	void OnEntryLoading()
	{
		Debug.Log( "call ActivityFeed.OnEntryLoading" );
		// Stops the 60 second polling once this entry starts loading.
		CancelInvoke( "DownActivityFeed" );
	}
		
	//----------------------------------------------------
	void DownSuccess()
	{
		if( mDB_ActivityFeed != null )
		{
			string text	= string.Empty;
			foreach( DB_ActivityFeed.ActivityData data in mDB_ActivityFeed.list )
			{
				text	+= data.message + "     ";
			}
			// Only the first successful download writes the label directly. Later text waits in
			// mText until Update wraps the label.
			if( mText == null )
			{
				labelText.text	= text;
			}
			mText = text;
		}
	}	
}
