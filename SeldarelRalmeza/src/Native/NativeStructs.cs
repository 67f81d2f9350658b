using System;
using System.Runtime.InteropServices;

// The native half's structures, kept as unmanaged structs in the global namespace, where both the
// managed classes and NativeModule.cs find them. Offsets are those the managed files and NativeModule.cs read.

#region Packet and headers

/// <summary>
/// One captured frame (CRC left off). The frame bytes live in their own block, which Detach frees.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 48)]
public unsafe struct CGSLonPacket
{
    [FieldOffset(0)] public int m_nIndex;
    [FieldOffset(4)] public int m_nLength;
    [FieldOffset(8)] public long m_Time;
    [FieldOffset(16)] public byte m_bCrcError;
    [FieldOffset(24)] public byte* m_pData;
    [FieldOffset(36)] public fixed byte m_DomainId[6];
}

/// <summary>First byte of a frame: priority, alternate path, delta backlog.</summary>
public struct LPDUHeader
{
    public byte m_Value;
}

/// <summary>Second byte of a frame: protocol version, PDU format, address format, domain length.</summary>
public struct NPDU1
{
    public byte m_Value;
}

public enum NPDU_ADDR_FMT
{
    INVALID = -1,
    BROADCAST = 0,
    GROUP = 1,
    SUBNET_NODE = 2,
    NEURON_ID = 3,
    GROUP_MEMBERS = 4
}

public struct TSTATUS2
{
    public ushort wRxCount;
    public ushort wTxCount;
    public byte byMaxFilters;
}

#endregion

#region Buffers, domains, neurons

/// <summary>
/// A byte buffer: the length at offset 0, then the data block.
/// </summary>
public unsafe struct CValueBin
{
    public int m_nLength;
    public byte* m_pData;

    public byte this[int index]
    {
        get { return m_pData[index]; }
    }
}

/// <summary>
/// A domain table entry of 23 bytes: id at +4, subnet +10, node +11, id length +12, used flag +13.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 23)]
public unsafe struct CDomainBase
{
    [FieldOffset(4)] public fixed byte m_Id[6];
    [FieldOffset(10)] public byte m_Subnet;
    [FieldOffset(11)] public byte m_NodeNr;
    [FieldOffset(12)] public byte m_ucLen;
    [FieldOffset(13)] public byte m_bUsed;

    public bool IsUsed() { return m_bUsed != 0; }

    public void SetUsed(bool used) { m_bUsed = (byte)(used ? 1 : 0); }
}

/// <summary>
/// A node: Neuron ID, then its two domain entries from +20, 23 bytes each.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 66)]
public unsafe struct CNeuronBase
{
    [FieldOffset(0)] public fixed byte m_NeuronId[6];
    [FieldOffset(20)] public CDomainBase m_Domain0;
    [FieldOffset(43)] public CDomainBase m_Domain1;
}

/// <summary>
/// A network variable record of 42 bytes: index +0, selector +2/+3, length +5, type +8.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 42)]
public struct CNvBase
{
    public short m_nIndex;
}

/// <summary>A node as the driver reports it: its variable records, 42 bytes apart.</summary>
public unsafe struct CNODEWrapper
{
    public int Length;
    public byte* m_pArray;
}

#endregion

#region Devices and interfaces

/// <summary>The devices a search found.</summary>
public unsafe struct CFindLonDevices
{
    public int m_nCount;
    public CLonDeviceDef* m_pDevices;

    public struct CLonDeviceDef
    {
        public char* m_pName;
        public char* m_pPort;
        public char* m_pChannel;
    }
}

/// <summary>An open interface: a handle on the driver's device and the count of frames read.</summary>
public struct CGSLonInterfaceEx
{
    public IntPtr m_hDevice;
    public int m_nPackets;
}

/// <summary>
/// A management message being decoded: the APDU at +0, its code at +20, valid +21, success +22.
/// </summary>
[StructLayout(LayoutKind.Explicit, Size = 24)]
public struct CDecodeNwMgmtMsg
{
    [FieldOffset(0)] public CValueBin m_Msg;
    [FieldOffset(20)] public byte m_nCode;
    [FieldOffset(21)] public byte m_bValid;
    [FieldOffset(22)] public byte m_bExtended;
}

public enum nm_node_mode
{
    LD_NODE_MODE_OFFLINE = 0,
    LD_NODE_MODE_ONLINE = 1,
    LD_NODE_MODE_SOFT_RESET = 2,
    LD_NODE_MODE_CHANGE_STATE = 3
}

public enum nm_node_state
{
    LD_NODE_STATE_UNCONFIGURED = 0,
    LD_NODE_STATE_CONFIGURED = 1,
    LD_NODE_STATE_DISABLED = 2
}

#endregion

#region Network management messages (requests start at byte 1)

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_read_memory_request
{
    public byte m_code;
    public byte m_mode;
    public ushort m_offset;
    public byte m_count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_write_memory_request_nc
{
    public byte m_code;
    public byte m_mode;
    public ushort m_offset;
    public byte m_count;
    public byte m_form;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_query_id_request
{
    public byte m_code;
    public byte m_selector;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct NM_service_pin_msg
{
    public byte m_code;
    public fixed byte m_NeuronId[6];
    public fixed byte m_ProgramId[8];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct NM_install_response
{
    public byte m_down;
    public fixed byte m_NeuronId[6];
    public fixed byte m_ProgramId[8];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_query_SNVT_request
{
    public byte m_code;
    public ushort m_offset;
    public byte m_count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_set_node_mode_request
{
    public byte m_code;
    public byte m_mode;
    public byte m_node_state;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct NM_update_key_request
{
    public byte m_code;
    public byte m_index;
    public fixed byte m_key[6];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_memory_refresh_request
{
    public byte m_code;
    public byte Which;
    public ushort Offset;
    public byte Count;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_rtr_table_clear_request
{
    public byte m_code;
    public byte m_flags;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public unsafe struct NM_rtr_table_downld_request
{
    public byte m_code;
    public byte m_flags;
    public fixed byte m_table[8];
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_rtr_table_report_request
{
    public byte m_code;
    public byte m_flags;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_rtr_group_fwd_request
{
    public byte m_code;
    public byte m_flags;
    public byte m_group;
}

[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct NM_rtr_subnet_fwd_request
{
    public byte m_code;
    public byte m_flags;
    public byte m_subnet;
}

#endregion

#region Replies and tables

/// <summary>Node status reply, 15 bytes, counters big-endian.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct status_struct
{
    public ushort xmit_errors;
    public ushort transaction_timeouts;
    public ushort rcv_transaction_full;
    public ushort lost_msgs;
    public ushort missed_msgs;
    public byte reset_cause;
    public byte state;
    public byte version_number;
    public byte error_log;
    public byte model_number;
}

/// <summary>Statistics reply, 25 bytes, counters big-endian.</summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct StatusStruct
{
    public ushort CRC_errors;
    public ushort m_transaction_timeouts;
    public ushort m_receive_transactions_full;
    public ushort m_lost_messages;
    public ushort m_missed_messages;
    public ushort m_layer2_received;
    public ushort m_layer3_received;
    public ushort m_layer3_transmitted;
    public ushort m_transmit_retries;
    public ushort m_backlog_overflows;
    public ushort m_late_acknowledgements;
    public ushort m_collisions;
    public byte m_eeprom_locks;
}

/// <summary>
/// Address table entry, 5 bytes: type; domain (bit 7) and member or node; repeat timer and retry;
/// receive and transmit timer; group or subnet.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct addr_struct
{
    public byte m_byte0, m_byte1, m_byte2, m_byte3, m_byte4;

    public byte m_type { get { return m_byte0; } }
    public byte m_domain_or_count { get { return (byte)(m_byte1 >> 7); } }
    public byte m_member_or_node { get { return (byte)(m_byte1 & 0x7f); } }
    public byte m_repeat_timer { get { return (byte)(m_byte2 >> 4); } }
    public byte m_retry { get { return (byte)(m_byte2 & 0x0f); } }
    public byte m_rcv_timer { get { return (byte)(m_byte3 >> 4); } }
    public byte m_tx_timer { get { return (byte)(m_byte3 & 0x0f); } }
    public byte m_group_or_subnet { get { return m_byte4; } }
}

/// <summary>
/// Variable configuration entry, 3 bytes: priority, direction and selector high bits; selector low
/// byte; turnaround, service, authenticated and address index.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct nv_struct
{
    public NvSelector m_Selector;
    public NvAddressInfo m_AddressInfo;

    public struct NvSelector
    {
        public byte m_Hi;
        public byte m_Lo;

        public NvSelectorFlags m_hSelector
        {
            get { return new NvSelectorFlags { m_Priority = (byte)(m_Hi >> 7), m_Direction = (byte)((m_Hi >> 6) & 1) }; }
        }
    }

    public struct NvSelectorFlags
    {
        public byte m_Priority;
        public byte m_Direction;
    }

    public struct NvAddressInfo
    {
        public byte m_Value;

        public byte m_Turnarround { get { return (byte)(m_Value >> 7); } }
        public byte m_Service { get { return (byte)((m_Value >> 5) & 3); } }
        public byte m_Authenticated { get { return (byte)((m_Value >> 4) & 1); } }
        public byte m_AddressIndex { get { return (byte)(m_Value & 0x0f); } }
    }
}

#endregion
