using UnityEngine;

// 街を歩く生き物 1体のデータ (MapMob のリスト)
public class MobData {
	public GameObject	gobj;			// 親オブジェクト
	public GameObject	gobjSpr;		// スプライトのオブジェクト
	public UISprite		spr;
	public NGUItexAnim	texAnim;
	public int			dir;			// 向き (0..3、-1で進めない)
	public int			type;			// 見た目の種類
	public int			count;			// 1チップ移動するまでのフレーム数
	public float		baseScaleX;
	public float		baseScaleY;
	public Vector2		basePos;
	public Vector2		ofsPos;
}
