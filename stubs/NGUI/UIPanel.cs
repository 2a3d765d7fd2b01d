// Stands in for NGUI's UIPanel, UIDraggablePanel, UIDragPanelContents and UIDragObject: a panel clips its widgets
// to clipRange (centre x, y, width, height in the panel's space); a draggable panel scrolls by moving the panel one
// way and its clip the other, so that the window stays in place and the contents move.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public Vector4 clipRange;
}

public class UIDraggablePanel : MonoBehaviour
{
	/// <summary>Scrolls back to the contents' top left corner.</summary>
	public void ResetPosition() { SetDragAmount(0f, 0f, false); }

	/// <summary>Scrolls so that 0 shows the contents' left (top) edge and 1 their right (bottom) edge.</summary>
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		UIPanel panel = GetComponent<UIPanel>();
		Bounds b = ContentBounds();
		Vector4 clip = panel.clipRange;
		float w = clip.z / 2f, h = clip.w / 2f;
		float cx = b.size.x <= clip.z ? b.min.x + w : Mathf.Lerp(b.min.x + w, b.max.x - w, x);
		float cy = b.size.y <= clip.w ? b.max.y - h : Mathf.Lerp(b.max.y - h, b.min.y + h, y);
		Move(new Vector3(clip.x - cx, clip.y - cy, 0f));
	}

	internal void Move(Vector3 delta)
	{
		UIPanel panel = GetComponent<UIPanel>();
		transform.localPosition += delta;
		Vector4 clip = panel.clipRange;
		panel.clipRange = new Vector4(clip.x - delta.x, clip.y - delta.y, clip.z, clip.w);
	}

	/// <summary>The widgets under the panel, in the panel's space (a widget's size is its scale).</summary>
	Bounds ContentBounds()
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
		if (widgets.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
		Vector3 min = Vector3.one * float.MaxValue, max = Vector3.one * float.MinValue;
		foreach (UIWidget wd in widgets)
		{
			Vector3 p = wd.transform.position - transform.position, e = wd.transform.lossyScale / 2f;
			min = Vector3.Min(min, p - e);
			max = Vector3.Max(max, p + e);
		}
		return new Bounds((min + max) / 2f, max - min);
	}
}

/// <summary>Drags the panel it names when the object under it is dragged.</summary>
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	void OnDrag(Vector2 delta) { if (enabled && draggablePanel != null) draggablePanel.Move(new Vector3(delta.x, delta.y, 0f)); }
}

/// <summary>Moves its target by the drag.</summary>
public class UIDragObject : MonoBehaviour
{
	public Transform target;

	void OnDrag(Vector2 delta) { if (enabled && target != null) target.localPosition += new Vector3(delta.x, delta.y, 0f); }
}
