// Written for the build from its callers (MCO screens): one shared instance per screen/service type, made on first use.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DruidesClient.UI
{
    public static partial class Manager
    {
        public static class Factory
        {
            private static readonly Dictionary<Type, object> instances = new Dictionary<Type, object>();

            /// <summary>The shared instance of T; a disposed form or control is made again.</summary>
            public static T GetSrv<T>() where T : class, new()
            {
                lock (instances)
                {
                    if (!instances.TryGetValue(typeof(T), out object o) || (o is Control c && c.IsDisposed))
                        instances[typeof(T)] = o = new T();
                    return (T)o;
                }
            }
        }
    }
}
