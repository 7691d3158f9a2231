/*
 * Base for settings objects that keep their values as a fixed-layout character buffer in a
 * StringBuilder. Subclasses read fields by offset from _data and write through the protected Set
 * overloads. These change characters in place and raise Modified only when a character actually
 * changes. Header comes from the owning response, or is null when there is none.
 */
using System;
using System.Text;
using System.Reflection;

namespace Talrenix.Cqs.Protocol
{
    public abstract class Settings : ISettings
    {
        protected StringBuilder _data;


        private bool _modified; 
        public bool Modified
        {
            get { return _modified; }
        }
        /// <summary>
        /// Clears the flag; the next Set call that changes a character raises it again.
        /// </summary>
        public void ResetModified()
        {
           _modified = false;
        }

        private SettingsType _type;
        public SettingsType GetSettingsType()
        {
            return _type;
        }

        public abstract void SetDefault();
   
        private IResponse _response;
        public IResponse Response 
        {
            get { return _response; }
        }

        public MessageHeader Header
        {
            get
            {
                if (_response != null)
                {
                    return _response.Header;
                }
                return null;
            }
        }


        /// <summary>
        /// Pre-fills length '0' characters, so Set can write any offset below length.
        /// </summary>
        protected Settings(int length, IResponse response, SettingsType type)
        {
            _response = response;
            _type = type;
            _data = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                _data.Append("0");
            }
        }

        protected Settings(string data, IResponse response, SettingsType type)
        {
            _data = new StringBuilder(data);
            _response = response;
            _type = type;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Compares every public property value of two objects of the same runtime type. A property
        /// whose getter throws is treated as matching.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != GetType()) return false;
            PropertyInfo[] props = Talrenix.Utilities.ReflectionCache.GetPublicInstanceProperties(obj.GetType());

            foreach (var p in props)
            {
                try
                {
                    object value = p.GetValue(this, null);
                    object otherValue = p.GetValue(obj, null);
                    if (!object.Equals(value, otherValue))
                    {
                        return false;
                    }
                }
                catch { }
            }

            return true;
        }

        public override string ToString()
        {
            return _data.ToString();
        }

        /// <summary>
        /// Left-pads hex to count digits and keeps the last count, so "5" with count 4 becomes
        /// "0005" and "12345" becomes "2345". Writing the same characters leaves Modified
        /// unchanged. Index plus count must lie within the buffer.
        /// </summary>
        protected void Set(string hex, int index, int count)
        {            
            string full = hex.PadLeft(count, '0');
            string val = full.Substring(full.Length - count);
            for (int i = 0; i < count; i++)
            {
                if (_data[index + i] != val[i])
                {
                    _data[index + i] = val[i];
                    _modified = true;
                }
            }
        }

        protected void Set(bool value, int index)
        {
            char val = value ? '1' : '0';
            if (_data[index] != val)
            {
                _data[index] = val;
                _modified = true;
            }
        }
    }
}
