using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

namespace Tests {
    /// <summary>
    /// Runs a test body with fresh statics, as Unity gives each play session: the project, the
    /// stand-ins and this assembly are loaded anew in a collectible context of their own.
    /// </summary>
    class Fresh : AssemblyLoadContext {
        static readonly string[] own = { "CytarenSdk", "Stubs", "Tests" };

        Fresh() : base(true) {
        }

        protected override Assembly Load(AssemblyName name) {
            if (Array.IndexOf(own, name.Name) < 0) return null;
            return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"));
        }

        /// <summary>
        /// body is a static method or a lambda that captures nothing; args are its arguments.
        /// </summary>
        public static void Run(Delegate body, params object[] args) {
            var context = new Fresh();
            try {
                var method = body.Method;
                var type = context.LoadFromAssemblyName(typeof(Fresh).Assembly.GetName()).GetType(method.DeclaringType.FullName);
                var target = method.IsStatic ? null : Activator.CreateInstance(type, true);
                type.GetMethod(method.Name, BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            } finally {
                context.Unload();
            }
        }
    }
}
