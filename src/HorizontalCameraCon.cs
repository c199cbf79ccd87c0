/*
 * Pans a camera sideways when the mouse or a single touch drags over empty space, and keeps it
 * inside the rectangle set by two corner transforms. On press, Update checks whether the press
 * began over something draggable. If not, the camera follows the drag from where it started, a
 * quick wide release adds a tweened fling, and a long vertical drag snaps the view to the bottom
 * or top limit. Otherwise, while CanbeMove is set, holding near the left or right screen edge
 * nudges the camera. CheckCameraPosition clamps these moves using the view size that Start
 * measures from the main camera.
 */
using DG.Tweening;
using UnityEngine;

public class HorizontalCameraCon : MonoBehaviour
{
    /// <summary>
    /// Transform moved by drags, flings, edge nudges and floor changes; the vertical snaps tween
    /// Camera.main instead.
    /// </summary>
    public Transform cam;
    /// <summary>
    /// With rightTopTrans, bounds the camera centre, which is kept half a view width and height
    /// inside these two corners.
    /// </summary>
    public Transform leftBottomTrans;
    public Transform rightTopTrans;
    private float cameraWidth;
    private float cameraHeight;
    private Vector3 preDragPosition = Vector3.zero;
    /// <summary>
    /// Screen point where the current pan began. Vector3.zero means no pan has started, so the
    /// first held frame records it and each release resets it.
    /// </summary>
    private Vector3 firstPos = Vector3.zero;
    private Vector3 camInitializePos = Vector3.zero;//Camera初始位置
    /// <summary>
    /// World units the camera moves for a drag across the full screen width.
    /// </summary>
    private float camScreenValue = 16f;
    private bool m_isDown;
    private Vector3 m_mousePressPosition;
    private Vector3 m_mouseDragPosition;
    public bool CanbeMove = true;
    /// <summary>
    /// Edge-nudge step in world units per frame; the locals named delta inside Update hide this
    /// constant.
    /// </summary>
    private const float delta = .1f;
    private const float scrollSpeed = 2f;
    private Vector3 camPrePos;
    private bool moveCamera;
    /// <summary>
    /// Seconds the pan has been held, counted from its second frame; a release under 0.15 s counts
    /// as a flick.
    /// </summary>
    private float touchtimer;
    private float peoplemovetimer;
    /// <summary>
    /// Optional transform whose x follows the camera centre during a pan.
    /// </summary>
    public Transform choosePeople;

    void Start()
    {
        Camera camera = Camera.main;
        float _x = camera.orthographicSize;
        float _screenValue = (float)Screen.width / Screen.height;
        // View height is twice orthographicSize, and width scales it by the aspect ratio; e.g.
        // size 5 on 1920x1080 gives 10 by about 17.78 world units.
        cameraHeight = _x * 2;
        cameraWidth = cameraHeight * _screenValue;
    }
    void Update()
    {
        // Input over UI skips the whole frame, including the release reset of the pan state.
        if (InputUtil.CheckMouseOnUI()) return;

        // Only frames with fewer than two touches are handled.
        if (Input.touchCount < 2)
        {
            if (Input.GetMouseButtonDown(0))
            {
                // A zero-direction 2D raycast returns the collider under the cursor. Empty space
                // starts a pan, a SpriteDrag or one of the listed layers blocks it, and any other
                // collider allows it.
                var ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider == null)
                {
                    moveCamera = true;
                }
                else
                {
                    var sd = ray.collider.gameObject.GetComponent<SpriteDrag>();
                    if (sd != null || ray.collider.gameObject.layer == LayerMask.NameToLayer("Container") || ray.collider.gameObject.layer == LayerMask.NameToLayer("SpriteDrag")
                        || ray.collider.gameObject.layer == LayerMask.NameToLayer("Default") || ray.collider.gameObject.layer == LayerMask.NameToLayer("PeopleContainer") || ray.collider.gameObject.layer == LayerMask.NameToLayer("PeopleBody"))
                    {
                        moveCamera = false;
                    }
                    else
                    {
                        moveCamera = true;
                    }
                }

            }
            if (Input.GetMouseButton(0))
            {
                // Checked on every held frame: passing over a draggable or listed-layer collider
                // cancels the pan for the rest of the press, and nothing here turns it back on.
                var ray = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
                if (ray.collider != null)
                {
                    var sd = ray.collider.gameObject.GetComponent<SpriteDrag>();
                    if (sd != null || ray.collider.gameObject.layer == LayerMask.NameToLayer("Container") || ray.collider.gameObject.layer == LayerMask.NameToLayer("SpriteDrag")
                        || ray.collider.gameObject.layer == LayerMask.NameToLayer("Default") || ray.collider.gameObject.layer == LayerMask.NameToLayer("PeopleContainer") || ray.collider.gameObject.layer == LayerMask.NameToLayer("PeopleBody"))
                    {
                        moveCamera = false;
                    }
                }

                if (moveCamera)
                {
                    // The first panning frame only records the start point and camera position;
                    // movement begins on the next frame.
                    if (firstPos == Vector3.zero)
                    {
                        firstPos = Input.mousePosition;
                        camInitializePos = cam.transform.position;
                    }
                    else
                    {
                        touchtimer += Time.deltaTime;

                        // The offset is measured from the start point, so the position is rebuilt
                        // from camInitializePos each frame; e.g. dragging right across half of a
                        // 1920 px screen gives value 0.5 and moves the camera 8 units left before
                        // clamping.
                        var delta = Input.mousePosition - firstPos;
                        var value = delta.x / Screen.width;
                        // This local hides the cam field, so the field is reached as this.cam
                        // below.
                        var cam = camInitializePos - new Vector3(camScreenValue * value, 0, 0);
                        this.cam.transform.position = CheckCameraPosition(cam);


                        if (choosePeople != null)
                        {
                            choosePeople.position = new Vector3(this.cam.position.x, choosePeople.position.y,
                                choosePeople.position.z);
                        }

                    }
                    // Swipes of over 200 px, tested on every held frame: up tweens Camera.main to
                    // the bottom limit and down to the top limit, each only when the camera is not
                    // already past it.
                    if (GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.up && Vector2.Distance(firstPos, Input.mousePosition) > 200)
                    {
                        if (Camera.main.transform.position.y > leftBottomTrans.transform.position.y + cameraHeight / 2)
                        {
                            Camera.main.transform.DOMoveY(leftBottomTrans.transform.position.y + cameraHeight / 2, 0.5f, false);
                        }
                    }
                    else if ((GetMouseDirection(firstPos, Input.mousePosition) == moveDirection.down) && Vector2.Distance(firstPos, Input.mousePosition) > 200)
                    {
                        if (Camera.main.transform.position.y < rightTopTrans.transform.position.y - cameraHeight / 2)
                        {
                            Camera.main.transform.DOMoveY(rightTopTrans.transform.position.y - cameraHeight / 2, 0.5f, false);
                        }
                    }
                }
                else
                {
                    // Edge nudge while not panning: within a tenth of the screen width from either
                    // side (192 px or 1728 px on a 1920 px screen) the camera steps 0.1 units per
                    // frame.
                    if (CanbeMove)
                    {
                        if (Input.mousePosition.x < Screen.width / 10)
                        {

                            var o = cam.transform.position.x - delta;
                            var CmCtrl = CheckCameraPosition(new Vector3(o, cam.transform.position.y, cam.transform.position.z));
                            cam.transform.position = CmCtrl;

                        }
                        else if (Input.mousePosition.x > Screen.width * 9 / 10)
                        {

                            var o = cam.transform.position.x + delta;
                            var CmCtrl = CheckCameraPosition(new Vector3(o, cam.transform.position.y, cam.transform.position.z));
                            cam.transform.position = CmCtrl;
                        }
                    }
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                if (moveCamera)
                {
                    // A flick is a release under 0.15 s of pan time with over 300 px of horizontal
                    // travel. It tweens the camera a further twice the mapped distance over 0.2 s,
                    // clamped; e.g. 480 px on a 1920 px screen gives value 0.25 and a target 8
                    // units away, opposite to the drag.
                    if (touchtimer < 0.15f)
                    {
                        if (firstPos != Vector3.zero)
                        {
                            var delta = Input.mousePosition - firstPos;
                            if (Mathf.Abs(delta.x) > 300)
                            {
                                var value = delta.x / Screen.width;
                                var targetPos = cam.transform.position - new Vector3(camScreenValue * value * 2, 0, 0);
                                targetPos = CheckCameraPosition(targetPos);
                                cam.transform.DOMove(targetPos, 0.2f).SetEase(Ease.Linear);
                            }
                        }
                    }
                }

                // Reset on every release, so the next press starts a fresh pan.
                firstPos = Vector3.zero;
                moveCamera = false;
                touchtimer = 0;
            }
        }
    }

    /// <summary>
    /// Returns x moved 2 units left, or the leftmost allowed camera x when that step would cross
    /// the left limit.
    /// </summary>
    private float GetRightMovePos(Vector3 pos)
    {
        if (pos.x - 2 - leftBottomTrans.transform.position.x < cameraWidth / 2)
        {
            return leftBottomTrans.transform.position.x + cameraWidth / 2;
        }
        else
        {
            return pos.x - 2;
        }
    }
    /// <summary>
    /// Mirror of GetRightMovePos: returns x moved 2 units right, or the rightmost allowed x.
    /// </summary>
    private float GetLeftMovePos(Vector3 Pos)
    {
        if (rightTopTrans.transform.position.x - Pos.x - 2 < cameraWidth / 2)
        {
            return rightTopTrans.transform.position.x - cameraWidth / 2;
        }
        else
        {
            return Pos.x + 2;
        }

    }


    /// <summary>
    /// Clamps x and y so the view stays between the corners, and passes z through. If the area is
    /// narrower than the view, the lower-bound check wins. Example: corners at x 0 and 30 with a
    /// 17.78-wide view keep x within about 8.89 to 21.11.
    /// </summary>
    private Vector3 CheckCameraPosition(Vector3 pos)
    {
        var newPosX = pos.x;

        if (newPosX < leftBottomTrans.transform.position.x + cameraWidth / 2)
        {
            newPosX = leftBottomTrans.transform.position.x + cameraWidth / 2;
        }
        else if (newPosX > rightTopTrans.transform.position.x - cameraWidth / 2)
        {
            newPosX = rightTopTrans.transform.position.x - cameraWidth / 2;
        }

        var newPosY = pos.y;

        if (newPosY < leftBottomTrans.transform.position.y + cameraHeight / 2)
        {
            newPosY = leftBottomTrans.transform.position.y + cameraHeight / 2;
        }
        else if (newPosY > rightTopTrans.transform.position.y - cameraHeight / 2)
        {
            newPosY = rightTopTrans.transform.position.y - cameraHeight / 2;
        }

        return new Vector3(newPosX, newPosY, pos.z);
    }

    private enum moveDirection
    {
        up,
        down,
        left,
        right,
        none
    }

    private moveDirection GetMouseDirection(Vector2 tempPos, Vector2 mousePosition)
    {
        // Vector2.Angle gives 0 to 180 degrees from +x. When the pointer is below the start, the
        // angle becomes 360 minus that, giving a full counterclockwise angle. The exact boundaries
        // 0, 45, 135, 225 and 315 fall through to none.
        float angle = Vector2.Angle(mousePosition - tempPos, Vector2.right);
        //鼠标位置小于拖拽开始的位置   5点钟的位置反向  原理类似与5点钟时辰小于6点钟
        if (tempPos.y > mousePosition.y)
        {
            angle = 360f - angle;
        }
        if ((angle > 315 && angle < 360) || (angle > 0 && angle < 45))
        {
            return moveDirection.right;
        }
        else if (angle > 45 && angle < 135)
        {
            return moveDirection.up;
        }
        else if (angle > 135 && angle < 225)
        {
            return moveDirection.left;
        }
        else if (angle > 225 && angle < 315)
        {
            return moveDirection.down;
        }
        else
        {
            return moveDirection.none;
        }
    }

    /// <summary>
    /// Tweens the camera to y 0 over 0.5 s, keeping x and z; GoFloor2 does the same for y 10.
    /// Neither target goes through CheckCameraPosition.
    /// </summary>
    public void GoFloor1()
    {
        camPrePos = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.Linear);
    }

    public void GoFloor2()
    {
        camPrePos = new Vector3(cam.transform.position.x, 10, cam.transform.position.z);
        cam.transform.DOMove(camPrePos, 0.5f).SetEase(Ease.Linear);
    }
}
