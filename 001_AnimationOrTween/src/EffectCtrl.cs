/*
 * Spawns a coin or XP gain effect. Play clones the matching prefab under parentEffects and hands
 * it to the clone's EffectResource with type 0 or 1. That component shows the number and removes
 * the clone. Any type other than TYPE_COIN shows XP.
 */
using UnityEngine;

public class EffectCtrl : MonoBehaviour
{
	public const int	TYPE_COIN = 0;
	public const int	TYPE_XP = 1;

	public GameObject	parentEffects;				// 親
	public GameObject	gobjResourceCoin;			// コイン表示オブジェクト
	public GameObject	gobjResourceXp;				// XP表示オブジェクト

	// Resource獲得演出
	public void	Play( int type, Vector2 glbPos, int num )		// type : 0 コイン 1 XP
	{
		GameObject gobj;
		EffectResource comp;

		if( type == TYPE_COIN )
		{
			gobj = NGUITools.AddChild( parentEffects, gobjResourceCoin );
			comp = gobj.GetComponent<EffectResource>();
			comp.Draw( gobj, 0, glbPos, num );
		}
		else
		{
			gobj = NGUITools.AddChild( parentEffects, gobjResourceXp );
			comp = gobj.GetComponent<EffectResource>();
			comp.Draw( gobj, 1, glbPos, num );
		}
	}
}
