/*
 * Copies Thrift objects by writing them with the binary protocol into memory and reading the bytes
 * back, so the copy shares no serialized fields with the source.
 */
using Thrift.Protocol;
using Thrift.Transport;
using System.IO;

public static class ThriftExtensions
{
    public static T Clone<T>(this T tobj) where T : TBase, new()
    {
        byte[] bytes;

        using (var ms = new MemoryStream())
        using (var tstream = new TStreamTransport(null, ms))
        {
            var proto = new TBinaryProtocol(tstream);

            tobj.Write(proto);
            bytes = ms.ToArray();
        }

        using (var ms = new MemoryStream(bytes))
        using (var tstream = new TStreamTransport(ms, null))
        {
            var proto = new TBinaryProtocol(tstream);
            // For a value-type T the default value is filled; for a reference type a new instance
            // is created.
            var result = default(T) != null ? default(T) : new T();

            result.Read(proto);

            return result;
        }
    }

    /// <summary>
    /// Reads the source's serialized form into the existing tdst and returns that same object.
    /// </summary>
    public static T CopyTo<T>(this T tsrc, T tdst) where T : TBase
    {
        byte[] bytes;

        using (var ms = new MemoryStream())
        using (var tstream = new TStreamTransport(null, ms))
        {
            var proto = new TBinaryProtocol(tstream);

            tsrc.Write(proto);
            bytes = ms.ToArray();
        }

        using (var ms = new MemoryStream(bytes))
        using (var tstream = new TStreamTransport(ms, null))
        {
            var proto = new TBinaryProtocol(tstream);

            tdst.Read(proto);

            return tdst;
        }
    }
}
