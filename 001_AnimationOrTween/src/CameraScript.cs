using UnityEngine;

// カメラの操作スクリプト. カメラアニメーション中は CameraAnimation が無効にする
public class CameraScript : MonoBehaviour
{
}
