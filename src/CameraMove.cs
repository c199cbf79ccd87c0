/*
 * Lets the player pan the map camera sideways by dragging and keeps it inside the map's bounds.
 * Update tracks one mouse or touch press. While the button is held, it nudges the camera in fixed
 * steps. On release it adds a longer eased glide. Every move goes through MoveCameraToPosition,
 * which clamps the target against edges built from the camera's view size and the pixel size read
 * in Start. It then tweens the camera's local position and clamps the current position again
 * through VerifyPosition.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class CameraMove : MonoBehaviour {
    public Camera mMapCamera;
    /// <summary>
    /// Pixel width of mMapCamera, set once in Start, used as the far horizontal limit in the bounds
    /// maths.
    /// </summary>
    float mMapWidth;
    float mMapHeight;
    public Transform mMapRoot;
    bool m_isDown = false;              //是否以按下
    Vector3 m_mousePressPosition;       //鼠标按下位置
    Vector3 m_mouseDragPosition;       //鼠标拖动拖动时的位置
    /// <summary>
    /// Mouse position at the last step that actually moved the camera; small drags are measured
    /// from here, so they add up until they pass the threshold.
    /// </summary>
    Vector3 preDragPosition;
    // Use this for initialization
    void Start () {
        mMapHeight = mMapCamera.pixelHeight;
        mMapWidth = mMapCamera.pixelWidth;    
    }
    /// <summary>
    /// World units the camera moves per drag step; the release glide uses five times this.
    /// </summary>
    const float delta = 0.3f;
    /// <summary>
    /// Minimum horizontal mouse movement in pixels before a drag step fires, and also the divisor
    /// that turns glide distance into tween seconds.
    /// </summary>
    const float scrollSpeed = 5;
    // Update is called once per frame
    void Update () {
        // 多指禁止操作
        if (Input.touchCount < 2)
        {
            // 按下鼠标
            if (Input.GetMouseButtonDown(0))
            {
                if (m_isDown == false)
                {
                    m_isDown = true;
                    m_mousePressPosition = Input.mousePosition;     //记录按下的位置
                    preDragPosition = Input.mousePosition;
                    // Stops any running tween that targets this component's transform, so a new
                    // press halts a glide.
                    transform.DOKill();
                }
            }
            else if (m_isDown && Input.GetMouseButton(0))
            {
                m_mouseDragPosition = Input.mousePosition;
                Vector3 offset = m_mouseDragPosition - preDragPosition;
                // Moves under 5 pixels since the last step do nothing, so tiny jitter does not
                // scroll the map.
                if (Mathf.Abs(offset.x) < scrollSpeed)
                {
                    return;
                }
                // Only the sign of the drag is used: dragging right by any amount over the
                // threshold moves the camera 0.3 units left, so the map follows the finger.
                float x = this.transform.position.x - delta * Mathf.Sign(offset.x);
                Vector3 targetPos = new Vector3(x, mMapCamera.transform.position.y, mMapCamera.transform.position.z);
                // A zero duration makes the drag step apply at once instead of easing.
                MoveCameraToPosition(targetPos, 0);
                preDragPosition = m_mouseDragPosition;
            }
            else if (m_isDown && Input.GetMouseButtonUp(0))
            {
                m_isDown = false;
                Vector3 offset = Input.mousePosition - preDragPosition;
                // The release glide goes 1.5 units (0.3 × 5) against the last drag direction.
                float x = mMapCamera.transform.position.x - delta * 5 * Mathf.Sign(offset.x);
                Vector3 targetPos = new Vector3(x, mMapCamera.transform.position.y, mMapCamera.transform.position.z);
                // Duration comes from the x/y distance to the target divided by 5, so the 1.5 unit
                // glide takes 0.3 seconds.
                float dis = Vector2.Distance(targetPos, mMapCamera.transform.position);
                MoveCameraToPosition(targetPos,dis/scrollSpeed );
            }
      
        }
    }
    public void MoveCameraToPosition(Vector3 pos, float time = 2f, UnityAction  callback =null)
    {
        if (mMapCamera != null)
        {
            // Keeps the caller's x and y but takes z from the camera's current local position, so
            // the camera never moves in depth.
            pos = Vector3.right * pos.x + Vector3.up * pos.y + Vector3.forward * mMapCamera.transform.localPosition.z;
            float cameraOrthographic = mMapCamera.orthographicSize;
            // Half the view width in world units. For example, with a 1920×1080 screen and
            // orthographic size 5, the half width is 5 × 1920 / 1080 ≈ 8.89.
            float halfCameraWidth = Screen.width * cameraOrthographic / Screen.height;
            float halfCameraHeight = cameraOrthographic;
            Vector3 targetPosition = pos;
            Vector2 mapPadding = new Vector2(halfCameraWidth, halfCameraHeight);
            // The half-size padding is turned into mMapRoot's local space. Its x and y become the
            // minimum edges, and the stored pixel size minus them become the maximum edges.
            Vector2 mapEdgePosition = mMapRoot.InverseTransformPoint(mapPadding);
            float minWidthEdge = mapEdgePosition.x;
            float minHeightEdge = mapEdgePosition.y;
            float maxWidthEdge = mMapWidth - mapEdgePosition.x;
            float maxHeightEdge = mMapHeight - mapEdgePosition.y;
            float x = Mathf.Clamp(targetPosition.x, minWidthEdge, maxWidthEdge);
            float y = Mathf.Clamp(targetPosition.y, minHeightEdge, maxHeightEdge);
            float finalX = x;
            float finalY = y;
            // Clamp has already limited x and y, so these checks only pin values that sit exactly
            // on an edge.
            if (x >= maxWidthEdge)
            {
                finalX = maxWidthEdge;
            }
            else if (x <= minWidthEdge)
            {
                finalX = minWidthEdge;
            }

            if (y >= maxHeightEdge)
            {
                finalY = maxHeightEdge;
            }
            else if (y <= minHeightEdge)
            {
                finalY = minHeightEdge;
            }
            targetPosition = Vector3.right * finalX + Vector3.up * finalY + Vector3.forward * pos.z;
            var moveTween = mMapCamera.transform.DOLocalMove(targetPosition, time);
            // The callback, if one is given, runs only when the tween finishes; a tween killed by
            // a new press never calls it.
            moveTween.OnComplete(() => {
                if (callback != null)
                {
                    callback();
                }
            });
            // Runs right after the tween starts, so it clamps the camera's current position, not
            // the tween's target.
            VerifyPosition();
        }
    
    }
    /// <summary>
    /// 边界控制
    /// </summary>
    /// <returns></returns>
    bool VerifyPosition()
    {
        float cameraOrthographic = mMapCamera.orthographicSize;
        float halfCameraWidth = Screen.width * cameraOrthographic / Screen.height;
        float halfCameraHeight = cameraOrthographic;
        Vector3 myPosition = mMapCamera.transform.localPosition;
        Vector2 mapPadding = new Vector2(halfCameraWidth, halfCameraHeight);
        Vector2 mapEdgePosition = mMapRoot.InverseTransformPoint(mapPadding);
        float minWidthEdge = mapEdgePosition.x;
        float minHeightEdge = mapEdgePosition.y;
        float maxWidthEdge = mMapWidth - mapEdgePosition.x;
        float maxHeightEdge = mMapHeight - mapEdgePosition.y;
        float positionX = Mathf.Clamp(myPosition.x, minWidthEdge, maxWidthEdge);
        float positionY = Mathf.Clamp(myPosition.y, minHeightEdge, maxHeightEdge);
        mMapCamera.transform.localPosition = new Vector3(positionX, positionY, myPosition.z);
        if (positionX >= maxWidthEdge || positionX <= minWidthEdge || positionY >= maxHeightEdge || positionY <= minHeightEdge)
        {
            return true;
        }
        return false;
    }
}
