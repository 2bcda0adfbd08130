// Stand-in for the Unity engine (UnityEngine.UI): UI components that hold values, and button clicks.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI;

/// <summary>Something drawn on the UI, with a colour.</summary>
public class Graphic : Behaviour
{
    public Color color = Color.white;
}

public class Text : Graphic
{
    public string text = "";
    public Font font;
}

public class Image : Graphic
{
    public Sprite sprite;
}

/// <summary>A UI control that can be made non-interactable.</summary>
public class Selectable : Behaviour
{
    public bool interactable = true;
}

/// <summary>A button; the host clicks it through onClick.Invoke().</summary>
public class Button : Selectable
{
    /// <summary>The listeners called on a click.</summary>
    public class ButtonClickedEvent
    {
        readonly List<Action> listeners = new List<Action>();

        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>Calls each listener; an exception is logged and the others still run.</summary>
        public void Invoke()
        {
            foreach (Action call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    public ButtonClickedEvent onClick = new ButtonClickedEvent();
}

public class Scrollbar : Selectable
{
    public float value;
}
