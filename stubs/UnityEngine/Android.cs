// Stand-in for the Unity engine's Android bridge on a device: just the calls ToastMessageScript
// makes. runOnUiThread runs the runnable; a Toast's show prints "toast: TEXT".
namespace UnityEngine
{
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : System.IDisposable
    {
        protected readonly string className;
        private readonly object[] args;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            this.args = args;
        }

        public void Call(string methodName, params object[] args)
        {
            if (methodName == "runOnUiThread")
            {
                ((AndroidJavaRunnable)args[0])();
            }
            else if (className == "android.widget.Toast" && methodName == "show")
            {
                // A toast is made of (context, text, duration); the text is a java.lang.String.
                System.Console.WriteLine("toast: " + ((AndroidJavaObject)this.args[1]).args[0]);
            }
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(methodName == "getApplicationContext" ? "android.content.Context" : className);
        }

        /// <summary>
        /// No Java reference is held here, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }

        /// <summary>
        /// UnityPlayer.currentActivity gives the activity; Toast.LENGTH_SHORT is 0.
        /// </summary>
        public T GetStatic<T>(string fieldName)
        {
            return fieldName == "currentActivity" ? (T)(object)new AndroidJavaObject("android.app.Activity") : default;
        }

        /// <summary>
        /// Toast.makeText(context, text, duration) makes a toast.
        /// </summary>
        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)(object)new AndroidJavaObject(className, args);
        }
    }
}
