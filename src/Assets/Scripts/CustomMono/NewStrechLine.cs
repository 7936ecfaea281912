/*
 * Stretches a UI image into a line that runs from this object toward another RectTransform or
 * toward the current input position. SetupBetweenTwoPoint aims and sizes the line once.
 * SetupBetweenPointAndInput sets followMouse, so LateUpdate aims and sizes it again each frame.
 * StopFollowingMouse and Disable hide the parent object.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class NewStrechLine : MonoBehaviour {

    [SerializeField]
    private RectTransform parentTransform;
    [SerializeField]
    private RectTransform rectTransform;
    [SerializeField]
    private float width;
    [SerializeField]
    private Canvas parentCanvas;
    [SerializeField]
    private Image image;
    [SerializeField]
    InputButtonsMaster master;
    [SerializeField]
    CanvasScaler scaler;
    bool followMouse = false;

    public void SetupBetweenTwoPoint(RectTransform OtherRect)
    {
        if (!parentTransform.gameObject.activeSelf)
        {
            parentTransform.gameObject.SetActive(true);
        }
        

        followMouse = false;

        Vector3 distanceTemp = OtherRect.position - transform.position;
        // Atan2 measures from the +x axis, and 90 is taken off because the line's length runs
        // along its local y. A target straight above gives 90 - 90 = 0, so no rotation.
        float angle = Mathf.Atan2(distanceTemp.y, distanceTemp.x) * Mathf.Rad2Deg - 90;
        rectTransform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
        rectTransform.sizeDelta = new Vector2(width, CustomGUIRectTransformClac.DistanceBetweenTwoRectTransfromWithUIScaler(parentCanvas, scaler, rectTransform, OtherRect));
    }

    public void SetupBetweenPointAndInput()
    {
        if (!parentTransform.gameObject.activeSelf)
        {
            parentTransform.gameObject.SetActive(true);
        }
        followMouse = true;
    }

    public void Disable()
    {
        parentTransform.gameObject.SetActive(false);
    }
    public void StopFollowingMouse()
    {
        followMouse = false;
        Disable();
    }
    
    void LateUpdate()
    {
        if (followMouse)
        {
            // The input position is compared with this object's screen point, so it is treated as
            // screen coordinates.
            Vector3 MainPosScreenPos = Camera.main.WorldToScreenPoint(transform.position);

            Vector3 distanceV = master.GetInputPosition3d() - MainPosScreenPos;
            float angle = Mathf.Atan2(distanceV.y, distanceV.x) * Mathf.Rad2Deg - 90;
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            Vector2 anchoredPos;
            // Maps the input point into the line's local space; the distance from the anchored
            // position to that point becomes the line's length.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, master.GetInputPosition3d(), parentCanvas.worldCamera, out anchoredPos);

            rectTransform.sizeDelta = new Vector2(width, Vector2.Distance(rectTransform.anchoredPosition, anchoredPos));
        }
    }
}
