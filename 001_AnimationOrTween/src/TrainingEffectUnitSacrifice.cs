/*
 * Makes the material unit's model a child of this object through UnitModelList.AddChild, and
 * finishes when that coroutine does.
 */
using UnityEngine;
using System.Collections;

// 強化・進化演出: 素材になるユニット
[RequireComponent(typeof(UnitModelList))]
public class TrainingEffectUnitSacrifice : MonoBehaviour
{
	public IEnumerator CreateUnit(int unitId)
	{
		yield return StartCoroutine(GetComponent<UnitModelList>().AddChild(gameObject, unitId));
	}
}
