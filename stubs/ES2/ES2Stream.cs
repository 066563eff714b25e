// Stand-in for Easy Save 2's value format (asset-store save library, not available here): each value is a type code and its bytes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

internal static class ES2Stream
{
	public const int Magic = 0x32535345; // "ESS2"

	private enum Code : byte
	{
		Null = 0, Int = 1, Float = 2, Bool = 3, String = 4, Long = 5, ULong = 6, Double = 7, Byte = 8, Short = 9, UInt = 10,
		Vector2 = 11, Vector3 = 12, Quaternion = 13, Color = 14, Bytes = 15, Sequence = 16, Json = 17,
	}

	public static void WriteValue(BinaryWriter w, object value, Type declared)
	{
		Type t = value != null ? value.GetType() : declared;
		if (value == null) { w.Write((byte)Code.Null); return; }
		if (t.IsEnum) { w.Write((byte)Code.Int); w.Write(Convert.ToInt32(value, CultureInfo.InvariantCulture)); return; }
		switch (value) {
			case int v: w.Write((byte)Code.Int); w.Write(v); return;
			case float v: w.Write((byte)Code.Float); w.Write(v); return;
			case bool v: w.Write((byte)Code.Bool); w.Write(v); return;
			case string v: w.Write((byte)Code.String); w.Write(v); return;
			case long v: w.Write((byte)Code.Long); w.Write(v); return;
			case ulong v: w.Write((byte)Code.ULong); w.Write(v); return;
			case double v: w.Write((byte)Code.Double); w.Write(v); return;
			case byte v: w.Write((byte)Code.Byte); w.Write(v); return;
			case short v: w.Write((byte)Code.Short); w.Write(v); return;
			case uint v: w.Write((byte)Code.UInt); w.Write(v); return;
			case Vector2 v: w.Write((byte)Code.Vector2); w.Write(v.x); w.Write(v.y); return;
			case Vector3 v: w.Write((byte)Code.Vector3); w.Write(v.x); w.Write(v.y); w.Write(v.z); return;
			case Quaternion v: w.Write((byte)Code.Quaternion); w.Write(v.x); w.Write(v.y); w.Write(v.z); w.Write(v.w); return;
			case Color v: w.Write((byte)Code.Color); w.Write(v.r); w.Write(v.g); w.Write(v.b); w.Write(v.a); return;
			case byte[] v: w.Write((byte)Code.Bytes); w.Write(v.Length); w.Write(v); return;
		}
		if (value is IList list) {
			Type element = ElementType(t);
			w.Write((byte)Code.Sequence);
			w.Write(list.Count);
			foreach (object item in list) WriteValue(w, item, element);
			return;
		}
		w.Write((byte)Code.Json);
		w.Write(Newtonsoft.Json.JsonConvert.SerializeObject(value));
	}

	public static object ReadValue(BinaryReader r, Type wanted)
	{
		if (r.BaseStream.Position >= r.BaseStream.Length) throw new EndOfStreamException("ES2: read past the end of the stream (wanted " + wanted.Name + ")");
		Code code = (Code)r.ReadByte();
		object raw;
		switch (code) {
			case Code.Null: return wanted.IsValueType ? Activator.CreateInstance(wanted) : null;
			case Code.Int: raw = r.ReadInt32(); break;
			case Code.Float: raw = r.ReadSingle(); break;
			case Code.Bool: raw = r.ReadBoolean(); break;
			case Code.String: raw = r.ReadString(); break;
			case Code.Long: raw = r.ReadInt64(); break;
			case Code.ULong: raw = r.ReadUInt64(); break;
			case Code.Double: raw = r.ReadDouble(); break;
			case Code.Byte: raw = r.ReadByte(); break;
			case Code.Short: raw = r.ReadInt16(); break;
			case Code.UInt: raw = r.ReadUInt32(); break;
			case Code.Vector2: raw = new Vector2(r.ReadSingle(), r.ReadSingle()); break;
			case Code.Vector3: raw = new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
			case Code.Quaternion: raw = new Quaternion(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
			case Code.Color: raw = new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()); break;
			case Code.Bytes: raw = r.ReadBytes(r.ReadInt32()); break;
			case Code.Sequence: return ReadSequence(r, wanted);
			case Code.Json: return Newtonsoft.Json.JsonConvert.DeserializeObject(r.ReadString(), wanted);
			default: throw new IOException("ES2: unknown value code " + (byte)code);
		}
		if (wanted.IsInstanceOfType(raw)) return raw;
		if (wanted.IsEnum && raw is IConvertible) return Enum.ToObject(wanted, Convert.ToInt64(raw, CultureInfo.InvariantCulture));
		if (raw is IConvertible && typeof(IConvertible).IsAssignableFrom(wanted) && !(raw is string) && wanted != typeof(string)) {
			return Convert.ChangeType(raw, wanted, CultureInfo.InvariantCulture);
		}
		throw new InvalidCastException("ES2: stream holds a " + raw.GetType().Name + " where a " + wanted.Name + " is read");
	}

	private static object ReadSequence(BinaryReader r, Type wanted)
	{
		int count = r.ReadInt32();
		Type element = ElementType(wanted);
		if (wanted.IsArray) {
			Array array = Array.CreateInstance(element, count);
			for (int i = 0; i < count; i++) array.SetValue(ReadValue(r, element), i);
			return array;
		}
		IList list = (IList)Activator.CreateInstance(wanted.IsInterface ? typeof(List<>).MakeGenericType(element) : wanted);
		for (int i = 0; i < count; i++) list.Add(ReadValue(r, element));
		return list;
	}

	private static Type ElementType(Type t)
	{
		if (t.IsArray) return t.GetElementType();
		if (t.IsGenericType) return t.GetGenericArguments()[0];
		return typeof(object);
	}
}
