/*
 * Each frame copies the x and y of a driver transform's negated local position, local Euler angles
 * or local scale into the target material's main texture offset, so moving the driver scrolls the
 * texture.
 */
using UnityEngine;

public class UVControl : MonoBehaviour {
	public	enum	UseParamType{
		usePosition,
		useRotation,
		useScale,
	};
	//編集する対象
	public GameObject	targetObj;
	//使うパラメータ
	public Transform	paramObj;
	public UseParamType	type;
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		Vector3	param = new Vector3(0,0,0);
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
		Vector2 uvOffset = new Vector2(param.x,param.y);
		targetObj.renderer.material. SetTextureOffset("_MainTex", uvOffset);
	}
}
