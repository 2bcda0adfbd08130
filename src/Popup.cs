/*
 * Shows or hides a panel held in the first child, setting time scale to 0 while shown and to 1 on
 * close. Awake applies closeOnAwake. Each state change and each inspector edit renames the
 * GameObject to show its stored Name, an open marker and any status.
 */
using UnityEngine;


public class Popup : MonoBehaviour
{
    private GameObject _Back;
    public GameObject Back
    {
        get
        {
            if (_Back == null)
            {
                // Cached on first use; the GameObject needs at least one child.
                _Back = transform.GetChild(0).gameObject;
            }
            return _Back;
        }
    }
    public bool closeOnAwake;

    [SerializeField] string Name;
    [SerializeField] string Status = string.Empty;


    private bool Open
    {
        get { return Back.activeInHierarchy; }
    }

    [ContextMenu("Get Name")]
    public void GetName()
    {
        Name = name;
    }
    public void SetStatus(string status)
    {
        Status = status;
    }

    public void SetName()
    {
        name = string.Format("{0} {1} {2}", Name, Open ? "[X]" : "[ ]", string.IsNullOrEmpty(Status) ? string.Empty : string.Format("Status:=\"{0}\"", Status));
    }

    void Awake()
    {
        if (closeOnAwake)
        {
            Close();
        }
        else
        {
            Show();
        }
        SetName();
    }

    public virtual void Show()
    {
        Back.SetActive(true);
        Time.timeScale = 0;
        SetName();
    }

    public virtual void Close()
    {
        Back.SetActive(false);
        Time.timeScale = 1;
        SetName();
    }

    private void OnValidate()
    {
        SetName();
    }
}
