// Stand-in for the Unity engine, which is not rebuilt: the UI components the scripts use,
// shown by the start's look command rather than drawn.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour { }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
            {
                try
                {
                    call();
                }
                catch (System.Exception e)
                {
                    System.Console.WriteLine(e);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : EventSystems.UIBehaviour
    {
        public Sprite sprite;
        public Color color;

        // Blank art has no size of its own to take.
        public void SetNativeSize() { }
    }

    public class Button : EventSystems.UIBehaviour
    {
        public bool interactable = true;
        public Events.UnityEvent onClick = new Events.UnityEvent();
    }

    public class Text : EventSystems.UIBehaviour
    {
        public string text;
    }

    public class Slider : EventSystems.UIBehaviour
    {
        public float value;
    }
}
