using System;

namespace PelvaLix
{
    /// <summary>
    /// Surface values of a ground; GetNativePtr gives its native handle.
    /// </summary>
    public interface IMaterial
    {
        float rollFriction { get; }
        float bumpMin { get; }
        float bumpMax { get; }
        float bumpScale { get; }
        float friction { get; }
        SurfaceType surfaceType { get; }
        IntPtr GetNativePtr();
    }
}
