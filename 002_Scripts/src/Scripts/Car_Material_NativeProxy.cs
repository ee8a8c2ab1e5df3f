/*
 * Reads surface properties of a native material on demand. The struct stores only the native
 * pointer, and each getter passes it to one NativeAPI call, so no value is cached and copies of
 * the struct read the same native material.
 */
using System;
using UnityEngine;

namespace PelvaLix.Internal
{
    internal struct MaterialNativeProxy : IMaterial
    {
        IntPtr m_ptr;

        public MaterialNativeProxy(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        public float rollFriction
        {
            get { return NativeAPI.CX_MaterialGetWheelRollFric(m_ptr); }
        }

        public float bumpMin
        {
            get { return NativeAPI.CX_MaterialGetBumpMin(m_ptr); }
        }

        public float bumpMax
        {
            get { return NativeAPI.CX_MaterialGetBumpMax(m_ptr); }
        }

        public float bumpScale
        {
            get { return NativeAPI.CX_MaterialGetBumpScale(m_ptr); }
        }

        public float friction
        {
            get { return NativeAPI.CX_MaterialGetFrictionMultiplier(m_ptr); }
        }

        public SurfaceType surfaceType
        {
            // A plain integer cast, so the native type code is read as whichever SurfaceType
            // member is declared with that number.
            get { return ((SurfaceType)NativeAPI.CX_MaterialGetType(m_ptr)); }
        }

        public IntPtr GetNativePtr()
        {
            return m_ptr;
        }
    }
}
