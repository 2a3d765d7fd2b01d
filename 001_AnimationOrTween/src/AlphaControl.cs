/*
 * Fades every renderer under a target object using one axis of another transform's local position,
 * rotation or scale, so animating that transform fades the target. Each frame the chosen axis
 * value is made non-negative and written into the alpha of each child material colour.
 */
using UnityEngine;

public class AlphaControl : MonoBehaviour {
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
	
	//色情報
	Color	color;
	
	// Use this for initialization
	void Awake ()
	{
		//初期の値を取得
		if(targetObj)
		{
			// Runs one Update at once so the alpha already matches the driving transform before
			// the first rendered frame.
			color = targetObj.renderer.material.color;
			Update();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!targetObj)
			return;
		
		Vector3	param = new Vector3(0,0,0);
		float	value = 0.0f;
		switch(type)
		{
		case UseParamType.usePosition:
			param = paramObj.localPosition;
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
		// Negative values are mirrored, so -0.5 and 0.5 both give alpha 0.5. Values above 1 are
		// passed on unclamped.
		if(value < 0)
		{
			value *= -1;
		}
		Renderer[] r = targetObj.GetComponentsInChildren<Renderer>();
		foreach(Renderer rend in r)
		{
			color = rend.material.color;
			color.a = value;
			rend.material.color = color;
		}
	}
}
