/*
 * Holds the prefab array set on this component; GetPrefabList returns that same array object.
 */
using UnityEngine;

// ユニットのモデルprefab一覧 (シーンに1つ置く)
public class UnitPrefabList : MonoBehaviour
{
	public GameObject[] prefabList;

	public GameObject[] GetPrefabList()
	{
		return prefabList;
	}
}
