//Stand-In for the Unity Engine: Values, Time, Screen, Platform and Logs, with only the members that the game calls
namespace UnityEngine {
    public struct Vector2 {
        public float x, y;

        public Vector2(float x, float y) {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }
    }

    public struct Quaternion {
        /// <summary>
        /// This identity is all zeros, while Unity's identity has w 1.
        /// </summary>
        public static readonly Quaternion identity = new Quaternion();
    }

    public struct Rect {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public float xMin { get { return x; } }
        public float xMax { get { return x + width; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }

        public override string ToString() {
            // This prints bare numbers, whereas Unity's Rect prints labelled values with two
            // decimals.
            return "(" + x + ", " + y + ", " + width + ", " + height + ")";
        }
    }

    public static class Mathf {
        public static float Log(float f, float p) {
            return (float)System.Math.Log(f, p);
        }

        public static float Clamp(float value, float min, float max) {
            return System.Math.Clamp(value, min, max);
        }
    }

    public static class Random {
        private static readonly System.Random random = new System.Random();

        //Upper Bound Excluded
        public static int Range(int min, int max) {
            return random.Next(min, max);
        }
    }

    public static class Time {
        //Set by the Host each Frame
        public static float unscaledDeltaTime;
        public static float timeScale = 1f;

        public static float deltaTime {
            get {
                return unscaledDeltaTime * timeScale;
            }
        }
    }

    public static class Screen {
        /// <summary>
        /// These are writable here, whereas in Unity Screen.width and height are read-only.
        /// </summary>
        public static int width = 768;
        public static int height = 1024;
        public static int sleepTimeout;
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform {
        OSXEditor, WindowsEditor, LinuxPlayer, IPhonePlayer, Android
    }

    public static class Application {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
    }

    public static class Debug {
        public static void Log(object message) {
            System.Console.WriteLine(message);
        }

        public static void LogWarning(object message) {
            System.Console.WriteLine("Warning: " + message);
        }
    }
}
