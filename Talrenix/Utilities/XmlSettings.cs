using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace Talrenix.Utilities
{
    /// <summary>
    /// Settings kept as the public instance fields (and public read/write properties) of a derived class, stored in
    /// an XML file, one element per member name. Members of this library's or the program's own class types are
    /// stored as nested elements, lists as Item elements. Types other than string, numbers, bool and enums are
    /// written with ToString() and read back through ParseUnknownType. A value that does not parse keeps its default.
    /// </summary>
    public class XmlSettings
    {
        protected XmlSettings()
        {
        }

        /// <summary>The XML file the settings are kept in; set by the derived class.</summary>
        protected string SettingsPath { get; set; }

        /// <summary>Reads the stored values; members without a stored value keep theirs.</summary>
        public virtual void Reload()
        {
            if (!File.Exists(SettingsPath)) return;
            ReadObject(XDocument.Load(SettingsPath).Root, this);
        }

        public virtual void Save()
        {
            string dir = Path.GetDirectoryName(Path.GetFullPath(SettingsPath));
            if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);
            XElement root = new XElement("Settings");
            WriteObject(root, this);
            new XDocument(root).Save(SettingsPath);
        }

        /// <summary>Removes the stored values.</summary>
        public virtual void Delete()
        {
            if (File.Exists(SettingsPath)) File.Delete(SettingsPath);
        }

        /// <summary>Turns stored text back into a value of a type that is not a string, number, bool or enum.</summary>
        protected virtual object ParseUnknownType(string value, Type type)
        {
            throw new ArgumentException("Type not supported");
        }

        /// <summary>Points the settings' automatic connection at the given connection arguments.</summary>
        public static void SetRegistry(XmlSettings settings, object connectArgs)
        {
            settings.OnSetRegistry(connectArgs);
        }

        /// <summary>Fills the automatic connection entry from connection arguments; settings that hold one override it.</summary>
        protected virtual void OnSetRegistry(object connectArgs)
        {
            throw new NotSupportedException(GetType().Name + " holds no connection entry");
        }

        #region XML reading and writing

        private void WriteObject(XElement parent, object obj)
        {
            foreach (MemberInfo m in GetMembers(obj.GetType()))
            {
                object value = GetValue(m, obj);
                if (value != null) parent.Add(WriteValue(m.Name, value));
            }
        }

        private XElement WriteValue(string name, object value)
        {
            XElement e = new XElement(name);
            Type type = value.GetType();
            if (IsNested(type)) WriteObject(e, value);
            else if (value is IList && !type.IsArray)
            {
                foreach (object item in (IList)value)
                    if (item != null) e.Add(WriteValue("Item", item));
            }
            else if (value is IConvertible) e.Value = Convert.ToString(value, CultureInfo.InvariantCulture);
            else e.Value = value.ToString();
            return e;
        }

        private void ReadObject(XElement parent, object obj)
        {
            foreach (MemberInfo m in GetMembers(obj.GetType()))
            {
                XElement e = parent.Element(m.Name);
                if (e == null) continue;
                Type type = MemberType(m);
                try
                {
                    object current = GetValue(m, obj);
                    object value = ReadValue(e, type, current);
                    if (value != current && CanSet(m)) SetValue(m, obj, value);
                }
                catch (FormatException) { }
                catch (OverflowException) { }
                catch (IndexOutOfRangeException) { }
                catch (ArgumentException) { }
            }
        }

        // Nested objects and lists are filled in place when they already exist.
        private object ReadValue(XElement e, Type type, object current)
        {
            if (IsNested(type))
            {
                object obj = current ?? Activator.CreateInstance(type);
                ReadObject(e, obj);
                return obj;
            }
            if (typeof(IList).IsAssignableFrom(type) && type.IsGenericType)
            {
                IList list = (IList)(current ?? Activator.CreateInstance(type));
                Type itemType = type.GetGenericArguments()[0];
                list.Clear();
                foreach (XElement item in e.Elements("Item"))
                {
                    try { list.Add(ReadValue(item, itemType, null)); }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                    catch (IndexOutOfRangeException) { }
                    catch (ArgumentException) { }
                }
                return list;
            }
            string text = e.Value;
            if (type == typeof(string)) return text;
            if (type.IsEnum) return Enum.Parse(type, text, true);
            if (typeof(IConvertible).IsAssignableFrom(type)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            return ParseUnknownType(text, type);
        }

        // Classes of the program's own assemblies are stored member by member.
        private static bool IsNested(Type type)
        {
            if (!type.IsClass || type == typeof(string) || typeof(IEnumerable).IsAssignableFrom(type)) return false;
            string ns = type.Namespace ?? "";
            return !(ns == "System" || ns.StartsWith("System.") || ns.StartsWith("Microsoft."));
        }

        private static IEnumerable<MemberInfo> GetMembers(Type type)
        {
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                yield return f;
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!p.CanRead || p.GetIndexParameters().Length > 0) continue;
                if (p.GetSetMethod() != null || IsNested(p.PropertyType) || typeof(IList).IsAssignableFrom(p.PropertyType))
                    yield return p;
            }
        }

        private static Type MemberType(MemberInfo m)
        {
            return m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
        }

        private static object GetValue(MemberInfo m, object obj)
        {
            return m is FieldInfo ? ((FieldInfo)m).GetValue(obj) : ((PropertyInfo)m).GetValue(obj, null);
        }

        private static bool CanSet(MemberInfo m)
        {
            return m is FieldInfo || ((PropertyInfo)m).GetSetMethod() != null;
        }

        private static void SetValue(MemberInfo m, object obj, object value)
        {
            if (m is FieldInfo) ((FieldInfo)m).SetValue(obj, value);
            else ((PropertyInfo)m).SetValue(obj, value, null);
        }

        #endregion
    }
}
