// Stands in for NGUI's UIGrid: lays its children out in cells, in rows (Horizontal) or columns (Vertical),
// on Start and on the frame after repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	public void Reposition()
	{
		int i = 0;
		foreach (Transform t in transform)
		{
			if (hideInactive && !t.gameObject.activeSelf) continue;
			int line = maxPerLine > 0 ? i / maxPerLine : 0, cell = maxPerLine > 0 ? i % maxPerLine : i;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Horizontal ? new Vector3(cellWidth * cell, -cellHeight * line, z)
				: new Vector3(cellWidth * line, -cellHeight * cell, z);
			i++;
		}
	}
}
