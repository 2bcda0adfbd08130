/*
 * Toggles a map overlay with a key. Init captures the player car and the current task's finish
 * from GameManager. Show opens the Popup on this GameObject, enables the map camera and projects
 * both positions, offset by MainTerrain's position, into the UI marks.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPopup : MonoBehaviour
{
    private Popup _popup;

    public Camera MapCamera;

    public RectTransform PlayerMark, TargetMark;

    public Transform Player;
    public Transform Target;
    public Transform MainTerrain; //Ссылка на нашу карту

    public KeyCode key;
    private Popup popup
    {
        get
        {
            if (_popup == null)
            {
                _popup = GetComponent<Popup>();
            }
            return _popup;
        }
    }

    private bool Open
    {
        // Open state follows whether the Popup's Back child is active.
        get { return popup.Back.activeInHierarchy; }
    }

    public void Init()
    {
        if (popup.closeOnAwake) Close();
        Player = GameManager.instance.playerCar.transform;
        Target = GameManager.instance.taskController.currentTask.finishPosition; 
    }

    public void Show()
    {
        popup.Show();
        MapCamera.enabled = true;
        PlayerMark.anchoredPosition = RectTransformUtility.WorldToScreenPoint(MapCamera, Player.position + MainTerrain.position);
        // Rotates the player mark by the negated heading plus 90 degrees so the arrow turns with
        // the car's yaw. The marks are set once per Show and do not follow while the map stays
        // open.
        PlayerMark.localEulerAngles = new Vector3(0,0, -Player.eulerAngles.y + 90);
        TargetMark.anchoredPosition = RectTransformUtility.WorldToScreenPoint(MapCamera, Target.position + MainTerrain.position);
    }

    private void Update()
    {
        if (Input.GetKeyDown(key))
        {
            if (Open)
            {
                Close();
            }
            else
            {
                Show();
            }
        }
    }

    /// <summary>
    /// Also turns MapCamera off; Show turns it on again.
    /// </summary>
    public void Close()
    {
        popup.Close();
        MapCamera.enabled = false;
    }
}
