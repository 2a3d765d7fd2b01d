/*
 * Loads a unit's model prefab by its table file name, instantiates it playing idle and keeps it in
 * goUnit; AddChild then attaches that model under a parent.
 */
using UnityEngine;
using System.Collections;

// ユニットのモデルを読み込んで生成する
public class UnitModelList : MonoBehaviour
{
	public GameObject goUnit;	// 最後に生成したモデル

	public IEnumerator Instantiate(int unitId, bool active)
	{
		GameObject prefab = Resources.Load("Prefabs/" + DB_UnitData.tbl[unitId].fileName, typeof(GameObject)) as GameObject;
		goUnit = Object.Instantiate(prefab) as GameObject;
		if (goUnit.animation == null) {
			goUnit.AddComponent<Animation>();		// モーションはモデルのアニメーションで再生する
		}
		goUnit.animation.Play("idle");
		goUnit.SetActiveRecursively(active);
		// Ends on its first step, so a caller yielding on this resumes right after the model
		// exists.
		yield break;
	}

	// parent の子としてモデルを生成する
	public IEnumerator AddChild(GameObject parent, int unitId)
	{
		yield return StartCoroutine(Instantiate(unitId, true));
		// goUnit is read only after the nested coroutine finishes, so it is the model this call
		// just made.
		Transform t = goUnit.transform;
		t.parent = parent.transform;
		// Resetting local position, rotation and scale after reparenting puts the model exactly on
		// the parent's origin.
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
	}
}
