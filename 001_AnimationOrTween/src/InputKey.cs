/*
 * Tracks held, press-edge and release-edge state for a fixed set of keys, mapped from eKeyCode to
 * Unity KeyCodes in Start. Update advances a two-state machine for each key every frame, and the
 * query methods read its result, so edges are visible only during the frame in which they happen.
 */
using UnityEngine;

public class InputKey : MonoBehaviour{
	public enum eKeyCode
	{
		UpArrow,
		DownArrow,
		LeftArrow,
		RightArrow,
		H,
		Max
	}
	
	public enum eKeyState
	{
		Non,
		Press,
	}
	
	public struct KeyParam
	{
		public eKeyState sate;
		public bool isTrigger;
		public bool isRelease;
	}
	
	/// <summary>
	/// Both arrays are indexed by eKeyCode, with Max as their length.
	/// </summary>
	private KeyCode[] codes = new KeyCode[(int)eKeyCode.Max];
	
	private KeyParam[] keys = new KeyParam[(int)eKeyCode.Max];
	
	public static InputKey GetObject(){
		GameObject go = GameObject.Find("InputKey");
		// Uses the component on an object named InputKey if one exists; otherwise it creates a
		// standalone instance and initialises it by calling Start directly.
		InputKey obj = (go != null) ? (InputKey)go.GetComponent("InputKey") : null;
		if(obj == null){
			obj = new InputKey();
			obj.Start();
		}
		return obj;
	}
	
	void Start(){
		codes = new KeyCode[(int)eKeyCode.Max];
		codes[(int)eKeyCode.UpArrow] = KeyCode.UpArrow;
		codes[(int)eKeyCode.DownArrow] = KeyCode.DownArrow;
		codes[(int)eKeyCode.RightArrow] = KeyCode.RightArrow;
		codes[(int)eKeyCode.LeftArrow] = KeyCode.LeftArrow;
		codes[(int)eKeyCode.H] = KeyCode.H;
		
		// 初期化
		for(int i = 0; i < (int)eKeyCode.Max; i++){
			keys[i].isRelease = false;
			keys[i].isTrigger = false;
			keys[i].sate = eKeyState.Non;
		}
	}
	
	void Update () {
		for(int i = 0; i < (int)eKeyCode.Max; i++){	
			// Edge flags are cleared before each check, so a trigger or release lasts exactly one
			// Update.
			keys[i].isRelease = false;
			keys[i].isTrigger = false;
			switch(keys[i].sate){
			case eKeyState.Non:
				if(Input.GetKeyDown(codes[i])){
					keys[i].sate = eKeyState.Press;
					keys[i].isTrigger = true;
				}
				break;
			case eKeyState.Press:
				if(Input.GetKeyUp(codes[i])){
					keys[i].sate = eKeyState.Non;
					keys[i].isRelease = true;
				}
				break;
			default:
				break;
			}
		}
	}
	
	public bool IsTrigger(eKeyCode code){
		return GetParam(code).isTrigger;
	}
	public bool IsReleaseTrigger(eKeyCode code){
		return GetParam(code).isRelease;
	}
	public bool IsPress(eKeyCode code){
		return GetParam(code).sate == eKeyState.Press;
	}
	
	KeyParam GetParam(eKeyCode code){
		// KeyParam is a struct, so callers get a copy and cannot change the stored state.
		return keys[(int)code];
	}
}
