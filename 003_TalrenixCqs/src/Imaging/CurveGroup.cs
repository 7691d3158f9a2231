/*
 * Holds a set of integer curves together with a color, pen width, description and the largest
 * height reported for them. Whole collections of these groups are written to a file and read back
 * with one shared BinaryFormatter. Its binder resolves only an approved set of types during
 * reading and stops the read on anything else. Parse appends a curve and can only raise MaxHeight,
 * and Clear empties the curves and puts MaxHeight back to its starting value of 1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Talrenix.Cqs.Imaging
{
    [Serializable]
    public class CurveGroup
    {
        public CurveGroup(Color c)
        {
            _c = c;
        }
        public static void Serialize(IEnumerable<CurveGroup>set, string path)
        {
            using (var stream = new FileStream(path, FileMode.Create))
            {
                _binFormatter.Serialize(stream, set);
                stream.Flush();
                stream.Close();
            }
        }
        public static IEnumerable<CurveGroup> Deserialize(string path)
        {
            using (var fileStream = new FileStream(path, FileMode.Open))
            {
                // The `as` cast yields null rather than throwing when the stored graph is not a
                // sequence of CurveGroup.
                return  _binFormatter.Deserialize(fileStream) as IEnumerable<CurveGroup>;
            }
        }
        private static readonly BinaryFormatter _binFormatter = new BinaryFormatter { Binder = new CurveGroupBinder() };

        sealed class CurveGroupBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null for an unknown name, so unknown and
                // disallowed types both end in the same SerializationException.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);
                return type;
            }

            static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so int[] passes because int is
                // primitive.
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    var definition = type.GetGenericTypeDefinition();
                    // Only List<> and IList<> generics pass, and then only if every type argument
                    // passes too, so List<IList<int>> is accepted while any dictionary is
                    // rejected.
                    if (definition != typeof(List<>) && definition != typeof(IList<>)) return false;
                    foreach (var argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument)) return false;
                    }
                    return true;
                }
                // Any type not covered above makes BindToType throw, which aborts the whole
                // Deserialize call.
                return type == typeof(CurveGroup) || type == typeof(Color) || type == typeof(string) || type.IsPrimitive;
            }
        }

        int _maxheight = 1;
        public int MaxHeight
        {
            get { return _maxheight; }
        }
        readonly List<IList<int>> _curves = new List<IList<int>>();
        public List<IList<int>> Curves
        {
            get { return _curves; }
        }
        readonly Color _c;
        public Color Color
        {
            get { return _c; }
        }
        int _width = 1;
        public int PenWidth
        {
            get { return _width; }
            set { _width = value; }
        }
        string _s = "";
        public string Description
        {
            get { return _s; }
            set { _s = value; }
        }
        public void Clear()
        {
            _curves.Clear();
            // Resets to 1, the same value the field starts with.
            _maxheight = 1;
        }
        public void Parse(IList<int> curve, int maxheight)
        {
            _curves.Add(curve);
            // The height only grows: Parse(a, 5) then Parse(b, 3) leaves MaxHeight at 5.
            if (maxheight > _maxheight)
            {
                _maxheight = maxheight;
            }
        }
    }
}
