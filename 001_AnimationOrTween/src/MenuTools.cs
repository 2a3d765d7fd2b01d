/*
 * Static helpers for menu code. They instance prefabs under a parent with matching layers, find
 * objects and components, and toggle activity, colliders and tint across a hierarchy. They also
 * sort or filter owned-unit items using option strings from MenuDefine. The options arrive as
 * localized display text, so they are mapped back to their position in those arrays.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// メニュー共通の便利関数
/// </summary>
public class MenuTools
{
	// 生産拠点番号(1～) → アセットID (ジム / 射撃場 / ミリタリー)
	private static readonly int[] PRODUCT_BASE_ASSET = { DefineAsset.GYM, DefineAsset.SHOOTING_RANGE, DefineAsset.MILITARY };

	//----------------------------------------------------
	// 子を生成 : parent の子にして名前を付け、レイヤーを合わせる (reset なら位置/回転/スケールを初期化)
	public static GameObject AddChild(GameObject parent, GameObject prefab, string name, bool reset = true)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.name = name;
		if (parent != null)
		{
			Transform tf = go.transform;
			// The local transform is read before parenting so reset=false can restore the prefab's
			// own values.
			Vector3 pos = tf.localPosition;
			Quaternion rot = tf.localRotation;
			Vector3 scale = tf.localScale;
			tf.parent = parent.transform;
			tf.localPosition = reset ? Vector3.zero : pos;
			tf.localRotation = reset ? Quaternion.identity : rot;
			tf.localScale = reset ? Vector3.one : scale;
			go.layer = parent.layer;
			// Every descendant gets the layer, not only the root, because the prefab's children
			// keep their own layers otherwise.
			CopyLayer(tf);
		}
		return go;
	}

	public static void DelChild(GameObject parent, string name)
	{
		Transform tf = parent.transform.Find(name);
		if (tf != null)
		{
			Object.Destroy(tf.gameObject);
		}
	}

	// 自分のレイヤーを子孫全部にコピー
	public static void CopyLayer(Transform tf)
	{
		foreach (Transform child in tf)
		{
			child.gameObject.layer = tf.gameObject.layer;
			CopyLayer(child);
		}
	}

	//----------------------------------------------------
	public static T FindObject<T>() where T : Object
	{
		return Object.FindObjectOfType(typeof(T)) as T;
	}

	public static T FindComponent<T>(Transform tf, string path) where T : Component
	{
		Transform child = tf.Find(path);
		return (child != null) ? child.GetComponent<T>() : null;
	}

	// 親をたどって最初のカメラ
	public static Camera FindCameraParent(Transform tf)
	{
		// Starts at tf itself, so a camera on tf wins over any parent's camera.
		for (; tf != null; tf = tf.parent)
		{
			Camera camera = tf.GetComponent<Camera>();
			if (camera != null)
			{
				return camera;
			}
		}
		return null;
	}

	//----------------------------------------------------
	// 表示切替 : child で子孫、self で自分 (メニューは SetActive(tf, false, true, false) で子だけ消し、自分は動かし続ける)
	public static void SetActive(Transform tf, bool active, bool child = true, bool self = true)
	{
		if (child)
		{
			foreach (Transform t in tf)
			{
				// Children get the default flags, so every descendant below them is set too.
				SetActive(t, active);
			}
		}
		if (self)
		{
			tf.gameObject.SetActive(active);
		}
	}

	// プレイヤーステータス : 子を表示 (自分は閉じても動いている)
	public static void SetActivePlayerStatus(Transform tf)
	{
		SetActive(tf, true, true, false);
	}

	public static void SetColliderEnable(Transform tf, bool enable, bool self = true, bool child = true)
	{
		// Inactive children are included; self and child choose whether tf's own collider and its
		// descendants' colliders change.
		foreach (Collider collider in tf.GetComponentsInChildren<Collider>(true))
		{
			if ((collider.transform == tf) ? self : child)
			{
				collider.enabled = enable;
			}
		}
	}

	public static void SetColorTint(Transform tf, Color color)
	{
		foreach (UIWidget widget in tf.GetComponentsInChildren<UIWidget>(true))
		{
			widget.color = color;
		}
	}

	//----------------------------------------------------
	// ユニットの属性アイコン名 (Unit_Attribute + R/S/H + Normal/Rare)
	public static string GetUnitWeaponTypeName(DB_UnitDataTbl data)
	{
		return "Unit_Attribute" + BattleDef.GetAttributeSuffix((BattleDef.eWeaponType)data.type) + BattleDef.GetRarityString(data.rarity);
	}

	public static int ConvProductBaseID2AssetID(DB_UnitDataTbl data)
	{
		// productionBase starts at 1: 1 maps to GYM, 2 to SHOOTING_RANGE and 3 to MILITARY.
		return PRODUCT_BASE_ASSET[data.productionBase - 1];
	}

	//----------------------------------------------------
	// 所持ユニット一覧の並び替え (MenuDefine.sortUnit の項目) : 並び順に名前を付け直す
	public static void SortUnitOwn<T>(List<T> list, string item) where T : MenuOwnUnitItemBase
	{
		// item must equal one of the localized sort strings; an unmatched item gives -1, which
		// SortKey treats as acquisition order.
		int sort = System.Array.IndexOf(MenuDefine.sortUnit, item);
		list.Sort((a, b) =>
		{
			// Sorts descending by key and breaks ties by ascending controllID; e.g. levels 5, 5, 3
			// with IDs 8, 2, 4 sort to IDs 2, 8, 4.
			int c = SortKey(b.unitData, sort).CompareTo(SortKey(a.unitData, sort));
			return (c != 0) ? c : a.unitData.controllID.CompareTo(b.unitData.controllID);
		});
		for (int i = 0; i < list.Count; i++)
		{
			list[i].name = "Card" + i.ToString("D3");
		}
	}

	private static int SortKey(GameResData.BattleUnitData data, int sort)
	{
		switch (sort)
		{
		case 1: return data.level;
		case 2: return data.atk;
		case 3: return data.def;
		case 4: return DB_UnitData.tbl[data.unitID].costs;
		}
		// Negated so the descending sort puts lower controllID first; IDs 3 and 7 give keys -3 and
		// -7, so 3 comes first.
		return -data.controllID;	// 入手順
	}

	// 所持ユニット一覧の絞り込み (MenuDefine.filterUnit の項目 : 0 全部、以降は属性)
	public static void FilterUnitOwn<T>(List<T> list, string item) where T : MenuOwnUnitItemBase
	{
		int filter = System.Array.IndexOf(MenuDefine.filterUnit, item);
		foreach (T unit in list)
		{
			// Filter position 0 or an unmatched item (-1) shows every unit; position n shows only
			// units of type n-1.
			SetActive(unit.transform, filter <= 0 || DB_UnitData.tbl[unit.unitData.unitID].type == filter - 1);
		}
	}
}
