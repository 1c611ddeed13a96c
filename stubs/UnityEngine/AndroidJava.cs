// Stand-in for Unity's Java bridge (AndroidJavaClass/AndroidJavaObject). There is no Java here: a call
// answers plainly by its method name (a version, an id string, a country) or with an empty value, and an
// object-valued call answers with another stand-in object.
using System;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        static string s_uuid;
        readonly string m_class;

        public AndroidJavaObject(string className, params object[] args) { m_class = className; }

        static object Answer(string method, Type type)
        {
            if (type == typeof(AndroidJavaObject) || type == typeof(AndroidJavaClass)) return new AndroidJavaObject(method);
            if (type == typeof(string))
            {
                switch (method)
                {
                    case "VersionName": return Application.version;
                    case "PackageName": return Application.bundleIdentifier;
                    // The device's id is the same at each start of the game on this device (its data folder).
                    case "getUUID": return s_uuid ?? (s_uuid = new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(Application.persistentDataPath ?? ""))).ToString());
                    case "getRandomUUID": return s_uuid = Guid.NewGuid().ToString();
                    case "getCountry": return "US";
                    case "getLanguage": return "en";
                    case "getId": return "00000000-0000-4000-8000-000000000000";
                    case "getString": return "0123456789abcdef";
                    default: return "";
                }
            }
            if (type == typeof(bool)) return false;
            if (type.IsValueType) return Activator.CreateInstance(type);
            return null;
        }

        public void Call(string methodName, params object[] args) { }
        public T Call<T>(string methodName, params object[] args) { return (T)Answer(methodName, typeof(T)); }
        public void CallStatic(string methodName, params object[] args) { }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Answer(methodName, typeof(T)); }
        public T Get<T>(string fieldName) { return (T)Answer(fieldName, typeof(T)); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return (T)Answer(fieldName, typeof(T)); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public void Dispose() { }
        public override string ToString() { return m_class; }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly AndroidJavaClass javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = new AndroidJavaClass(javaInterface); }
    }
}
