/*
 * Moves the object's local position between two points over MOVE_TIME seconds by linear
 * interpolation, then calls the finish callback once. Open always starts from posClose, and Close
 * starts from the current position. Starting a new move replaces a pending callback, which is then
 * dropped.
 */
using UnityEngine;
using System;

/// <summary>
/// メニューの開閉演出 : 閉じた位置(posClose)と開いた位置(posOpen)の間を動かし、終わったら通知する
/// </summary>
public class MenuAction : MonoBehaviour
{
	private const float MOVE_TIME = 0.2f;

	public Vector3 posOpen;
	public Vector3 posClose;

	private Vector3	mFrom;
	private Vector3	mTo;
	private float	mTime = -1f;
	private Action	mFinish;

	public void Open(Action finish)
	{
		Move(posClose, posOpen, finish);
	}

	public void Close(Action finish)
	{
		Move(transform.localPosition, posClose, finish);
	}

	private void Move(Vector3 from, Vector3 to, Action finish)
	{
		mFrom = from;
		mTo = to;
		mFinish = finish;
		mTime = 0f;
		transform.localPosition = from;
	}

	void Update()
	{
		if (mTime < 0f)
		{
			return;
		}
		mTime += Time.deltaTime;
		transform.localPosition = Vector3.Lerp(mFrom, mTo, mTime / MOVE_TIME);
		if (mTime >= MOVE_TIME)
		{
			mTime = -1f;
			Action finish = mFinish;
			mFinish = null;
			if (finish != null)
			{
				finish();
			}
		}
	}
}
