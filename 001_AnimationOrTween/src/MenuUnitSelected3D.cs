/*
 * Shows the selected unit's 3D model in the middle of a frame. Each selection deletes the current
 * model and starts a coroutine that loads the new one as a child through UnitModelList.
 */
using UnityEngine;
using System.Collections;

// 選択中のユニットの3Dモデルを表示枠の中に出す
[RequireComponent(typeof(UnitModelList))]
public class MenuUnitSelected3D : MonoBehaviour
{
	public enum Size
	{
		L,
	}

	private GameObject	mModel;
	private int			mLoadId;

	// cam に映る表示枠の中央にモデルを置く
	public void Init(Size size, Camera cam, Vector3 topLeft, Vector3 bottomRight)
	{
		transform.position = (topLeft + bottomRight) * 0.5f;
	}

	public void Selected(GameResData.BattleUnitData data)
	{
		Selected(DB_UnitData.tbl[data.unitID]);
	}

	public void Selected(DB_UnitDataTbl unit)
	{
		DeleteModel();
		StartCoroutine(CreateModel(unit.unitId));
	}

	private IEnumerator CreateModel(int unitId)
	{
		int loadId = mLoadId;
		UnitModelList unitModelList = GetComponent<UnitModelList>();
		yield return StartCoroutine(unitModelList.AddChild(gameObject, unitId));
		// If Selected or DeleteModel ran during the load, mLoadId moved on and this model is
		// stale, so it is destroyed instead of kept. For example, select A then B: A's load holds
		// 1 and B's delete makes it 2.
		if (loadId != mLoadId) {
			if (unitModelList.goUnit != null) {
				Destroy(unitModelList.goUnit);
			}
			yield break;
		}
		mModel = unitModelList.goUnit;
	}

	public void DeleteModel()
	{
		mLoadId++;
		if (mModel != null) {
			Destroy(mModel);
			mModel = null;
		}
	}
}
