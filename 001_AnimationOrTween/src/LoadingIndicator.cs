using UnityEngine;

/// <summary>
/// ローディング中のくるくる : active で表示、wall で後ろのタッチを止める(コライダー)
/// </summary>
public class LoadingIndicator : MonoBehaviour
{
	public void setActive(bool active, bool wall)
	{
		gameObject.SetActive(active);
		if (collider != null)
		{
			collider.enabled = active && wall;
		}
	}
}
