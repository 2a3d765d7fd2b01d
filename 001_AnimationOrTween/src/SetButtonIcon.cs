using UnityEngine;

/// <summary>
/// ボタンに載せたアイコンの目印 (付け替える時にこれを探して消す)
/// </summary>
public class SetButtonIcon : MonoBehaviour
{
}
