using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Reflection results cached per type (thread-safe), and the copy of controls from a form into the fields of
    /// the class that works them, matched by field name.
    /// </summary>
    public static class ReflectionCache
    {
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _privateFields = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly ConcurrentDictionary<Type, PropertyInfo[]> _publicProperties = new ConcurrentDictionary<Type, PropertyInfo[]>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _enumFields = new ConcurrentDictionary<Type, FieldInfo[]>();
        private static readonly ConcurrentDictionary<Type, FieldInfo[]> _allFields = new ConcurrentDictionary<Type, FieldInfo[]>();

        /// <summary>Non-public instance fields of the type, inherited protected ones included; framework fields left out.</summary>
        public static FieldInfo[] GetPrivateInstanceFields(Type t)
        {
            return _privateFields.GetOrAdd(t, type => Array.FindAll(
                type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic),
                f => !IsFramework(f.DeclaringType)));
        }

        public static PropertyInfo[] GetPublicInstanceProperties(Type t)
        {
            return _publicProperties.GetOrAdd(t, type => type.GetProperties(BindingFlags.Instance | BindingFlags.Public));
        }

        /// <summary>The members of an enum in declaration order.</summary>
        public static FieldInfo[] GetEnumFields(Type enumType)
        {
            return _enumFields.GetOrAdd(enumType, type => type.GetFields(BindingFlags.Public | BindingFlags.Static));
        }

        /// <summary>
        /// Copies the value of each field of source into the field of the same name of target, where the value is
        /// not null and fits the target field. Fields declared by the framework are left alone on both sides.
        /// </summary>
        public static void SetFields(object target, object source)
        {
            if (target == null || source == null) return;

            var sourceFields = new Dictionary<string, FieldInfo>();
            foreach (FieldInfo f in GetAllInstanceFields(source.GetType()))
                if (!sourceFields.ContainsKey(f.Name)) sourceFields.Add(f.Name, f);

            foreach (FieldInfo f in GetAllInstanceFields(target.GetType()))
            {
                FieldInfo sf;
                if (!sourceFields.TryGetValue(f.Name, out sf)) continue;
                object value = sf.GetValue(source);
                if (value != null && f.FieldType.IsInstanceOfType(value))
                    f.SetValue(target, value);
            }
        }

        // Instance fields of the type and its base types (private ones included), most derived first.
        private static FieldInfo[] GetAllInstanceFields(Type t)
        {
            return _allFields.GetOrAdd(t, type =>
            {
                var list = new List<FieldInfo>();
                for (Type c = type; c != null && !IsFramework(c); c = c.BaseType)
                    list.AddRange(c.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                return list.ToArray();
            });
        }

        private static bool IsFramework(Type t)
        {
            string ns = t.Namespace ?? "";
            return ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft.");
        }
    }
}
