// Stand-in for Unity's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy,
// AndroidJavaRunnable). No device is reached yet: every call throws.
using System;

namespace UnityEngine {
    public delegate void AndroidJavaRunnable();

    public class AndroidJavaObject : IDisposable {
        public AndroidJavaObject(string className, params object[] args) {
            throw new NotSupportedException("no Android device: " + className);
        }

        protected AndroidJavaObject() {
        }

        public void Call(string methodName, params object[] args) {
            throw new NotSupportedException("no Android device");
        }

        public T Call<T>(string methodName, params object[] args) {
            throw new NotSupportedException("no Android device");
        }

        public void CallStatic(string methodName, params object[] args) {
            throw new NotSupportedException("no Android device");
        }

        public T CallStatic<T>(string methodName, params object[] args) {
            throw new NotSupportedException("no Android device");
        }

        public T Get<T>(string fieldName) {
            throw new NotSupportedException("no Android device");
        }

        public T GetStatic<T>(string fieldName) {
            throw new NotSupportedException("no Android device");
        }

        public void Dispose() {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) {
            throw new NotSupportedException("no Android device: " + className);
        }
    }

    public class AndroidJavaProxy {
        public AndroidJavaProxy(string javaInterface) {
        }
    }
}
