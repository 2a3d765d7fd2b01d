/*
 * Spins the_target around its up axis by the horizontal drag velocity of a DragInView on the same
 * object, scaled by speed, for as long as isDragable is true.
 */
using UnityEngine;

public class AvatarTurnTable : MonoBehaviour
{
    public  Transform the_target;
    public float speed = 300;

    public bool isDragable;

    private void Start() {
        this.isDragable = true;
    }

    private void Update()
    {
        if (!isDragable) {
            return;
        }

        DragInView div = this.GetComponent<DragInView>();
        if (div != null)
        {
            the_target.Rotate(-Vector3.up * div.drag_vx * speed);
        }
    }
}
