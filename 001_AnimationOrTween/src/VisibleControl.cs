/*
 * Each frame shows or hides the target and all its children based on one axis of a driver
 * transform: exactly zero hides it, and any other value shows it. Position is negated first, which
 * changes only the sign and not the zero test.
 */
using UnityEngine;

public class VisibleControl : MonoBehaviour {
	public	enum	UseParamType{
		usePosition,
		useRotation,
		useScale,
	};
	public	enum	ValueParam{
		X,
		Y,
		Z,
	};
	//編集する対象
	public GameObject	targetObj;
	//使うパラメータ
	public Transform	paramObj;
	public UseParamType	type;
	public ValueParam	value;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3	param = new Vector3(0,0,0);
		float	value = 0.0f;
		switch(type)
		{
		case UseParamType.usePosition:
			//LocalPositionがマイナスの場合のみ
			param = -paramObj.localPosition;
			break;
		case UseParamType.useRotation:
			param = paramObj.localEulerAngles;
			break;
		case UseParamType.useScale:
			param = paramObj.localScale;
			break;
		}
		switch(this.value)
		{
		case ValueParam.X:
			value = param.x;
			break;
		case ValueParam.Y:
			value = param.y;
			break;
		case ValueParam.Z:
			value = param.z;
			break;
		}
		// This is an exact float comparison, so only 0 hides the target, while 0.001 still shows
		// it.
		if(value == 0)
		{
			targetObj.SetActiveRecursively(false);
		}
		else
		{
			targetObj.SetActiveRecursively(true);
		}
	}
}
