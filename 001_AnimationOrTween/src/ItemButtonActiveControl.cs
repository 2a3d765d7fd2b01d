using UnityEngine;

/// <summary>
/// 装備編集のアイテムボタン (インスペクターで並べるだけ)
/// </summary>
public class ItemButtonActiveControl : MonoBehaviour
{
}
