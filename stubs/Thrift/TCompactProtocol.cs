// Replacement for the Apache Thrift C# runtime (synchronous 0.9-style API): compact protocol (zigzag varints, field-id deltas, packed bools).
using System.Collections.Generic;
using Thrift.Transport;

namespace Thrift.Protocol
{
    /// <summary>
    /// Unlike Thrift's TCompactProtocol, this class has no message begin/end (no protocol id or
    /// version byte) and no double read or write, so it handles bare structs only.
    /// </summary>
    public class TCompactProtocol : TProtocol
    {
        // compact type code by TType value, and TType by compact type code (1 and 2 are bool true/false)
        static readonly byte[] ToCompact = { 0, 0, 1, 3, 7, 0, 4, 0, 5, 0, 6, 8, 12, 11, 10, 9 };
        static readonly TType[] FromCompact = { TType.Stop, TType.Bool, TType.Bool, TType.Byte, TType.I16, TType.I32, TType.I64, TType.Double, TType.String, TType.List, TType.Set, TType.Map, TType.Struct };

        readonly Stack<short> lastFields = new Stack<short>();
        short lastFieldId;
        TField? pendingBoolField;
        bool? pendingBoolValue;

        public TCompactProtocol(TTransport trans) : base(trans) { }

        void Out(byte b) { trans.Write(new[] { b }, 0, 1); }

        void OutVarint(ulong n)
        {
            byte[] buf = new byte[10];
            int i = 0;
            for (; n > 0x7f; n >>= 7) buf[i++] = (byte)((n & 0x7f) | 0x80);
            buf[i++] = (byte)n;
            trans.Write(buf, 0, i);
        }

        static uint ZigZag(int n) { return (uint)((n << 1) ^ (n >> 31)); }
        static ulong ZigZag(long n) { return (ulong)((n << 1) ^ (n >> 63)); }

        byte In() { return ReadBytes(1)[0]; }

        ulong InVarint(int maxBytes)
        {
            ulong v = 0;
            // Thrift's reader keeps reading until it meets a byte without the high bit; this one
            // throws after maxBytes bytes (5 for 32-bit values, 10 for 64-bit).
            for (int shift = 0, i = 0; i < maxBytes; i++, shift += 7)
            {
                byte b = In();
                v |= (ulong)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) return v;
            }
            throw new TProtocolException("Varint too long");
        }

        int InZigZag32() { uint n = (uint)InVarint(5); return (int)(n >> 1) ^ -(int)(n & 1); }
        long InZigZag64() { ulong n = InVarint(10); return (long)(n >> 1) ^ -(long)(n & 1); }

        int InSize()
        {
            int n = (int)(uint)InVarint(5);
            if (n < 0) throw new TProtocolException("Negative size: " + n);
            return n;
        }

        static TType TypeOf(int compact)
        {
            if (compact < 0 || compact >= FromCompact.Length) throw new TProtocolException("Unknown compact type " + compact);
            return FromCompact[compact];
        }

        void WriteFieldHeader(TField field, byte compactType)
        {
            int delta = field.ID - lastFieldId;
            if (delta > 0 && delta <= 15) Out((byte)(delta << 4 | compactType));
            else { Out(compactType); WriteI16(field.ID); }
            lastFieldId = field.ID;
        }

        void WriteCollectionBegin(TType elementType, int size)
        {
            if (size <= 14) Out((byte)(size << 4 | ToCompact[(int)elementType]));
            else { Out((byte)(0xf0 | ToCompact[(int)elementType])); OutVarint((uint)size); }
        }

        public override void WriteStructBegin(TStruct struc) { lastFields.Push(lastFieldId); lastFieldId = 0; }
        public override void WriteStructEnd() { lastFieldId = lastFields.Pop(); }
        public override void WriteFieldBegin(TField field)
        {
            if (field.Type == TType.Bool) pendingBoolField = field;
            else WriteFieldHeader(field, ToCompact[(int)field.Type]);
        }
        public override void WriteFieldEnd() { }
        public override void WriteFieldStop() { Out(0); }
        public override void WriteMapBegin(TMap map)
        {
            if (map.Count == 0) Out(0);
            else { OutVarint((uint)map.Count); Out((byte)(ToCompact[(int)map.KeyType] << 4 | ToCompact[(int)map.ValueType])); }
        }
        public override void WriteMapEnd() { }
        public override void WriteListBegin(TList list) { WriteCollectionBegin(list.ElementType, list.Count); }
        public override void WriteListEnd() { }
        public override void WriteSetBegin(TSet set) { WriteCollectionBegin(set.ElementType, set.Count); }
        public override void WriteSetEnd() { }
        public override void WriteBool(bool b)
        {
            byte v = b ? (byte)1 : (byte)2;
            if (pendingBoolField.HasValue) { WriteFieldHeader(pendingBoolField.Value, v); pendingBoolField = null; }
            else Out(v);
        }
        public override void WriteByte(sbyte b) { Out((byte)b); }
        public override void WriteI16(short i16) { OutVarint(ZigZag((int)i16)); }
        public override void WriteI32(int i32) { OutVarint(ZigZag(i32)); }
        public override void WriteI64(long i64) { OutVarint(ZigZag(i64)); }
        public override void WriteBinary(byte[] b) { OutVarint((uint)b.Length); trans.Write(b, 0, b.Length); }

        public override TStruct ReadStructBegin() { lastFields.Push(lastFieldId); lastFieldId = 0; return new TStruct(); }
        public override void ReadStructEnd() { lastFieldId = lastFields.Pop(); }
        public override TField ReadFieldBegin()
        {
            byte b = In();
            if (b == 0) return new TField { Type = TType.Stop };
            int delta = b >> 4;
            short id = delta == 0 ? ReadI16() : (short)(lastFieldId + delta);
            TField f = new TField { Type = TypeOf(b & 0x0f), ID = id };
            if (f.Type == TType.Bool) pendingBoolValue = (b & 0x0f) == 1;
            lastFieldId = id;
            return f;
        }
        public override void ReadFieldEnd() { }
        public override TMap ReadMapBegin()
        {
            int size = InSize();
            byte kv = size == 0 ? (byte)0 : In();
            return new TMap(TypeOf(kv >> 4), TypeOf(kv & 0x0f), size);
        }
        public override void ReadMapEnd() { }
        public override TList ReadListBegin()
        {
            byte b = In();
            int size = b >> 4;
            if (size == 15) size = InSize();
            return new TList(TypeOf(b & 0x0f), size);
        }
        public override void ReadListEnd() { }
        public override TSet ReadSetBegin() { TList l = ReadListBegin(); return new TSet(l.ElementType, l.Count); }
        public override void ReadSetEnd() { }
        public override bool ReadBool()
        {
            if (pendingBoolValue.HasValue) { bool v = pendingBoolValue.Value; pendingBoolValue = null; return v; }
            return In() == 1;
        }
        public override sbyte ReadByte() { return (sbyte)In(); }
        public override short ReadI16() { return (short)InZigZag32(); }
        public override int ReadI32() { return InZigZag32(); }
        public override long ReadI64() { return InZigZag64(); }
        public override byte[] ReadBinary() { return ReadBytes(InSize()); }
    }
}
