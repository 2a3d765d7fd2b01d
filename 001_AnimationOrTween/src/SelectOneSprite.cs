/*
 * Reports its ID to its SelectorRoot when clicked and moves the check mark onto itself.
 */
using UnityEngine;

/// <summary>
/// 選択肢のボタン1つ : 押すと SelectorRoot に自分のIDを選ばせ、チェックマークを自分の上に置く
/// </summary>
public class SelectOneSprite : MonoBehaviour
{
	public int			mId;
	public SelectorRoot	selRoot;
	public GameObject	Check;

	void OnClick()
	{
		selRoot.SetSelectedId(mId);
		Check.transform.position = transform.position;
	}
}
