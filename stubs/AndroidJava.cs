// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable). It reaches the device stand-in's classes by their Java names (Device.cs)
// and finds each member by name and argument count.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable {
        readonly Type type;
        readonly object obj;

        public AndroidJavaObject(string className, params object[] args) {
            type = FindClass(className);
            obj = type.GetConstructors().First(c => c.GetParameters().Length == args.Length).Invoke(Unwrap(args));
        }

        internal AndroidJavaObject(Type type, object obj) {
            this.type = type;
            this.obj = obj;
        }

        internal static Type FindClass(string className) {
            return typeof(AndroidJavaObject).Assembly.GetType(className.Replace('$', '+'), true);
        }

        internal static AndroidJavaObject Wrap(object obj) {
            return obj == null ? null : new AndroidJavaObject(obj.GetType(), obj);
        }

        public void Call(string methodName, params object[] args) {
            Invoke(methodName, args);
        }

        public T Call<T>(string methodName, params object[] args) {
            return Result<T>(Invoke(methodName, args));
        }

        /// <summary>
        /// CallStatic here runs whatever method matches, static or instance, unlike Unity, which
        /// looks up only static methods.
        /// </summary>
        public void CallStatic(string methodName, params object[] args) {
            Invoke(methodName, args);
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            return Result<T>(Invoke(methodName, args));
        }

        public T Get<T>(string fieldName) {
            return Result<T>(type.GetField(fieldName).GetValue(obj));
        }

        public T GetStatic<T>(string fieldName) {
            return Result<T>(type.GetField(fieldName).GetValue(null));
        }

        /// <summary>
        /// Dispose does nothing in this stub, while Unity's releases the reference to the Java
        /// object.
        /// </summary>
        public void Dispose() {
        }

        object Invoke(string methodName, object[] args) {
            var method = type.GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return method.Invoke(method.IsStatic ? null : obj, BindingFlags.DoNotWrapExceptions, null, Unwrap(args), null);
        }

        static object[] Unwrap(object[] args) {
            return args.Select(arg => arg is AndroidJavaObject javaObject ? javaObject.obj : arg).ToArray();
        }

        static T Result<T>(object value) {
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)Wrap(value);
            if (typeof(T) == typeof(AndroidJavaObject[])) return (T)(object)((Array)value)?.Cast<object>().Select(Wrap).ToArray();
            return (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(FindClass(className), null) {
        }
    }

    /// <summary>
    /// The device calls the proxy's C# method of the Java method's name.
    /// </summary>
    public class AndroidJavaProxy {
        /// <summary>
        /// The interface name is ignored here, while Unity uses it to build the Java-side proxy.
        /// </summary>
        public AndroidJavaProxy(string javaInterface) {
        }

        public virtual AndroidJavaObject Invoke(string methodName, object[] args) {
            var method = GetType().GetMethods().First(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            return AndroidJavaObject.Wrap(method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null));
        }
    }
}
