// Stand-in for Unity's Android Java bridge (AndroidJavaClass / AndroidJavaObject) and for the game's
// Java side behind it: every call is printed as one line instead of going to Java. The activity's
// ShowVideo plays a video for about 2 seconds of game time and then sends FreeCoinReward to the
// free-coin popup by its object name, as the Java side does; exit quits the application.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        const string ActivityName = "<activity>";

        readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine($"[android] {className}.{methodName}({Format(args)})");
            if (className != ActivityName) return;

            if (methodName == "ShowVideo")
            {
                float left = 2f;
                Action play = null;
                play = () =>
                {
                    left -= Time.deltaTime;
                    if (left > 0) return;
                    Engine.FrameUpdate -= play;
                    Console.WriteLine("[android] video ended: UnitySendMessage(FreeCoinPopupBox(Clone), FreeCoinReward)");
                    GameObject popup = GameObject.Find("FreeCoinPopupBox(Clone)");
                    if (popup != null) popup.SendMessage("FreeCoinReward");
                };
                Engine.FrameUpdate += play;
            }
            else if (methodName == "exit")
            {
                Application.Quit();
            }
        }

        public void Dispose()
        {
        }

        public override string ToString() => className;

        internal static string Format(object[] args) =>
            string.Join(", ", args.Select(a => a == null ? "null" : a.ToString()));

        internal static AndroidJavaObject NewActivity() => new AndroidJavaObject(ActivityName);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        public T GetStatic<T>(string fieldName) => (T)(object)NewActivity();

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine($"[android] {this}.{methodName}({Format(args)})");
        }
    }
}
