/*
 * Reads a network-variable configuration entry through a pointer to an unmanaged nv_struct,
 * exposing its selector, flag bits and address fields; Dispose frees the block with
 * Marshal.FreeHGlobal.
 */
using System;
using System.Runtime.InteropServices;
using Seldarel.Ralmeza;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public class CNvStruct : IDisposable
  {
    unsafe nv_struct *m_nv_struct;

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_nv_struct);
      m_nv_struct = null;
    }

    #region IDisposable Members

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] Boolean disposing)
    {
      if (disposing)
        CleanUp();
    }

    public void Dispose()
    {
      Dispose(true);
      System.GC.SuppressFinalize(this);
    }

    #endregion

    public override unsafe String ToString() {
      return String.Format("Selector: '0x{0:x4}', Direction: {1}", Selector, Direction);
    }

    public unsafe UInt16 Selector {
      // Places the low six bits of the high byte above the low byte: Hi 0xC5 and Lo 0x10 give
      // 0x0500 | 0x10 = 0x0510, so the result never exceeds 0x3FFF.
      get { return (UInt16)(((m_nv_struct->m_Selector.m_Hi << 8) & 0x3f00) | m_nv_struct->m_Selector.m_Lo); }
    }
    public unsafe Boolean Priority {
      // Each of these flags is true only when its raw bit field equals 1.
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_nv_struct->m_Selector.m_hSelector.m_Priority == 1; }
    }
    public unsafe Boolean Direction {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_nv_struct->m_Selector.m_hSelector.m_Direction == 1; }
    }
    public unsafe Boolean Turnarround {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_nv_struct->m_AddressInfo.m_Turnarround == 1; }
    }
    public unsafe Boolean Authenticated {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_nv_struct->m_AddressInfo.m_Authenticated == 1; }
    }
    /// <summary>
    /// Cast to Byte and then boxed, so callers must unbox the result as a Byte.
    /// </summary>
    public unsafe System.ValueType AddressIndex {
      get { return (Byte)m_nv_struct->m_AddressInfo.m_AddressIndex; }
    }
    public unsafe System.ValueType Service {
      get { return (Byte)m_nv_struct->m_AddressInfo.m_Service; }
    }
  }
}
