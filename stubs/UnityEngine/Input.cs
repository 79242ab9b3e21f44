//Stand-In for the Unity Engine: Input, GUI and PlayerPrefs, with only the members that the game calls
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        Return, A, D, RightArrow, LeftArrow
    }

    public enum TouchPhase {
        Began
    }

    public struct Touch {
        public Vector2 position;
        public TouchPhase phase;
    }

    //Set by the Host each Frame
    public static class Input {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];
        public static Vector3 acceleration;

        public static int touchCount {
            get {
                return touches.Length;
            }
        }

        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key) {
            return keysUp.Contains(key);
        }

        public static bool GetMouseButtonDown(int button) {
            // In this stub, only button 0 can report a press, through mouseDown; Unity also
            // reports buttons 1 and 2.
            return button == 0 && mouseDown;
        }
    }

    //Records what the Frame Drew
    public static class GUI {
        public static readonly List<string> drawn = new List<string>();

        public static void DrawTexture(Rect position, Texture image) {
            drawn.Add((image == null ? "(no texture)" : image.name) + " " + position);
        }

        public static void Label(Rect position, string text) {
            drawn.Add("\"" + text + "\" " + position);
        }
    }

    //Kept in Memory
    public static class PlayerPrefs {
        private static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value) {
            ints[key] = value;
        }

        /// <summary>
        /// Save writes nothing here, while Unity writes the preferences to disk.
        /// </summary>
        public static void Save() {
        }

        public static void DeleteAll() {
            ints.Clear();
        }
    }
}
