/*
 * Holds a router status reply as two enum values, decoded from the first two bytes of a buffer or
 * set to Configd_rtr and Normal by the parameterless constructor. It keeps no unmanaged memory, so
 * Dispose has nothing to free.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public class CRouterStatusResponse : IDisposable
  {
    RtrAlgorithmEnum m_algorithm;
    RtrModeEnum m_mode;

    unsafe internal CRouterStatusResponse(CValueBin *buf) {
      // Each byte is cast straight to its enum, and the buffer is not kept after construction.
      m_algorithm = (RtrAlgorithmEnum)(*buf)[0];
      m_mode = (RtrModeEnum)(*buf)[1];
    }

    public CRouterStatusResponse() {
      m_algorithm = RtrAlgorithmEnum.Configd_rtr;
      m_mode = RtrModeEnum.Normal;
    }

    void CleanUp()
    {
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

    public override String ToString() {
      return String.Format("Algorithm: {0}, Mode: {1}", Algorithm, Mode);
    }

    public RtrAlgorithmEnum Algorithm
    {
      get { return m_algorithm; }
    }
    public RtrModeEnum Mode
    {
      get { return m_mode; }
    }
  }
}
