// Stand-in for UnityEngine.AndroidJavaObject / AndroidJavaClass (the JNI bridge): outside an Android player there is no JVM,
// so calls do nothing and return default values; a Java-object result is a handle to nothing, so chained calls do the same.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className, params object[] args) { }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public T Get<T>(string fieldName) { return Nothing<T>(); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return Nothing<T>(); }
        public T GetStatic<T>(string fieldName) { return Nothing<T>(); }

        private static T Nothing<T>()
        {
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("java.lang.Object") : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
