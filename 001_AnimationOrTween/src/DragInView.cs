/*
 * Tracks touch 0 in viewport coordinates. While the touch is held, the change since the previous
 * frame is written to drag_x/drag_y, which reset to 0 every frame, and to drag_vx/drag_vy. The
 * velocity is multiplied by damp every frame, so it keeps coasting after release.
 */
using UnityEngine;

public class DragInView : MonoBehaviour
{
    private Vector2 pos0;//First touch fix
    private Vector2 pos;
    private bool isTouch;
	
    public Camera mainCamera;
    public float drag_x;
    public float drag_y;
    public GameObject gHitObj;
    public float drag_vx;
    public float drag_vy;
    public float damp = 0.99f;

    private void Start()
    {
    }

    private void Update()
    {
        drag_x = 0;
        drag_y = 0;
        if (TouchEX.IsDownBegan(0)) {
            bool hitOk = true;

            // With gHitObj set, a touch starts only if the ray hits any collider within 1000
            // units, not necessarily gHitObj itself.
            if (gHitObj) {
                // スクリーン上のタッチ座標からRayを飛ばす
                RaycastHit hit = new RaycastHit();
                Vector3 rayPos = new Vector3(TouchEX.GetPos(0).x, TouchEX.GetPos(0).y, 0);
                Ray ray = mainCamera.ScreenPointToRay(rayPos);

                // 何にも当たらなかったらタッチ無効
                if (!Physics.Raycast(ray, out hit, 1000)) {
                    hitOk = false;
                }
            }

            if (hitOk)
            {
                Vector2 pos = GetViewPosFromScreenPos(mainCamera, TouchEX.GetPos(0));
                // Touches that begin outside the 0 to 1 viewport rectangle are ignored for the
                // whole gesture.
                if (new Rect(0f, 0f, 1f, 1f).Contains(pos))
                {
                    isTouch = true;
                    pos0 = pos;
                }
            }
        }
        else if (TouchEX.IsDown(0))
        {
            pos = GetViewPosFromScreenPos(mainCamera, TouchEX.GetPos(0));
            if (isTouch)
            {
                Vector2 deltaPos = pos - pos0;
                drag_x = deltaPos.x;
                drag_y = deltaPos.y;
                drag_vx = deltaPos.x;
                drag_vy = deltaPos.y;
                pos0 = pos;
            }
        }
        else if (TouchEX.IsUpBegan(0))
        {
            isTouch = false;
        }

        // With damp at 0.99, the velocity falls to about 37% of its last value after 100 frames.
        drag_vx *= damp;
        drag_vy *= damp;
    }

    //////////////////////////////////////////////////
    Vector2 GetViewPosFromScreenPos(Camera cam, Vector2 pos) {
        // Each axis is converted on its own, with the other coordinates set to 0.
        float x = cam.ScreenToViewportPoint(new Vector3(pos.x, 0f, 0f)).x;
        float y = cam.ScreenToViewportPoint(new Vector3(0f, pos.y, 0f)).y;

        return new Vector2(x, y);
    }
}
