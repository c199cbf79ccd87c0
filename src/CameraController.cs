/*
 * Pans a 2D camera with mouse drags and keeps its centre inside a rectangle set by two marker
 * transforms. Start derives the view's world width and height from Camera.main, and
 * CheckCameraPosition uses them to clamp every drag and fling target. Update skips input when two
 * or more touches are present. It also skips input while the pointer is over a SpriteDrag
 * collider, except on release. A held button steps the camera directly, and releasing it starts a
 * DOTween move. camPrePos holds the latest target, so later moves can return to it.
 */
using UnityEngine;
using DG.Tweening;

public class CameraController : MonoBehaviour
{
    public Transform cam;
    public Transform leftBottomTrans;
    public Transform rightTopTrans;

    float cameraWidth;
    float cameraHeight;

    bool m_isDown = false;
    Vector3 m_mousePressPosition;
    Vector3 m_mouseDragPosition;
    Vector3 preDragPosition;

    const float delta = 0.3f;
    const float scrollSpeed = 2.0f;

    Vector3 camPrePos;

    // Start is called before the first frame update
    void Start()
    {
        // This local shadows the cam field, so the size comes from Camera.main while the clamped
        // and moved transform is the cam field.
        Camera cam = Camera.main;
        float orthorgraphicSize = cam.orthographicSize;
        // With a 1920x1080 screen the scale is about 1.78, so an orthographic size of 5 gives a
        // height of 10 and a width of about 17.8.
        float scale = Screen.width * 1f / Screen.height;
        cameraHeight = orthorgraphicSize * 2;
        cameraWidth = cameraHeight * scale;

        Vector3 pos = CheckCameraPosition(this.cam.transform.position);
        this.cam.transform.position = pos;
        camPrePos = pos;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount < 2)
        {
            Vector3 point = Input.mousePosition;
            point = Camera.main.ScreenToWorldPoint(point);
            // A zero direction makes RaycastAll return the colliders at the point itself; the z of
            // -10 is dropped when the Vector3 converts to Vector2.
            var hits = Physics2D.RaycastAll(new Vector3(point.x, point.y, -10), Vector2.zero);
            bool isContains = false;
            for (int i = 0; i < hits.Length; i++)
            {
                SpriteDrag drag = hits[i].collider.gameObject.GetComponent<SpriteDrag>();
                if (drag != null)
                {
                    isContains = true;
                    break;
                }
            }
            // Release still passes through, so a press that began elsewhere can finish.
            if (isContains && !Input.GetMouseButtonUp(0))
            {
                return;
            }
            if (Input.GetMouseButtonDown(0))
            {
                if (m_isDown == false)
                {
                    m_isDown = true;
                    m_mousePressPosition = Input.mousePosition;
                    preDragPosition = m_mousePressPosition;
                    // Stops any running tween so it does not fight the manual drag.
                    cam.transform.DOKill();
                }
            }
            else if (m_isDown && Input.GetMouseButton(0))
            {
                m_mouseDragPosition = Input.mousePosition;
                Vector3 dis = m_mouseDragPosition - preDragPosition;
                if (Mathf.Abs(dis.x) > Mathf.Abs(dis.y))
                {
                    // preDragPosition is not updated on this early return, so small moves add up
                    // until they pass 5 pixels.
                    if (Mathf.Abs(dis.x) < 5)
                    {
                        return;
                    }
                    // Each frame moves a fixed 0.3 units opposite to the mouse direction, whatever
                    // the drag size.
                    float dragPosX = cam.transform.position.x - delta * Mathf.Sign(dis.x);
                    Vector3 pos = CheckCameraPosition(new Vector3(dragPosX, cam.transform.position.y, cam.transform.position.z));
                    cam.transform.position = pos;
                    camPrePos = pos;
                }
                else
                {
                    if (Mathf.Abs(dis.y) < 5)
                    {
                        return;
                    }
                    float dragPosY = cam.transform.position.y - 0.03f * Mathf.Sign(dis.y);
                    Vector3 pos = CheckCameraPosition(new Vector3(cam.transform.position.x, dragPosY, cam.transform.position.z));
                    cam.transform.position = pos;
                    camPrePos = pos;
                }

                preDragPosition = m_mouseDragPosition;
            }
            else if (m_isDown && Input.GetMouseButtonUp(0))
            {
                m_isDown = false;
                
                // preDragPosition was set on the last processed drag frame, so this measures only
                // the final motion, like a flick.
                Vector3 relative = Input.mousePosition - preDragPosition;
                if (Mathf.Abs(relative.x) > Mathf.Abs(relative.y))
                {
                    // Example: at x 5, a rightward flick targets x 2 before clamping.
                    float dragPosX = cam.transform.position.x - 3f * Mathf.Sign(relative.x);
                    Vector3 pos = CheckCameraPosition(new Vector3(dragPosX, cam.transform.position.y, cam.transform.position.z));
                    
                    float dis = Vector2.Distance(pos, cam.transform.position);
                    // Duration is distance over 2, so a full 3-unit move takes 1.5 seconds. A
                    // target clamped to the current spot gives 0.
                    float time = dis / 2;
                    Debug.LogFormat("time {0} dis {1}", time, dis);
                    cam.transform.DOMove(pos, time, false).SetEase(Ease.OutSine);
                    camPrePos = pos;
                }
                else
                {
                    // A small vertical flick eases back to the last recorded target.
                    if (Mathf.Abs(relative.y) < 5)
                    {
                        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.OutSine);
                        return;
                    }
                    // Screen y grows upward, so an upward flick goes to y 0 and a downward one
                    // goes to y 10. These targets skip CheckCameraPosition.
                    if (relative.y > 0)
                    {
                        camPrePos = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
                        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.OutSine);
                    }
                    else
                    {
                        camPrePos = new Vector3(cam.transform.position.x, 10, cam.transform.position.z);
                        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.OutSine);
                    }
                }
            }

        }

    }
    public void GoFloor1()
    {
        camPrePos = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.OutSine);
    }

    public void GoFloor2()
    {
        camPrePos = new Vector3(cam.transform.position.x, 10, cam.transform.position.z);
        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.OutSine);
    }

    /// <summary>
    /// Keeps the view inside the markers. With the left marker at x 0 and a width of 17.8, x is
    /// held at 8.9 or more. If the view is wider than the bounds, the left or bottom limit wins
    /// because of the else-if.
    /// </summary>
    Vector3 CheckCameraPosition(Vector3 pos)
    {
        float x = pos.x;
        if (x < leftBottomTrans.transform.position.x + cameraWidth / 2)
        {
            x = leftBottomTrans.transform.position.x + cameraWidth / 2;
        }
        else if (x > rightTopTrans.transform.position.x - cameraWidth / 2)
        {
            x = rightTopTrans.transform.position.x - cameraWidth / 2;
        }
        float y = pos.y;
        if (y < leftBottomTrans.transform.position.y + cameraHeight / 2)
        {
            y = leftBottomTrans.transform.position.y + cameraHeight / 2;
        }
        else if (y > rightTopTrans.transform.position.y - cameraHeight / 2)
        {
            y = rightTopTrans.transform.position.y - cameraHeight / 2;
        }
        return new Vector3(x, y, pos.z);
    }   
}
