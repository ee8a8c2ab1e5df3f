using EVTELIX.Network.Thrift.Model;

// The GPU family whose compressed texture bundles the device loads; GENERIC (the uncompressed variant) unless set.
public class GpuInfo
{
	private static GpuInfo instance_;

	public static GpuInfo instance
	{
		get { return instance_ ?? (instance_ = new GpuInfo()); }
	}

	public GpuFamily family { get; set; }

	public static void Clear()
	{
		instance_ = null;
	}
}
