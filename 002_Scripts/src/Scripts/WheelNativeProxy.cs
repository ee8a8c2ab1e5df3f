/*
 * A struct view of one native wheel: every member passes the stored pointer to a NativeAPI call,
 * so it keeps no state of its own and every copy acts on the same wheel.
 */
using System;

namespace PelvaLix.Internal
{
    internal struct WheelNativeProxy : IWheel
    {
        IntPtr m_ptr;

        public WheelNativeProxy(IntPtr ptr)
        {
            m_ptr = ptr;
        }

        public float w
        {
            // Read fresh from the native side on every access.
            get { return NativeAPI.CX_WheelGetW(m_ptr); }
        }

        public float w0
        {
            get { return NativeAPI.CX_WheelGetW0(m_ptr); }
        }

        public float GetSkidVolume()
        {
            return NativeAPI.CX_WheelGetSkidVolume(m_ptr);
        }

        public void SetContact(bool contact)
        {
            NativeAPI.CX_WheelSetContact(m_ptr, contact);
        }

        public void SetTyre(float radius, float pressure, float friction, float mass)
        {
            NativeAPI.CX_WheelSetTyre(m_ptr, radius, pressure, friction, mass);
        }
    }
}
