// Stand-in for the Unity engine's Android bridge: a Java class is the stand-in type in stubs/ whose
// full name is the class name, reached by reflection.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object instance;
        readonly Type type;

        internal AndroidJavaObject(object instance, Type type)
        {
            this.instance = instance;
            this.type = type;
        }

        public void Call(string methodName, params object[] args) => Invoke(instance, methodName, args);

        public T Call<T>(string methodName, params object[] args) => Result<T>(Invoke(instance, methodName, args));

        public T CallStatic<T>(string methodName, params object[] args) => Result<T>(Invoke(null, methodName, args));

        public T GetStatic<T>(string fieldName) => Result<T>(type.GetField(fieldName).GetValue(null));

        object Invoke(object target, string methodName, object[] args)
        {
            args = args.Select(a => a is AndroidJavaObject wrapped ? wrapped.instance : a).ToArray();
            return type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length).Invoke(target, args);
        }

        static T Result<T>(object value) => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)(value == null ? null : new AndroidJavaObject(value, value.GetType())) : (T)value;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        // A class with no stand-in throws, as on a device that lacks it.
        public AndroidJavaClass(string className)
            : base(null, typeof(AndroidJavaClass).Assembly.GetType(className) ?? throw new Exception("java.lang.ClassNotFoundException: " + className))
        {
        }
    }
}
