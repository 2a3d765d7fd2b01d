// Stands in for NGUI's UICamera: the camera that turns touches into NGUI's messages (OnPress, OnClick, ...).
// Touches come from the Host's commands here; the code only turns the camera on and off.
using UnityEngine;

public class UICamera : MonoBehaviour { }
