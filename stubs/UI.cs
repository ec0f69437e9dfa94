// Plain stand-in for Unity's events, event system, UI, scene manager and TextMeshPro: only the
// members that src/, example/ and the tests call, behaving as ../shared/ENGINE.md says. Not Unity.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (var call in calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class BaseEventData { }

    public class PointerEventData : BaseEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public enum EventTriggerType { PointerClick }

    /// <summary>
    /// Unity's EventTrigger answers pointer, drag and selection events. This one implements only
    /// the click handler, so only PointerClick entries ever run.
    /// </summary>
    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public class TriggerEvent : Events.UnityEvent<BaseEventData> { }

        public class Entry
        {
            public EventTriggerType eventID;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        public void OnPointerClick(PointerEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == EventTriggerType.PointerClick)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Player.RequestLoad(sceneName);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.UI.Graphic
    {
        public string text = "";
    }
}
