// Stand-in for UnityEngine's AndroidJavaObject: there is no Android runtime, so calls do nothing and return defaults.
namespace UnityEngine
{
    /// <summary>
    /// Calls reach no Java object here: Call logs and returns the default value, and CallStatic,
    /// Get and GetStatic silently return it, unlike Unity, which calls into Java.
    /// </summary>
    public class AndroidJavaObject : System.IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call " + ClassName + "." + methodName + ": no Android runtime");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            Debug.Log("AndroidJavaObject.Call " + ClassName + "." + methodName + ": no Android runtime");
            return default(T);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return default(T);
        }

        public void CallStatic(string methodName, params object[] args)
        {
        }

        public T Get<T>(string fieldName)
        {
            return default(T);
        }

        public T GetStatic<T>(string fieldName)
        {
            return default(T);
        }

        public void Dispose()
        {
        }
    }
}
