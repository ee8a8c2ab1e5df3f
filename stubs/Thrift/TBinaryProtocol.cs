// Replacement for the Apache Thrift C# runtime (synchronous 0.9-style API): binary protocol (strict write, big-endian).
using Thrift.Transport;

namespace Thrift.Protocol
{
    public class TBinaryProtocol : TProtocol
    {
        public TBinaryProtocol(TTransport trans) : base(trans) { }

        void Out(byte[] b) { trans.Write(b, 0, b.Length); }

        void OutBE(long v, int n)
        {
            byte[] b = new byte[n];
            for (int i = n - 1; i >= 0; i--, v >>= 8) b[i] = (byte)v;
            Out(b);
        }

        long InBE(int n)
        {
            long v = 0;
            foreach (byte x in ReadBytes(n)) v = (v << 8) | x;
            return v;
        }

        public override void WriteStructBegin(TStruct struc) { }
        public override void WriteStructEnd() { }
        public override void WriteFieldBegin(TField field) { WriteByte((sbyte)field.Type); WriteI16(field.ID); }
        public override void WriteFieldEnd() { }
        public override void WriteFieldStop() { WriteByte((sbyte)TType.Stop); }
        public override void WriteMapBegin(TMap map) { WriteByte((sbyte)map.KeyType); WriteByte((sbyte)map.ValueType); WriteI32(map.Count); }
        public override void WriteMapEnd() { }
        public override void WriteListBegin(TList list) { WriteByte((sbyte)list.ElementType); WriteI32(list.Count); }
        public override void WriteListEnd() { }
        public override void WriteSetBegin(TSet set) { WriteByte((sbyte)set.ElementType); WriteI32(set.Count); }
        public override void WriteSetEnd() { }
        public override void WriteBool(bool b) { WriteByte(b ? (sbyte)1 : (sbyte)0); }
        public override void WriteByte(sbyte b) { Out(new[] { (byte)b }); }
        public override void WriteI16(short i16) { OutBE(i16, 2); }
        public override void WriteI32(int i32) { OutBE(i32, 4); }
        public override void WriteI64(long i64) { OutBE(i64, 8); }
        public override void WriteBinary(byte[] b) { WriteI32(b.Length); Out(b); }

        public override TStruct ReadStructBegin() { return new TStruct(); }
        public override void ReadStructEnd() { }
        public override TField ReadFieldBegin()
        {
            TField f = new TField { Type = (TType)ReadByte() };
            if (f.Type != TType.Stop) f.ID = ReadI16();
            return f;
        }
        public override void ReadFieldEnd() { }
        public override TMap ReadMapBegin() { TType k = (TType)ReadByte(); TType v = (TType)ReadByte(); return new TMap(k, v, ReadSize()); }
        public override void ReadMapEnd() { }
        public override TList ReadListBegin() { TType e = (TType)ReadByte(); return new TList(e, ReadSize()); }
        public override void ReadListEnd() { }
        public override TSet ReadSetBegin() { TType e = (TType)ReadByte(); return new TSet(e, ReadSize()); }
        public override void ReadSetEnd() { }
        public override bool ReadBool() { return ReadByte() == 1; }
        public override sbyte ReadByte() { return (sbyte)ReadBytes(1)[0]; }
        public override short ReadI16() { return (short)InBE(2); }
        public override int ReadI32() { return (int)InBE(4); }
        public override long ReadI64() { return InBE(8); }
        public override byte[] ReadBinary() { return ReadBytes(ReadI32()); }

        int ReadSize()
        {
            int n = ReadI32();
            if (n < 0) throw new TProtocolException("Negative size: " + n);
            return n;
        }
    }
}
