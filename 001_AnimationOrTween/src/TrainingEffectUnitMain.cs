/*
 * Runs UnitModelList.AddChild on this object, so the unit's model becomes its child; callers can
 * yield on it until that is done.
 */
using UnityEngine;
using System.Collections;

// 強化・進化演出: 強化・進化するユニット
[RequireComponent(typeof(UnitModelList))]
public class TrainingEffectUnitMain : MonoBehaviour
{
	public IEnumerator CreateNormalUnit(int unitId)
	{
		yield return StartCoroutine(GetComponent<UnitModelList>().AddChild(gameObject, unitId));
	}
}
