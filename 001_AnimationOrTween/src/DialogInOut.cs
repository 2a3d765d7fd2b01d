/*
 * Slides a dialog window in and out and fades its backdrop, driven by a step value that Update
 * advances each frame. InStart and SetOn enter step 10, which sends the optional open message and
 * then counts timecount down to 0 at step 20, the shown state. OutStart and SetOff enter step 30,
 * which counts timecount up to InOutTerm, hides the window, disables the backdrop collider, sends
 * the optional close message and stops at step 0. UpdateWindowPos turns timecount into the
 * window's height, so both directions share one position formula.
 */
using UnityEngine;

public class DialogInOut : MonoBehaviour 
{
	public GameObject goBack;
	public GameObject goWindow;
	static float InOutTerm = 0.5f;
	private int step;
	private float timecount;
	public GameObject SendMessageObj;
	public string SendOnColseFunc;
	public string SendOnOpenFunc;
	public AudioClip WindowMovSE;
	
	/// <summary>
	/// Starting at step 30 with a full timecount makes the first Update finish a close at once:
	/// window hidden, step 0, and the close message sent if one is set.
	/// </summary>
	private void Start ()
	{
	  BoxCollider box = goBack.GetComponent<BoxCollider>();
	  if(box){
			box.enabled = false;		
		}
		else{
			
		}
		timecount = InOutTerm;
		step = 30;
		
	}

	private void Update ()
	{
		switch(step){
			case 0:	
				break;
			case 10:
				step=11;
				break;
			case 11:
				if(SendMessageObj != null && string.IsNullOrEmpty(SendOnOpenFunc) == false){
					SendMessageObj.SendMessage(SendOnOpenFunc, SendMessageOptions.RequireReceiver);
				}
				step=12;
				break;
			case 12:
				if(timecount>0){
					timecount-=Time.deltaTime;
				}
				if(timecount<=0){
					timecount = 0;
					step=20;
					SetWindowItemCollider(true);
				}				
				UpdateWindowPos();
				break;
			case 20:
				break;

			case 30:
				if(timecount<InOutTerm){
					timecount+=Time.deltaTime;
				}				
				if(timecount>=InOutTerm){
					timecount = InOutTerm;
					goWindow.SetActiveRecursively(false);
					BoxCollider box = goBack.GetComponent<BoxCollider>();
					if(box){
						box.enabled = false;
					}
					else{
					}						
					step=0;
					
					if(SendMessageObj != null && string.IsNullOrEmpty(SendOnColseFunc) == false){
						SendMessageObj.SendMessage(SendOnColseFunc, SendMessageOptions.RequireReceiver);
					}

				}
				UpdateWindowPos();		
				break;
		}		
	}

	private void UpdateWindowPos()
	{
		// y runs from 0 when open to 1000 when closed; at timecount 0.25 it is 1000*0.25/0.5 =
		// 500. Above 0.49 the window is also shifted 99999 on x and y, out of view.
		float y = 1000.0f*timecount/InOutTerm;	
		float windowPositionOffset;
		if(timecount > (InOutTerm-0.01f)){
			windowPositionOffset = 99999f;
		}
		else{
			windowPositionOffset = 0;
		}
		goWindow.transform.localPosition = new Vector3(0.0f+windowPositionOffset,y+windowPositionOffset,0.0f);
	}

	public void InStart()
	{
		TweenColor.Begin(goBack, InOutTerm, new Color(0.0f, 0.0f, 0.0f, 0.5f));
		goWindow.SetActiveRecursively(true);
		SetWindowItemCollider(false);

		if(WindowMovSE != null){
			NGUITools.PlaySound(WindowMovSE);
		}
		
		goBack.SetActiveRecursively(true);
		BoxCollider box = goBack.GetComponent<BoxCollider>();
		if(box){
			box.enabled = true;
		}
		else{			
			
		}
		// Step 10 waits one frame, step 11 sends the open message, and step 12 counts down from
		// whatever timecount holds.
		step=10;		
	}
	
	/// <summary>
	/// The step is left unchanged here, so IsOn and IsOff still report the state from before the
	/// call; OutFast behaves the same way.
	/// </summary>
	public void InFast()
	{
		UISprite sprite = goBack.GetComponent<UISprite>();
		sprite.color = new Color(0.0f, 0.0f, 0.0f, 0.5f);
		goWindow.SetActiveRecursively(true);
		SetWindowItemCollider(true);
		
		Vector3 p = goWindow.transform.localPosition;
		p = new Vector3(0.0f,0.0f,0.0f);
		goWindow.transform.localPosition = p;
		
		goBack.SetActiveRecursively(true);
		BoxCollider box = goBack.GetComponent<BoxCollider>();
		if(box){
			box.enabled = true;
		}
		else{
			
		}
		
	}

	public void OutStart()
	{
		TweenColor.Begin(goBack, InOutTerm, new Color(0.0f, 0.0f, 0.0f, 0.0f));
		SetWindowItemCollider(false);
		step = 30;
	}
	
	public void OutFast()
	{	
		SetWindowItemCollider(false);
		goWindow.SetActiveRecursively(false);
		goBack.SetActiveRecursively(false);
		BoxCollider box = goBack.GetComponent<BoxCollider>();
		if(box){
			box.enabled = false;
		}
		else{
			
		}
		
		timecount = InOutTerm;
		UpdateWindowPos();
	}
	
	private void OnCloseBtn ()
	{
		OutStart();
	}
	
	/// <summary>
	/// Calling Update directly finishes the close within this call, so IsOff is true on return.
	/// </summary>
	public void SetOff ()
	{
		step = 30;
		timecount = InOutTerm;
		Update();
	}

	public void SetOn ()
	{
		goWindow.SetActiveRecursively(true);
		SetWindowItemCollider(true);

		step = 10;
		// With timecount at 0, step 12 ends on its first pass. This call moves to step 11, the
		// next frame sends the open message, and IsOn becomes true the frame after that.
		timecount = 0;
		Update();
	}

	public bool IsOn ()
	{	   
		return ( step == 20 );
	}

	public bool IsOff ()
	{	   
		return ( step == 0 );
	}	
	
	public void SetWindowItemCollider(bool OnOff)
	{
	}
}
