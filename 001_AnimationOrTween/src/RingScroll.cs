/*
 * Lays out Items evenly on a circle around this object and lets the user turn the ring by dragging
 * vertically with Fire1 inside a band around the radius. Update turns pointer motion into
 * currentAngle and clamps it to LimitAngle. On release it moves the ring over eight frames to the
 * nearest slot and ignores input until it arrives. SetPosItems places the items from currentAngle,
 * holding the drawing on a slot when close to it. Start can pin the parent to a screen corner,
 * then resets the angle.
 */
using UnityEngine;

public class RingScroll : MonoBehaviour
{
	/// <summary>
	/// The remaining snap distance is divided by this, so a snap is spread over about eight frames.
	/// </summary>
	private const float rotFrame = 8.0f;	// フレーム数

	public bool					Scroll;	
	public GameObject []		Items = new	GameObject[0];
	public float				radius;
	public float				colliderSize;
	public float				spaceAngle = 0f;
	public float				startAngle;
	public float				LimitAngle;
	public float				rotatePlay;
	
	private float				currentAngle;
	private float				deltaAngle;
	private float				rotStart;
	private float				rotVolume;
	private float				rotSpeed;
	private int					rotDir;
	private bool				isInput;
	private Vector3				StartPos;
	/// <summary>
	/// Set by SetPosItems when the ring leaves a slot's snap zone and cleared by PlaySE, so the
	/// clip plays once per slot reached.
	/// </summary>
	private bool				isAudio;
	
	public enum E_SetDir
	{
		eSetDir_Right,
		eSetDir_Left,
	}
	public E_SetDir				setdir;

	public Camera				UICamera;

	public bool					Anchor;
	public enum E_Anchor
	{
		eAnchor_LeftUp,
		eAnchor_LeftDown,
		eAnchor_RightUp,
		eAnchor_RightDown,
	};
	public E_Anchor				anchortype;
	public Vector2				Offset;
	public bool					ParentTrans;

	public bool					isLimitUp;
	public float				LimitUpPos;

	public float CurrentAngle
	{
		get{ return this.currentAngle; }
	}

	// Use this for initialization
	void Start()
	{
		// アンカー
		if( this.Anchor )
		{
			float width = 0, height = 0;
			switch( this.anchortype )
			{
			case E_Anchor.eAnchor_LeftUp:
				height = Screen.height;
				break;
				
			case E_Anchor.eAnchor_RightUp:
				width = Screen.width;
				height = Screen.height;
				
				break;
				
			case E_Anchor.eAnchor_RightDown:
				width = Screen.width;
				break;
			}
			
			// Offset is in screen pixels from the chosen corner, and LeftDown uses the screen
			// origin. The parent moves, not this object, and keeps its own depth.
			Vector3 pos = new Vector3( width + this.Offset.x, height + this.Offset.y, 0f );
			pos = this.UICamera.ScreenToWorldPoint( pos );
			pos.z = this.transform.parent.position.z;
			
			this.transform.parent.position = pos;
		}
		
		Reset();
	}

	public void Init()
	{
		Start();
	}

	private void PlaySE()
	{
		// SE開始
		if( this.isAudio && this.audio.clip != null )
		{
			this.audio.Play();

			this.isAudio = false;
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		if( !Scroll )
			return;	

		if( rotVolume != 0f )
		{
			// 終了位置まで移動
			if( rotVolume < rotSpeed )
			{
				// The last step takes only what remains, so the ring stops on the slot.
				currentAngle -= rotVolume * rotDir;
				rotVolume = 0f;
				PlaySE();
			}
			else
			{
				
				currentAngle -= rotSpeed * rotDir;
				rotVolume -= rotSpeed;
			}
			SetPosItems();
		}
		else
		{
			if( Input.GetButtonDown( "Fire1" ) )	
			{	
				// Using the ring's depth from the camera as z puts the converted point in the
				// ring's plane.
				Vector3 inputPos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, transform.position.z - UICamera.transform.position.z  );
				inputPos = UICamera.ScreenToWorldPoint( inputPos );
				float distance = (inputPos - transform.position).magnitude;
				if( isLimitUp && inputPos.y > LimitUpPos )
				{
					isInput = false;
					return;					
				}
				else if( distance >= radius - colliderSize && distance <= radius + colliderSize )
				{
					// A press counts only within colliderSize of the circle line, not anywhere
					// inside it.
					isInput = true;
					rotStart = currentAngle;
					StartPos = inputPos;
				}
				else
				{
					isInput = false;
				}
			}
			else if( Input.GetButton( "Fire1" ) )
			{
				if( !isInput )
					return;
				
				Vector3 inputPos = new Vector3( Input.mousePosition.x, Input.mousePosition.y, transform.position.z - UICamera.transform.position.z  );
				inputPos = UICamera.ScreenToWorldPoint( inputPos );
				// StartPos is replaced every frame, so move is the motion since the last frame.
				// Only its vertical part turns the ring, converted to degrees along an arc of this
				// radius.
				Vector3 move = StartPos - inputPos;
				
				StartPos = inputPos;
				
				// 移動ベクトルから回転値を引く
				if( setdir == E_SetDir.eSetDir_Left )
					currentAngle += Mathf.Atan2( move.y, radius ) * 57.29578f;
				else
					currentAngle -= Mathf.Atan2( move.y, radius ) * 57.29578f;
			
				// 回転数の制限
				if( setdir == E_SetDir.eSetDir_Left )
					currentAngle = Mathf.Clamp( currentAngle, -LimitAngle, 0f );
				else
					currentAngle = Mathf.Clamp( currentAngle, 0f, LimitAngle );
				
				deltaAngle = currentAngle - rotStart;

				SetPosItems();
			}
			else if( Input.GetButtonUp( "Fire1" ) )
			{
				isInput = false;
				// delta is the overshoot past the last slot, with the sign of deltaAngle. With
				// spaceAngle 30, a drag of 40 gives 10 and turns back to 30, and 50 gives 20 and
				// turns on to 60. A drag of -40 gives -10 and returns to -30.
				float delta = deltaAngle % spaceAngle;
				if(delta > 0f ) 
				{
					if( delta < spaceAngle/2) 
					{
						rotVolume = delta;
						rotDir = 1;
					}
					else
					{
						rotVolume = spaceAngle - delta;
						rotDir = -1;
					}
				}
				else
				{
					if( delta > -spaceAngle/2 )
					{
						rotVolume = -delta;
						rotDir = -1;
					}
					else
					{
						rotVolume = spaceAngle + delta;
						rotDir = 1;
					}
				}

				// A delta of zero gives rotVolume zero, so the next Update goes straight back to
				// reading input.
				rotSpeed = rotVolume / rotFrame;
				deltaAngle = 0;
			}				
		}
	}

	public void SetPosItems()
	{
		// 停止位置
		float outCur = currentAngle;
		// pos is the offset from the nearest slot, folded into -spaceAngle/2..spaceAngle/2. With
		// spaceAngle 30 and rotatePlay 3, currentAngle 32 gives pos 2, so the items are drawn at
		// 30.
		float pos = currentAngle % spaceAngle;
		if( pos > spaceAngle/2 )
		{
			pos -= spaceAngle;
		}
		else if( pos < -spaceAngle/2 )
		{
			pos += spaceAngle;
		}
		
		if( pos <= rotatePlay && pos >= -rotatePlay )
		{
			outCur = (currentAngle - pos);

			// SE再生
			PlaySE();
		}
		else
		{
			isAudio = true;
		}
		
		float rot;
		int dir;
		// Left turns positive angles counterclockwise, while Right mirrors both the offset and the
		// direction.
		if( setdir == E_SetDir.eSetDir_Left )
		{
			rot = startAngle + outCur;
			dir = 1;
		}
		else
		{
			rot = startAngle - outCur;
			dir = -1;
		}
		foreach( GameObject g in Items )
		{
			if( g == null )	continue;

			// Angle zero puts an item straight above the centre, and each following item sits
			// spaceAngle further round.
			float x = -Mathf.Sin( rot*dir * Mathf.Deg2Rad ) * radius;
			float y = Mathf.Cos( rot*dir * Mathf.Deg2Rad ) * radius;
			Vector3 pos2 = new Vector3( transform.position.x, transform.position.y, transform.position.z );
			pos2.x += x;
			pos2.y += y;
			g.transform.position = pos2;

			if( isLimitUp )
			{
				// Items above LimitUpPos are deactivated and passed to js.JS_VisibleCtrl.Disable,
				// matching Update ignoring presses above that height.
				if( pos2.y > LimitUpPos )
				{
					js.JS_VisibleCtrl.Disable( g.transform );
					g.active = false;
				}
				else
				{
					g.active = true;
					js.JS_VisibleCtrl.Enable( g.transform );
				}
			}
			rot += spaceAngle;
		}
	}

	public void Reset()
	{
		currentAngle = 0f;
		SetPosItems();
	}
}
