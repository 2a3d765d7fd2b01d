/*
 * Shows one floating resource number and removes it afterwards. Draw renames the clone by its
 * integer position and uses that name to Find the Resource_Coin or Resource_XP child and its
 * number label. It writes the amount behind an NGUI colour tag and places the clone 120 units
 * above glbPos. Update destroys the stored object once the Resource animation stops playing.
 */
using UnityEngine;

public class EffectResource : MonoBehaviour
{
	private GameObject		gobjEffectResource;
	private Animation	 	animResource;

	private void Start ()
	{

	}

	private void Update()
	{
		// Nothing happens until Draw has set animResource.
		if( animResource != null )
		{
			if( animResource.IsPlaying( "Resource" ) == false )
			{
				Destroy( gobjEffectResource );
			}
		}
	}

	// 表示
	public void	Draw( GameObject gobj, int type, Vector2 glbPos, int num )		// type : 0 コイン 1 XP
	{
		gobjEffectResource = gobj;
		if( type == 0 )
		{
			// 名称決定
			string	gobjName = "EffectResCoin_" + (int)glbPos.x + "_" + (int)glbPos.y;
			gobjEffectResource.transform.name = gobjName;

			// コイン獲得演出
			GameObject	gobjResource = GameObject.Find( gobjName + "/Resource_Coin" );
			animResource = (Animation)gobjResource.GetComponent<Animation>();

			// コインは橙色で表示する
			GameObject	gobjNum = GameObject.Find( gobjName + "/Resource_Coin/Font (Number)" );
			UILabel		comp = gobjNum.GetComponent<UILabel>();
			string	color = "[ff5a00]";
			// The bracketed hex prefix is NGUI's inline colour tag, so the label shows only the
			// number, tinted.
			comp.text = color + num.ToString();

			gobjEffectResource.transform.localPosition = new Vector3( glbPos.x, glbPos.y + 120, 0.0f );
		}
		else
		{
			// 名称決定
			string	gobjName = "EffectResXP_" + (int)glbPos.x + "_" + (int)glbPos.y;
			gobjEffectResource.transform.name = gobjName;

			// XP獲得演出
			GameObject	gobjResource = GameObject.Find( gobjName + "/Resource_XP" );
			animResource = (Animation)gobjResource.GetComponent<Animation>();

			// 経験値は青色で表示する
			GameObject	gobjNum = GameObject.Find( gobjName + "/Resource_XP/Font (Number)" );
			UILabel		comp = gobjNum.GetComponent<UILabel>();
			string	color = "[008cc7]";
			comp.text = color + num.ToString();

			gobjEffectResource.transform.localPosition = new Vector3( glbPos.x, glbPos.y + 120, 0.0f );
		}
	}
}
