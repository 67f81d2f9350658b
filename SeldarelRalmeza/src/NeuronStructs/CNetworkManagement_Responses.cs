/*
 * Wraps network-management responses in managed objects: a 25-byte statistics block, a 5-byte
 * address-table entry, and an update-address request that pairs an index with an entry. The buffer
 * constructors copy the payload byte for byte from offset 0, with no shift, and the getters read
 * fields through the owned pointer. Each 16-bit statistics counter is byte-swapped on read.
 * CleanUp frees the unmanaged block and clears the pointer.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public class CNeuronStatistics : IDisposable
  {
    unsafe StatusStruct* m_stats_struct;

    internal unsafe CNeuronStatistics(CValueBin* buf) {
      // Copies all 25 bytes of buf into the block, with offset i taken from buf[i].
      m_stats_struct = (StatusStruct*)Marshal.AllocHGlobal(25);
      for (int i = 0; i < 25; ++i)
        ((byte*)m_stats_struct)[i] = (*buf)[i];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_stats_struct);
      m_stats_struct = null;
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
      return String.Format("", new Object[] {  } );
    }

    public unsafe Int32 CRC_errors {
      // Swaps the two bytes of the counter: a stored 0x0201 reads as (0x01 << 8) | 0x02 = 258.
      // Every counter below except Eeprom_locks decodes the same way.
      get { return ((m_stats_struct->CRC_errors & 0xff) << 8) | (m_stats_struct->CRC_errors >> 8); }
    }
    public unsafe Int32 Transaction_timeouts {
      get { return ((m_stats_struct->m_transaction_timeouts & 0xff) << 8) | (m_stats_struct->m_transaction_timeouts >> 8); }
    }
    public unsafe Int32 Receive_transactions_full {
      get { return ((m_stats_struct->m_receive_transactions_full & 0xff) << 8) | (m_stats_struct->m_receive_transactions_full >> 8); }
    }
    public unsafe Int32 Lost_messages {
      get { return ((m_stats_struct->m_lost_messages & 0xff) << 8) | (m_stats_struct->m_lost_messages >> 8); }
    }
    public unsafe Int32 Missed_messages {
      get { return ((m_stats_struct->m_missed_messages & 0xff) << 8) | (m_stats_struct->m_missed_messages >> 8); }
    }
    public unsafe Int32 Layer2_received {
      get { return ((m_stats_struct->m_layer2_received & 0xff) << 8) | (m_stats_struct->m_layer2_received >> 8); }
    }
    public unsafe Int32 Layer3_received {
      get { return ((m_stats_struct->m_layer3_received & 0xff) << 8) | (m_stats_struct->m_layer3_received >> 8); }
    }
    public unsafe Int32 Layer3_transmitted {
      get { return ((m_stats_struct->m_layer3_transmitted & 0xff) << 8) | (m_stats_struct->m_layer3_transmitted >> 8); }
    }
    public unsafe Int32 Transmit_retries {
      get { return ((m_stats_struct->m_transmit_retries & 0xff) << 8) | (m_stats_struct->m_transmit_retries >> 8); }
    }
    public unsafe Int32 Backlog_overflows {
      get { return ((m_stats_struct->m_backlog_overflows & 0xff) << 8) | (m_stats_struct->m_backlog_overflows >> 8); }
    }
    public unsafe Int32 Late_acknowledgements {
      get { return ((m_stats_struct->m_late_acknowledgements & 0xff) << 8) | (m_stats_struct->m_late_acknowledgements >> 8); }
    }
    public unsafe Int32 Collisions {
      get { return ((m_stats_struct->m_collisions & 0xff) << 8) | (m_stats_struct->m_collisions >> 8); }
    }
    public unsafe Int32 Eeprom_locks {
      // A single byte, read as stored. Example: 0x02 reads as 2.
      get { return m_stats_struct->m_eeprom_locks; }
    }
  }

  public partial class CAddressTableEntry : IDisposable
  {
    unsafe addr_struct *m_addr_struct;

    internal unsafe CAddressTableEntry(CValueBin* buf) {
      // Copies buf entries 0 to 4 straight into offsets 0 to 4 of the block.
      m_addr_struct = (addr_struct*)Marshal.AllocHGlobal(5);
      for (int i = 0; i < 5; ++i)
        ((byte*)m_addr_struct)[i] = (*buf)[i];
    }

    unsafe void CleanUp() {
      Marshal.FreeHGlobal((IntPtr)m_addr_struct);
      m_addr_struct = null;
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
      // Domain is the result of the == 1 test and has no format specifier, so it prints as True or
      // False rather than hex; the tabs only space the text.
      return String.Format("Type: 0x{0:x2}, Domain: {1}, Member_or_node: 0x{2:x2}, Rpt_timer: 0x{3:x2}, \t\tRetry: 0x{4:x2}, Rcv_timer: 0x{5:x2}, Tx_timer: 0x{6:x2}, Group_Or_Subnet: 0x{7:x2}", m_addr_struct->m_type, m_addr_struct->m_domain_or_count == 1, m_addr_struct->m_member_or_node, m_addr_struct->m_repeat_timer, m_addr_struct->m_retry, m_addr_struct->m_rcv_timer, m_addr_struct->m_tx_timer, m_addr_struct->m_group_or_subnet);
    }

    public unsafe Byte Type {
      get { return m_addr_struct->m_type; }
    }
    /// <summary>
    /// True only when the raw field equals exactly 1; a value of 0 or any other value reads as
    /// false.
    /// </summary>
    public unsafe Boolean Domain {
      [return: MarshalAs(UnmanagedType.U1)]
      get { return m_addr_struct->m_domain_or_count == 1; }
    }
    public unsafe Byte Member_or_node {
      get { return m_addr_struct->m_member_or_node; }
    }
    public unsafe Byte Rpt_timer {
      get { return m_addr_struct->m_repeat_timer; }
    }
    public unsafe Byte Retry {
      get { return m_addr_struct->m_retry; }
    }
    public unsafe Byte Rcv_timer {
      get { return m_addr_struct->m_rcv_timer; }
    }
    public unsafe Byte Tx_timer {
      get { return m_addr_struct->m_tx_timer; }
    }
    public unsafe Byte Group_Or_Subnet {
      get { return m_addr_struct->m_group_or_subnet; }
    }
  }

  public class CUpdateAddressRequest : IDisposable
  {
    Byte m_index;
    CAddressTableEntry m_address;

    public CUpdateAddressRequest() {
      m_index = 0;
      m_address = new CAddressTableEntry();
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
      return String.Format("Index: 0x{0}, {1}", Index, Address);
    }

    public Byte Index {
      get { return m_index; }
    }
    public CAddressTableEntry Address {
      get { return m_address; }
    }
  }
}
