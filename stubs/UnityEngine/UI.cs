// Stand-in for the Unity engine, which these machines cannot have: its UI, event system, events
// and scene manager, as far as the game's scripts and the start use them.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }

    public class Button : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        event Action listeners;

        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Holds the selected object; the Submit button (a controller's press) clicks its Button.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;

        void Awake()
        {
            current = this;
        }

        void Update()
        {
            if (Input.GetButtonDown("Submit"))
            {
                currentSelectedGameObject?.GetComponent<Button>()?.onClick.Invoke();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The scene asked for is built at the start of the next frame.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.sceneToLoad = sceneBuildIndex;
    }
}
