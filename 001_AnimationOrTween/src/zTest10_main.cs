/*
 * Test component for a Dialog: Start registers three logging callbacks with it, and the left arrow
 * opens it. The other arrow keys do nothing, and the click methods only log.
 */
using UnityEngine;
using System.Collections;

	public class zTest10_main : MonoBehaviour {
		public Dialog dialog;
		
		public delegate void DelFuncSuc(Hashtable hashTbl);
		public DelFuncSuc	delFuncSuccess;
	    public delegate void DelFuncFai(int errCode);
		public DelFuncFai	delFuncFailure;
		
		// Use this for initialization
		void Start ()
		{
	        // Start runs before the first Update, so the callbacks are registered before the left
	        // arrow can open the dialog.
	        dialog.Init( 5, ShortenOK, ShortenCancel, UnableOK, null );
		}

		// Update is called once per frame
		void Update ()
		{
			if(Input.GetKeyDown(KeyCode.LeftArrow))
			{
				dialog.Open(true);
			}
			if(Input.GetKeyDown(KeyCode.RightArrow))
			{
			}
			if(Input.GetKeyDown(KeyCode.UpArrow))
			{
			}
			if(Input.GetKeyDown(KeyCode.DownArrow))
			{
			}
		}
		
	    public void ClickLbtn()
		{
			Debug.Log ("ClickL");
		}
		
	    public void ClickRbtn()
		{
			Debug.Log ("ClickR");
		}
		
	    public void ClickClosebtn()
		{
			Debug.Log ("ClickClose");
		}
		
		public void ShortenOK()
		{
			Debug.Log ("ShortenOK");
		}
		
		public void ShortenCancel()
		{
			Debug.Log ("ShortenCancel");
		}
		
		public void UnableOK()
		{
			Debug.Log ("UnableOK");
		}
		
	}
