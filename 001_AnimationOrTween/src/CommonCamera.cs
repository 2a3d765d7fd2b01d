using UnityEngine;

/// <summary>
/// ロード画面など共通のカメラ : init() で画面サイズに合わせる (CameraRatio と同じ合わせ方)
/// </summary>
[RequireComponent(typeof(Camera))]
public class CommonCamera : CameraRatio
{
}
