/*
 * Presents a 15-byte node status reply as read-only properties for display. At construction it
 * copies the reply into an owned unmanaged block, which Dispose frees. Counter fields are
 * byte-swapped into Int16 values, while the enum fields are plain casts of the stored values.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public class CNodeStatus : IDisposable
  {
    /// <summary>
    /// Copies buf entries 0 to 14 straight into offsets 0 to 14 of the block.
    /// </summary>
    unsafe internal CNodeStatus(CValueBin *buf) {
      status_buf = (status_struct*)Marshal.AllocHGlobal(15);
      for (Int32 i = 0; i < 15; i++)
        ((byte*)status_buf)[i] = (*buf)[i];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)status_buf);
      status_buf = null;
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

    #region Properties
    [ReadOnlyAttribute(true),
     CategoryAttribute("Default")]
    public unsafe Int16 Xmit_errors {
      // Swaps bytes without masking, and the Int16 cast then drops the bits above 16: a stored
      // 0x3412 gives 0x341200 | 0x34 = 0x341234, which becomes 0x1234. Swapped results of 0x8000
      // or more come out negative.
      get { return (Int16)((status_buf->xmit_errors << 8) | (status_buf->xmit_errors >> 8)); }
    }

    public unsafe Int16 Transaction_timeouts {
      get { return (Int16)((status_buf->transaction_timeouts << 8) | (status_buf->transaction_timeouts >> 8)); }
    }
    public unsafe Int16 Rcv_transaction_full {
      get { return (Int16)((status_buf->rcv_transaction_full << 8) | (status_buf->rcv_transaction_full >> 8)); }
    }
    public unsafe Int16 Lost_msgs {
      get { return (Int16)((status_buf->lost_msgs << 8) | (status_buf->lost_msgs >> 8)); }
    }
    public unsafe Int16 Missed_msgs {
      get { return (Int16)((status_buf->missed_msgs << 8) | (status_buf->missed_msgs >> 8)); }
    }
    public unsafe ResetCauseEnum Reset_cause {
      get { return (ResetCauseEnum)status_buf->reset_cause; }
    }

    [DescriptionAttribute("Node state"),
     ReadOnlyAttribute(true),
     CategoryAttribute("Default")]
    public unsafe NodeStateEnum State {
      get { return (NodeStateEnum)status_buf->state; }
    }
    /// <summary>
    /// Read as stored, with no byte swap, unlike the counters above.
    /// </summary>
    public unsafe Int16 Version_number {
      get { return status_buf->version_number; }
    }
    public unsafe ErrorLogEnum Error_log {
      get { return (ErrorLogEnum)status_buf->error_log; }
    }
    public unsafe ModelNumEnum Model_number {
      get { return (ModelNumEnum)status_buf->model_number; }
    }

    unsafe status_struct* status_buf;
    #endregion

    public override unsafe String ToString() {
      // Joins the ten values in declaration order, separated by commas and without field names.
      return String.Format("{0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8}, {9}", new Object[] { Xmit_errors, Transaction_timeouts, Rcv_transaction_full, Lost_msgs, Missed_msgs, Reset_cause, State, Version_number, Error_log, Model_number});
    }
  }
}
