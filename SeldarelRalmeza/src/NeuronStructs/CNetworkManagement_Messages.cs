/*
 * Wraps network-management request messages in managed objects. Most of them hold a pointer to an
 * unmanaged struct of fixed byte size and expose read-only views of its fields, while a few
 * instead pair an index with a managed CDomain or CNvStruct. The buffer-based constructors
 * allocate the block with Marshal.AllocHGlobal and copy the incoming payload one byte up, so
 * payload byte 0 lands at struct offset 1 and offset 0 is left as allocated. Getters swap the two
 * bytes of each 16-bit offset. CleanUp frees the block and nulls the pointer, so properties must
 * not be read after Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public class CReadMemoryRequest : IDisposable
  {
    /// <summary>
    /// Points at a 5-byte block allocated in the constructor and owned by this object until
    /// Dispose.
    /// </summary>
    internal unsafe NM_read_memory_request *m_read_memory_request;

    internal unsafe CReadMemoryRequest(CValueBin* buf)
    {
      // Five bytes hold offset 0 plus the four payload bytes that the loop takes from buf entries
      // 0 to 3.
      m_read_memory_request = (NM_read_memory_request*)Marshal.AllocHGlobal( 5 );
      // Starting at 1 sends buf[i - 1] to offset i; at i = 4, buffer byte 3 fills offset 4, the
      // last byte of the block.
      for (int i = 1; i < 5; ++i)
        ((byte*)m_read_memory_request)[i] = (*buf)[i - 1];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_read_memory_request);
      m_read_memory_request = null;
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
      return String.Format("Mode: {0}, Offset: 0x{1:x4}, Count: {2}", Mode, Offset, Count);
    }

    public unsafe RW_ModeEnum Mode
    {
      get { return (RW_ModeEnum)m_read_memory_request->m_mode; }
    }
    public unsafe Int32 Offset
    {
      // Swaps the two bytes of the stored offset: a stored 0x3412 yields (0x12 << 8) | 0x34 =
      // 0x1234, which ToString prints as 0x1234.
      get { return ((m_read_memory_request->m_offset & 0xff) << 8) | (m_read_memory_request->m_offset >> 8); }
    }
    public unsafe Byte Count
    {
      get { return m_read_memory_request->m_count; }
    }
  }

  public class CQueryIDRequest : IDisposable
  {
    internal unsafe NM_query_id_request *m_query_id_request;

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_query_id_request);
      m_query_id_request = null;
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
      return String.Format("Selector: '{0}'", Selector);
    }

    public unsafe QueryID_SelectorEnum Selector {
      // Casts the raw selector byte to QueryID_SelectorEnum; a value with no named member still
      // converts and prints as its number.
      get { return (QueryID_SelectorEnum)m_query_id_request->m_selector; }
    }
  }

  public partial class CServicePinMsg : IDisposable
  {
    internal unsafe NM_service_pin_msg *m_service_pin;

    internal unsafe CServicePinMsg(CValueBin* buf)
    {
      // Fifteen bytes hold offset 0 plus 14 payload bytes taken from buf entries 0 to 13 by the
      // loop below.
      m_service_pin = (NM_service_pin_msg*)Marshal.AllocHGlobal(15);
      for (int i = 1; i < 15; ++i)
        ((byte*)m_service_pin)[i] = (*buf)[i-1];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_service_pin);
      m_service_pin = null;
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

    public override String ToString()
    {
      return String.Format("NeuronID: '{0}', ProgramID: '{1}'", NeuronID, ProgramID);
    }
  }
  
  public class CUpdateDomainRequest : IDisposable
  {
    Byte m_domainIndex;
    /// <summary>
    /// Starts as a new CDomain built from a default CDomainBase, and Index starts at 0.
    /// </summary>
    CDomain m_domain;

    public CUpdateDomainRequest() {
      m_domainIndex = 0;
      m_domain = new CDomain();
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
      return String.Format("Index: {0}, {1}", Index, Domain);
    }

    /// <summary>
    /// Boxes the byte index as a ValueType, so callers receive an object holding a Byte and must
    /// unbox it as Byte.
    /// </summary>
    public System.ValueType Index {
      get { return m_domainIndex; }
    }
    public CDomain Domain {
      get { return m_domain; }
    }
  }

  public class CQuerySNVTRequest : IDisposable
  {
    unsafe NM_query_SNVT_request *m_query_SNVT_request;

    internal unsafe CQuerySNVTRequest(CValueBin* buf) {
      // Four bytes hold offset 0 plus three payload bytes copied from buf entries 0 to 2.
      m_query_SNVT_request = (NM_query_SNVT_request*)Marshal.AllocHGlobal(4);
      for (int i = 1; i < 4; ++i)
        ((byte*)m_query_SNVT_request)[i] = (*buf)[i - 1];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_query_SNVT_request);
      m_query_SNVT_request = null;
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
      return String.Format("Offset: 0x{0:x4}, Count: {1}", Offset, Count);
    }

    /// <summary>
    /// Boxed like the other ValueType properties, so the count comes back as an object holding the
    /// raw field value.
    /// </summary>
    public unsafe System.ValueType Count
    {
      get { return m_query_SNVT_request->m_count; }
    }
    public unsafe Int32 Offset
    {
      get { return ((m_query_SNVT_request->m_offset & 0xff) << 8) | (m_query_SNVT_request->m_offset >> 8); }
    }
  }

  public class CUpdateNvCfgRequest : IDisposable
  {
    Int16 m_nvIndex;
    CNvStruct m_nvStruct;

    public CUpdateNvCfgRequest() {
      m_nvIndex = 0;
      m_nvStruct = new CNvStruct();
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
      return String.Format("Index: {0}, {1}", Index, NvStruct);
    }

    public Int16 Index {
      get { return m_nvIndex; }
    }
    public CNvStruct NvStruct {
      get { return m_nvStruct; }
    }
  }

  public class CSetNodeModeRequest : IDisposable
  {
    unsafe NM_set_node_mode_request *m_request;

    internal unsafe CSetNodeModeRequest(CValueBin* buf) {
      // Three bytes hold offset 0 plus two payload bytes copied from buf entries 0 and 1.
      m_request = (NM_set_node_mode_request*)Marshal.AllocHGlobal( 3 );
      for (int i = 1; i < 3; ++i)
        ((byte*)m_request)[i] = (*buf)[i - 1];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_request);
      m_request = null;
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
      // The state is printed only when the mode is Change_state; for any other mode only Mode is
      // printed and the state byte is ignored.
      if (m_request->m_mode == (byte)ChangeNodeModeEnum.Change_state)
        return String.Format("Mode: {0}, State: {1}", ChangeNodeModeEnum.Change_state, Node_State);
      else
        return String.Format("Mode: {0}", Mode);
    }

    public unsafe ChangeNodeModeEnum Mode
    {
      get { return (ChangeNodeModeEnum)m_request->m_mode; }
    }
    public unsafe NodeStateEnum Node_State
    {
      get { return (NodeStateEnum)m_request->m_node_state; }
    }
  }

  public partial class CUpdateKeyRequest : IDisposable
  {
    unsafe NM_update_key_request* m_request;

    internal unsafe CUpdateKeyRequest(CValueBin* buf) {
      // Eight bytes hold offset 0 plus seven payload bytes copied from buf entries 0 to 6.
      m_request = (NM_update_key_request*)Marshal.AllocHGlobal( 8 );
      for (int i = 1; i < 8; ++i)
        ((byte*)m_request)[i] = (*buf)[i - 1];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_request);
      m_request = null;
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
      return String.Format("Index: {0}, AuthenticationKey: {1}", Index, AuthenticationKey);
    }

    public unsafe System.ValueType Index
    {
      get { return m_request->m_index; }
    }
  }

  public class CWriteMemoryRequest : IDisposable
  {
    unsafe NM_write_memory_request_nc *m_request;
    /// <summary>
    /// Data hands out this same array reference, so changes a caller makes to it are visible
    /// through this object.
    /// </summary>
    Byte[] m_data;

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

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_request);
      m_request = null;
    }

    public override unsafe String ToString() {
      return String.Format("Mode: {0}, Offset: {1}, Count: {2}, Form: {3}, Data: {4}", Mode, Offset, Count, Form, Data);
    }

    public unsafe RW_ModeEnum Mode
    {
      get { return (RW_ModeEnum)m_request->m_mode; }
    }
    public unsafe Int32 Offset
    {
      // Uses the same byte swap as the other offset getters: a stored 0x0010 reads as 0x1000.
      get { return ((m_request->m_offset & 0xff) << 8) | (m_request->m_offset >> 8); }
    }
    public unsafe Byte Count
    {
      get { return m_request->m_count; }
    }
    public unsafe NmWriteFormEnum Form
    {
      get { return (NmWriteFormEnum)m_request->m_form; }
    }
    public Byte[] Data
    {
      get { return m_data; }
    }
  }
}
