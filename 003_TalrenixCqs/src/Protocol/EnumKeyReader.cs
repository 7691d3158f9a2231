/*
 * Maps enum values to display text through KeyAttribute: an enum field can carry a key string,
 * which is looked up through CfmOps.RM.GetString. KeysOf finds the keys by reflection, including
 * for flag combinations. ValueOf takes the first key for a single string, and FormatComboBox uses
 * it so that combo boxes filled by AddComboEnumItems hold enum values but show the looked-up text.
 */
using System;
using System.Collections.Generic;
using System.Text;


using System.Reflection;
using System.Windows.Forms;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;

namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// Key attribute allows string keys to be assigned to enum values.
    /// </summary>
    public sealed class KeyAttribute : System.Attribute
    {
        private readonly string _key;
        public override string ToString() { return _key; }

        public KeyAttribute(string key)
        {
            _key = key;
        }
    }

    /// <summary>
    /// An enum extension function that returns
    /// the Key attribute value defined in the code, or
    /// an empty string if not found.
    /// </summary>    
    /// <remarks>
    /// This allows a method to be called on an Enum type
    /// variable if the enum type is defined as in:
    /// public enum MyEnum
    /// {
    ///     [Key("Key1")]
    ///     Value1,
    ///     [Key("Key2")]
    ///     Value2,
    /// }
    /// The code to call this is:
    /// var str = MyEnum.Value1.GetKey();
    /// </remarks>
    public static class EnumKeyReader
    {
        private static string ValueOf(System.Enum value)
        {
            var key = KeyOf(value);
            return !String.IsNullOrEmpty(key) ? CfmOps.RM.GetString(key) : string.Empty;
        }

        private static string KeyOf(System.Enum value)
        {
            // Returns the first key found, or null when the value has no Key attribute; ValueOf
            // then returns an empty string.
            foreach (var it in KeysOf(value))
                return it;
            return null;
        }

        /// <summary>
        /// Returns localized string values.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static IEnumerable<string> ValuesOf(System.Enum value)
        {
            foreach (var key in KeysOf(value))
                yield return CfmOps.RM.GetString(key);
        }

        /// <summary>
        /// Returns the Key attribute strings of every flag set in the enum value.
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static IEnumerable<string> KeysOf(System.Enum value)
        {
            var type = value.GetType();
            // ToString of a flags combination lists names separated by ", ", so it is split on
            // commas and each name trimmed. An undefined value prints as a number, matches no
            // field and yields no key.
            var names = value.ToString().Split(new[] { ',' });
            foreach (var s in names)
            {
                var field = type.GetField(s.Trim());
                if (field != null)
                {
                    var attrs = field.GetCustomAttributes(false);
                    foreach (var attr in attrs)
                    {
                        var key = attr as KeyAttribute;
                        if (key != null)
                        {
                            // The cache entry is keyed on the whole value, so a combination keeps
                            // the key of its last flag.
                            _cache[value] = key;
                            yield return key.ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Key attributes found for each enum value.
        /// </summary>
        private static readonly Dictionary<System.Enum, KeyAttribute> _cache = new Dictionary<System.Enum, KeyAttribute>();  

        public static void AddComboEnumItems(this ComboBox cbo, Type enumType)
        {
            ModifyStringDisplay(cbo);
            cbo.Items.Clear();
            // The items are the enum values themselves, so SelectedItem returns the enum; the text
            // shown comes from the Format handler attached just before.
            foreach (FieldInfo f in ReflectionCache.GetEnumFields(enumType))
            {
                cbo.Items.Add(f.GetValue(null));
            }
        }

        public static void ModifyStringDisplay(ComboBox cb)
        {
            cb.Format += FormatComboBox;    
        }

        private static void FormatComboBox(object sender, ListControlConvertEventArgs e)
        {
            e.Value = ValueOf(e.ListItem as Enum);
        }
    }
}
