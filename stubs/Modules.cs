// Stands in for the Unity engine's UI, TextMeshPro, event system, events and scene manager.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        [SerializeField] float m_FillAmount = 1;
        public Color color = Color.white;

        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Engine.Change(m_FillAmount, value, $"fill: {name} {value:0.00}"); }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        [UnityEngine.SerializeField] string m_Text = "";

        public string text { get => m_Text; set => m_Text = UnityEngine.Engine.Change(m_Text, value, $"text: {name} \"{value}\""); }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; private set; }
        public GameObject currentSelectedGameObject { get; private set; }

        void OnEnable() => current = this;
        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> s_Scenes = new();

        public static void Register(int sceneBuildIndex, Action compose) => s_Scenes[sceneBuildIndex] = compose;
        public static void LoadScene(int sceneBuildIndex) => Engine.Load(s_Scenes[sceneBuildIndex]);
    }
}
