// A stand-in for Unity's UnityEngine.UI, UnityEngine.SceneManagement and TMPro, not the real packages:
// only the members that src/ calls and the example host needs.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Button : Component
    {
        public bool interactable = true;
        public Action onClick;   // the click listener, run by Engine.Tap
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is loaded at the end of the frame.
        public static void LoadSceneAsync(string sceneName) => Engine.pendingScene = sceneName;
    }
}

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public Color color = new Color(1, 1, 1);
    }

    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
