/*
 * Init resets a horizontal item grid: it puts the grid at its parent's x, resets the drag panel,
 * shifts the grid when itemNum is at most MoveItemNum, and deactivates children named ItemName
 * plus an index from itemNum onward.
 */
using UnityEngine;

public class ScrollItemCntrl : MonoBehaviour {
	public UIDraggablePanel dragPanel;

	public int itemNum = 1;
	public string ItemName = "Item";

	public int MoveItemNum = 4;



	// Use this for initialization
	public void Init () {
		transform.position = new Vector3(transform.parent.position.x, transform.position.y, transform.position.z);
		dragPanel.ResetPosition();

		if (MoveItemNum >= itemNum) {
			Transform anchor = transform.parent.parent.parent.parent;

			UIGrid itemGrid  = GetComponent<UIGrid>();
			int abc = (MoveItemNum - itemNum);
			// The anchor is four levels up, e.g. cellWidth 100, MoveItemNum 4, itemNum 2 and scale
			// 1 give moveX 248, a 124 shift.
			float moveX = (itemGrid.cellWidth * abc + 48) * anchor.transform.localScale.x;
			transform.position = new Vector3(transform.position.x + moveX / 2, transform.position.y, transform.position.z);
		}

		for (int i = itemNum; i < transform.GetChildCount(); i++) {
			GameObject ab = transform.FindChild(ItemName + i.ToString()).gameObject;
			ab.SetActiveRecursively(false);
		}
		
	}
}
