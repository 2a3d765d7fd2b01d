/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class UnitPanelOne : MonoBehaviour
{
    void Start(){}    
    void Update(){}
}
