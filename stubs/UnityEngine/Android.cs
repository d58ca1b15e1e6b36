// Stand-in for Unity's AndroidJavaClass / AndroidJavaObject bridge: calls dispatch by Java class name to the .NET
// objects that the Android side (stubs/Android) registers, invoking the member of the same name.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>();
        internal readonly object target;
        internal readonly Type type;

        // The Android side: the .NET type that plays Java class className.
        public static void Register(string className, Type javaClass) { classes[className] = javaClass; }
        internal static void Reset() { classes.Clear(); }

        internal AndroidJavaObject(object target, Type type) { this.target = target; this.type = type; }

        protected AndroidJavaObject(string className)
        {
            // Missing classes, methods and fields throw InvalidOperationException in this stub,
            // where Unity throws AndroidJavaException.
            if (!classes.TryGetValue(className, out type))
                throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
        }

        public void Call(string methodName, params object[] args) { Invoke(target, methodName, args); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(target, methodName, args)); }
        public ReturnType CallStatic<ReturnType>(string methodName, params object[] args) { return Wrap<ReturnType>(Invoke(null, methodName, args)); }
        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo f = type.GetField(fieldName, flags);
            if (f != null) return Wrap<FieldType>(f.GetValue(null));
            PropertyInfo p = type.GetProperty(fieldName, flags);
            if (p != null) return Wrap<FieldType>(p.GetValue(null));
            throw new InvalidOperationException("java.lang.NoSuchFieldError: " + fieldName);
        }

        object Invoke(object self, string methodName, object[] args)
        {
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (self == null ? BindingFlags.Static : BindingFlags.Instance);
            // The method is chosen by name and argument count only, and the first one found wins;
            // Unity picks the Java overload from the argument types.
            foreach (MethodInfo m in type.GetMethods(flags))
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    return m.Invoke(self, args);
            throw new InvalidOperationException("java.lang.NoSuchMethodError: " + methodName);
        }

        static T Wrap<T>(object value)
        {
            if (value == null) return default(T);
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(value, value.GetType());
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
