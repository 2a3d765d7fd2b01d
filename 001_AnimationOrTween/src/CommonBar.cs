/*
 * Draws a gauge by stretching the sprite's x scale in proportion to a ratio. The scale set in the
 * editor is taken as full width, and the sprite is hidden when the ratio is zero or less.
 */
using UnityEngine;

[RequireComponent (typeof (UISprite))]
public class CommonBar : MonoBehaviour
{
	private float scaleMax;
	private UISprite sprGauge;
	
	//------------------------------------------------------------------------
	void Awake()
	{
		if (sprGauge == null)
		{
			sprGauge 		= GetComponent<UISprite>();
			sprGauge.enabled = false;
			// Recorded once, so repeated calls never shrink the reference width.
			scaleMax 		= transform.localScale.x;
		}
	}
	//------------------------------------------------------------------------
	public void SetValue(float now, float max)
	{
		SetRatio(now / max);
	}
	//------------------------------------------------------------------------
	public void SetRatio(float ratio)
	{
		// For example, ratio 0.5 with a recorded width of 200 gives 100.
		float localScaleX = ratio * scaleMax;
		if (localScaleX <= 0)
		{
			sprGauge.enabled = false;
		}
		else
		{
			sprGauge.enabled = true;
			sprGauge.transform.localScale = new Vector3(localScaleX,
													   sprGauge.transform.localScale.y,
													   sprGauge.transform.localScale.z);
		}
	}

}
