// Stand-in for the game's servers: puts a project message's fields on the wire (or reads them back) in a given
// order, with BasePacker's rules (little-endian, packed, fixed arrays raw, enum = its underlying type, bool = 1 byte).
// The client's reply classes only unpack and its request classes only pack, so the server names the order.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

namespace GameServerStandIn
{
    public static class Wire
    {
        static FieldInfo Field(Type t, string name)
        {
            for (Type x = t; x != null; x = x.BaseType)
            {
                FieldInfo f = x.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new ArgumentException(t.Name + " has no field " + name);
        }

        static string[] Names(string fields)
        {
            return fields.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static byte[] Write(object msg, string fields)
        {
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            foreach (string n in Names(fields)) Put(w, Field(msg.GetType(), n).GetValue(msg));
            return ms.ToArray();
        }

        static void Put(BinaryWriter w, object v)
        {
            if (v is Enum) v = Convert.ChangeType(v, Enum.GetUnderlyingType(v.GetType()));
            switch (v)
            {
                case bool b: w.Write(b); break;
                case byte b: w.Write(b); break;
                case sbyte b: w.Write(b); break;
                case short s: w.Write(s); break;
                case ushort s: w.Write(s); break;
                case int i: w.Write(i); break;
                case uint i: w.Write(i); break;
                case long l: w.Write(l); break;
                case ulong l: w.Write(l); break;
                case float f: w.Write(f); break;
                case Array a: foreach (object e in a) Put(w, e); break;
                default: throw new NotSupportedException("Wire: " + v);
            }
        }

        /// <summary> A new t with the named fields read from body in that order (fixed arrays are filled). </summary>
        public static object Read(Type t, byte[] body, string fields)
        {
            object msg = New(t);
            var r = new BinaryReader(new MemoryStream(body));
            foreach (string n in Names(fields))
            {
                FieldInfo f = Field(t, n);
                f.SetValue(msg, Get(r, f.FieldType, f.GetValue(msg)));
            }
            return msg;
        }

        /// <summary> Sets a field (private ones too) to value, converted to the field's type. </summary>
        public static void Set(object msg, string field, object value)
        {
            FieldInfo f = Field(msg.GetType(), field);
            if (value is string && f.FieldType == typeof(byte[])) SetStr(msg, field, (string)value);
            else f.SetValue(msg, f.FieldType.IsArray ? value : Convert.ChangeType(value, f.FieldType.IsEnum ? Enum.GetUnderlyingType(f.FieldType) : f.FieldType));
        }

        /// <summary> Sets pairs of (field name, value) and returns msg. </summary>
        public static T With<T>(T msg, params object[] nameValues)
        {
            for (int i = 0; i + 1 < nameValues.Length; i += 2) Set(msg, (string)nameValues[i], nameValues[i + 1]);
            return msg;
        }

        /// <summary> A fixed byte[] field (private ones too), to be filled in place. </summary>
        public static byte[] Bytes(object msg, string field)
        {
            return (byte[])Field(msg.GetType(), field).GetValue(msg);
        }

        /// <summary> A new t: by its parameterless constructor, else by its shortest one with empty values. </summary>
        static object New(Type t)
        {
            if (t.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            ConstructorInfo c = t.GetConstructors().OrderBy(x => x.GetParameters().Length).First();
            return c.Invoke(c.GetParameters().Select(p => p.ParameterType == typeof(string) ? "" : p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
        }

        /// <summary> The text in a fixed byte[] field (UTF-8, up to the first 0). </summary>
        public static string Str(object msg, string field)
        {
            var a = (byte[])Field(msg.GetType(), field).GetValue(msg);
            int n = Array.IndexOf(a, (byte)0);
            return System.Text.Encoding.UTF8.GetString(a, 0, n < 0 ? a.Length : n);
        }

        /// <summary> Writes text into a fixed byte[] field (UTF-8, cut to leave a closing 0). </summary>
        public static void SetStr(object msg, string field, string text)
        {
            var a = (byte[])Field(msg.GetType(), field).GetValue(msg);
            Array.Clear(a, 0, a.Length);
            byte[] b = System.Text.Encoding.UTF8.GetBytes(text ?? "");
            Array.Copy(b, a, Math.Min(b.Length, a.Length - 1));
        }

        static object Get(BinaryReader r, Type t, object cur)
        {
            if (t.IsArray)
            {
                var a = (Array)cur;
                for (int i = 0; i < a.Length; i++) a.SetValue(Get(r, t.GetElementType(), a.GetValue(i)), i);
                return a;
            }
            Type u = t.IsEnum ? Enum.GetUnderlyingType(t) : t;
            int size = u == typeof(bool) || u == typeof(byte) || u == typeof(sbyte) ? 1 : System.Runtime.InteropServices.Marshal.SizeOf(u);
            if (r.BaseStream.Length - r.BaseStream.Position < size) return cur;
            object v;
            switch (Type.GetTypeCode(u))
            {
                case TypeCode.Boolean: v = r.ReadBoolean(); break;
                case TypeCode.Byte: v = r.ReadByte(); break;
                case TypeCode.SByte: v = r.ReadSByte(); break;
                case TypeCode.Int16: v = r.ReadInt16(); break;
                case TypeCode.UInt16: v = r.ReadUInt16(); break;
                case TypeCode.Int32: v = r.ReadInt32(); break;
                case TypeCode.UInt32: v = r.ReadUInt32(); break;
                case TypeCode.Int64: v = r.ReadInt64(); break;
                default: v = r.ReadSingle(); break;
            }
            return t.IsEnum ? Enum.ToObject(t, v) : v;
        }
    }
}
