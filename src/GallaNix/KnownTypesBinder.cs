using System;
using System.Net;
using System.Linq;
using System.Runtime.Serialization;

namespace GallaNix
{
    /// <summary>
    /// Lets BinaryFormatter build only the types that a message, a discovery answer or the save file
    /// holds: the scripts' own types, primitives, strings, enums, the saved IPEndPoint (read through its
    /// surrogate), arrays of these and the generic collections over them with their default comparers.
    /// Any other type in the bytes stops the read with a SerializationException.
    /// </summary>
    public sealed class KnownTypesBinder : SerializationBinder
    {
        public static readonly KnownTypesBinder Instance = new KnownTypesBinder();

        private static readonly string[] s_genericTypes =
        {
            "System.Collections.Generic.List`1",
            "System.Collections.Generic.Dictionary`2",
            "System.Collections.Generic.KeyValuePair`2",
            "System.Collections.Generic.SortedList`2",
            "System.Collections.Generic.GenericEqualityComparer`1",
            "System.Collections.Generic.EnumEqualityComparer`1",
            "System.Collections.Generic.ObjectEqualityComparer`1",
            "System.Collections.Generic.GenericComparer`1",
            "System.Collections.Generic.ObjectComparer`1",
        };

        public override Type BindToType(string _assemblyName, string _typeName)
        {
            Type _type = Type.GetType(_typeName + ", " + _assemblyName);
            if (null == _type || !isKnown(_type))
            {
                throw new SerializationException("Type not allowed: " + _typeName);
            }
            return _type;
        }

        private static bool isKnown(Type _type)
        {
            if (_type.IsArray)
            {
                return isKnown(_type.GetElementType());
            }
            if (_type.IsGenericType)
            {
                return s_genericTypes.Contains(_type.GetGenericTypeDefinition().FullName) && _type.GetGenericArguments().All(isKnown);
            }
            return _type.Assembly == typeof(KnownTypesBinder).Assembly || _type.IsPrimitive || _type.IsEnum
                || _type == typeof(string) || _type == typeof(object) || _type == typeof(IPEndPoint);
        }
    }
}
