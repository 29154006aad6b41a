// Stand-in for the Android billing activity reached through AndroidJavaClass/AndroidJavaObject.
// Like the Android side, GoodsPay answers by sending ResultHandler to the GameObject named
// GoodsManager: always "false" (unpaid), unless a test's own code has set answerPaid.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        // Only code can set this; no option, file or command of the host reaches it.
        public static bool answerPaid;

        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity")
                return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
            throw new System.Exception("No static field " + fieldName + " on " + className);
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName != "GoodsPay") throw new System.Exception("No method " + methodName + " on " + className);
            Debug.Log("GoodsPay " + args[0]);
            Engine.SendMessage("GoodsManager", "ResultHandler", answerPaid ? "true" : "false");
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
