/*
 * Keeps the native-shaped structs in memory from Marshal.AllocHGlobal; each allocator here has a
 * matching Delete, Detach or Close that frees it. Opening a device stores a GCHandle to the
 * driver's LdvDevice inside a CGSLonInterfaceEx, and reading copies each received frame into a new
 * CGSLonPacket. The frame accessors re-run Parse on every call, which works out from byte 1 where
 * the domain ID and PDU start. The address and payload accessors return 0, "" or an empty array
 * when the frame ends before its PDU. Node commands send a request through the device and compare
 * the answer's first byte with a success code derived from the request.
 */
using System;
using System.Runtime.InteropServices;
using LonDriverStub;

namespace Seldarel.Ralmeza
{
    /// <summary>
    /// The work of the native half, in C#: owns the native structs' memory, decodes LON frames
    /// (ISO/IEC 14908-1, CRC left off) and sends node commands through the driver.
    /// </summary>
    internal static unsafe class GSLonInterfaceExWrapper
    {
        /// <summary>
        /// Request codes; Request works out each code's success answer from its value rather than
        /// from a table.
        /// </summary>
        const byte ND_CLEAR_STATUS = 0x53;
        const byte NM_SET_NODE_MODE = 0x6C;

        // Bytes of the domain ID for each domain length code.
        static readonly int[] s_domainLengths = { 0, 1, 3, 6 };

        #region Memory

        internal static T* New<T>(T value) where T : unmanaged
        {
            // The block is unmanaged and not tracked by the GC, so every pointer from here must
            // reach Delete or FreeHGlobal.
            T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
            *p = value;
            return p;
        }

        internal static CNeuronBase* New()
        {
            return New(new CNeuronBase());
        }

        internal static CNeuronBase* New(CNeuronBase* neuron)
        {
            return New(*neuron);
        }

        /// <summary>The node wrapper carries no node data of its own, so the neuron starts empty.</summary>
        internal static CNeuronBase* New(CNODEWrapper* node)
        {
            return New();
        }

        internal static void Delete<T>(T* p) where T : unmanaged
        {
            // Only for single-block structs; CFindLonDevices and CValueBin own further blocks and
            // have their own overloads.
            Marshal.FreeHGlobal((IntPtr)p);
        }

        internal static void Delete(CFindLonDevices* p)
        {
            // Frees each device's three strings before the array holding their pointers, and the
            // array before the struct holding it.
            for (int i = 0; i < p->m_nCount; i++)
            {
                Marshal.FreeHGlobal((IntPtr)p->m_pDevices[i].m_pName);
                Marshal.FreeHGlobal((IntPtr)p->m_pDevices[i].m_pPort);
                Marshal.FreeHGlobal((IntPtr)p->m_pDevices[i].m_pChannel);
            }
            Marshal.FreeHGlobal((IntPtr)p->m_pDevices);
            Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>Frees the frame bytes the packet owns.</summary>
        internal static void Detach(CGSLonPacket* p)
        {
            Marshal.FreeHGlobal((IntPtr)p->m_pData);
            p->m_pData = null;
            p->m_nLength = 0;
        }

        /// <summary>Copies len bytes of the buffer to dest.</summary>
        internal static void memcpy(CValueBin* buf, byte* dest, int len)
        {
            // The destination size passed is len itself, so the caller must supply at least len
            // writable bytes and a buffer of at least len bytes.
            Buffer.MemoryCopy(buf->m_pData, dest, len, len);
        }

        internal static byte getData(CValueBin* buf, int index)
        {
            return buf->m_pData[index];
        }

        /// <summary>A buffer holding the bytes, zero-padded to at least minLength.</summary>
        internal static CValueBin* NewValueBin(byte[] bytes, int minLength)
        {
            // Pads with zeros up to minLength; for example two bytes with minLength 4 give a
            // 4-byte buffer ending in two zeros. Longer input is kept whole.
            CValueBin bin = new CValueBin { m_nLength = Math.Max(bytes.Length, minLength) };
            bin.m_pData = (byte*)Marshal.AllocHGlobal(bin.m_nLength);
            for (int i = 0; i < bin.m_nLength; i++)
                bin.m_pData[i] = i < bytes.Length ? bytes[i] : (byte)0;
            return New(bin);
        }

        internal static void Delete(CValueBin* buf)
        {
            Marshal.FreeHGlobal((IntPtr)buf->m_pData);
            Marshal.FreeHGlobal((IntPtr)buf);
        }

        internal static byte[] ToByteArray(byte* p, int length)
        {
            // A null pointer gives an empty array instead of reaching NativeModule.
            return p == null ? new byte[0] : NativeModule.ToByteArray(p, length);
        }

        #endregion

        #region Devices

        /// <summary>Runs the search: one entry for each device the driver knows.</summary>
        internal static CFindLonDevices* NewFindLonDevices()
        {
            string[] ports = LdvDevice.Ports();
            CFindLonDevices find = new CFindLonDevices { m_nCount = ports.Length };
            // With no ports this allocates a zero-length block, and m_nCount stays 0, so no loop
            // here or in Delete touches it.
            find.m_pDevices = (CFindLonDevices.CLonDeviceDef*)Marshal.AllocHGlobal(ports.Length * sizeof(CFindLonDevices.CLonDeviceDef));
            for (int i = 0; i < ports.Length; i++)
            {
                // The name is the port's file name without its extension, for example "LON1.xyz"
                // gives "LON1".
                string name = System.IO.Path.GetFileNameWithoutExtension(ports[i]);
                find.m_pDevices[i].m_pName = (char*)Marshal.StringToHGlobalUni(name);
                // Name and channel are separate copies of the same text, so Delete can free each
                // pointer once.
                find.m_pDevices[i].m_pChannel = (char*)Marshal.StringToHGlobalUni(name);
                find.m_pDevices[i].m_pPort = (char*)Marshal.StringToHGlobalUni(ports[i]);
            }
            return New(find);
        }

        /// <summary>Opens a device; null when it is not a valid LON device.</summary>
        internal static CGSLonInterfaceEx* Open(string device, string port)
        {
            LdvDevice ldv = LdvDevice.Open(device, port);
            if (ldv == null)
                return null;
            // The GCHandle keeps the LdvDevice alive while only an IntPtr to it is held in
            // unmanaged memory.
            return New(new CGSLonInterfaceEx { m_hDevice = GCHandle.ToIntPtr(GCHandle.Alloc(ldv)) });
        }

        internal static void Close(CGSLonInterfaceEx* ni)
        {
            GCHandle handle = GCHandle.FromIntPtr(ni->m_hDevice);
            ((LdvDevice)handle.Target).Close();
            // The handle and then the struct are freed, so ni must not be used after Close.
            handle.Free();
            Delete(ni);
        }

        static LdvDevice Device(CGSLonInterfaceEx* ni)
        {
            return (LdvDevice)GCHandle.FromIntPtr(ni->m_hDevice).Target;
        }

        /// <summary>The next frame the device received, or null when none is pending.</summary>
        internal static CGSLonPacket* ReadPacket(CGSLonInterfaceEx* ni)
        {
            LdvDevice.Frame frame = Device(ni).Read();
            if (frame == null)
                return null;
            // Pre-increment numbers the first frame 1, matching CLnaPacket.Index.
            return NewPacket(++ni->m_nPackets, frame.Time, frame.Bytes, frame.CrcError);
        }

        internal static CGSLonPacket* NewPacket(int index, DateTime time, byte[] frame, bool crcError)
        {
            CGSLonPacket packet = new CGSLonPacket { m_nIndex = index, m_nLength = frame.Length, m_Time = time.ToBinary() };
            packet.m_bCrcError = (byte)(crcError ? 1 : 0);
            packet.m_pData = (byte*)Marshal.AllocHGlobal(frame.Length);
            Marshal.Copy(frame, 0, (IntPtr)packet.m_pData, frame.Length);
            CGSLonPacket* p = New(packet);
            Layout layout = Parse(p);
            // A frame too short to reach its PDU gets no domain ID; otherwise the 0, 1, 3 or 6
            // domain bytes are copied, which fits the 6-byte field.
            if (layout.Pdu >= 0)
                for (int i = layout.Domain; i < layout.Pdu; i++)
                    p->m_DomainId[i - layout.Domain] = frame[i];
            return p;
        }

        #endregion

        #region Frame decoding

        /// <summary>Where the parts of a frame start; Pdu is -1 when the frame ends before its PDU.</summary>
        struct Layout
        {
            public NPDU_ADDR_FMT Format;
            /// <summary>
            /// Offset of the domain ID: the two header bytes, then the address.
            /// </summary>
            public int Domain;
            public int Pdu;
        }

        static Layout Parse(CGSLonPacket* p)
        {
            Layout layout = new Layout { Format = NPDU_ADDR_FMT.INVALID, Pdu = -1 };
            int n = p == null ? 0 : p->m_nLength;
            if (n < 2)
                return layout;
            byte* f = p->m_pData;
            // NEURON_ID is the only format that keeps this default of 9 address bytes.
            int addressLength = 9;
            // Bits 2 and 3 of byte 1 give the address format; for example 0x09 gives 2,
            // SUBNET_NODE.
            layout.Format = (NPDU_ADDR_FMT)((f[1] >> 2) & 3);
            if (layout.Format == NPDU_ADDR_FMT.BROADCAST || layout.Format == NPDU_ADDR_FMT.GROUP)
                addressLength = 3;
            else if (layout.Format == NPDU_ADDR_FMT.SUBNET_NODE)
            {
                addressLength = 4;
                // A clear bit 7 in the source node byte marks the group acknowledgement form.
                if (n > 3 && (f[3] & 0x80) == 0)
                {
                    layout.Format = NPDU_ADDR_FMT.GROUP_MEMBERS;
                    // With 0x09 and bit 7 of byte 3 set, the address takes 4 bytes, the domain
                    // starts at 6, code 1 adds one domain byte, and the PDU starts at 7.
                    addressLength = 6;
                }
            }
            layout.Domain = 2 + addressLength;
            int pdu = layout.Domain + s_domainLengths[f[1] & 3];
            // The PDU start must lie inside the frame, so a frame of exactly pdu bytes still
            // counts as too short.
            if (pdu < n)
                layout.Pdu = pdu;
            return layout;
        }

        static int PduFormat(CGSLonPacket* p)
        {
            // Bits 4 and 5 of byte 1; 3 marks an APDU. It does not check the length, so callers
            // call Parse first.
            return (p->m_pData[1] >> 4) & 3;
        }

        internal static NPDU_ADDR_FMT AddrFormat(CGSLonPacket* p)
        {
            return Parse(p).Format;
        }

        internal static bool TooShort(CGSLonPacket* p)
        {
            return Parse(p).Pdu < 0;
        }

        internal static bool CRC_Error(CGSLonPacket* p)
        {
            return p != null && p->m_bCrcError != 0;
        }

        internal static int PacketLength(CGSLonPacket* p)
        {
            return p == null ? 0 : p->m_nLength;
        }

        /// <summary>Transaction number of a TPDU, SPDU or AuthPDU; -1 for an APDU or a short frame.</summary>
        internal static int TransactionID(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            if (layout.Pdu < 0 || PduFormat(p) == 3)
                return -1;
            // The low nibble of the PDU header byte.
            return p->m_pData[layout.Pdu] & 0x0F;
        }

        internal static PDUMsgTypeEnum PDUMsgType(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            // Any set bit in the top two bits of byte 1 makes the frame unsupported.
            if (layout.Pdu < 0 || (p->m_pData[1] & 0xC0) != 0)
                return PDUMsgTypeEnum.UnsupportedNPDU;
            byte header = p->m_pData[layout.Pdu];
            switch (PduFormat(p))
            {
                case 3:
                    return PDUMsgTypeEnum.APDU;
                case 2:
                    // Bits 4 and 5 of the header pick the kind; for example header 0x25 gives
                    // 0x20, AuthReply.
                    if ((header & 0x30) == 0x00)
                        return PDUMsgTypeEnum.AuthChallenge;
                    if ((header & 0x30) == 0x20)
                        return PDUMsgTypeEnum.AuthReply;
                    return PDUMsgTypeEnum.UnsupportedNPDU;
                case 1:
                    // Bits 4 to 6 equal to 2 mean a response; other values, and PDU format 0, fall
                    // through to NetworkAdmin.
                    if (((header >> 4) & 7) == 2)
                        return PDUMsgTypeEnum.Response;
                    break;
            }
            return PDUMsgTypeEnum.NetworkAdmin;
        }

        internal static byte SourceSubnet(CGSLonPacket* p)
        {
            return TooShort(p) ? (byte)0 : p->m_pData[2];
        }

        internal static byte SourceNode(CGSLonPacket* p)
        {
            // Bit 7 of this byte is the flag Parse reads for the group form, so it is masked off.
            return TooShort(p) ? (byte)0 : (byte)(p->m_pData[3] & 0x7F);
        }

        /// <summary>The destination subnet; 0 for a group address.</summary>
        internal static byte DestinationSubnet(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            // Byte 4 follows the source subnet and node bytes; it is returned for every format
            // except GROUP.
            return layout.Pdu < 0 || layout.Format == NPDU_ADDR_FMT.GROUP ? (byte)0 : p->m_pData[4];
        }

        internal static byte DestinationNode(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            bool hasNode = layout.Format == NPDU_ADDR_FMT.SUBNET_NODE || layout.Format == NPDU_ADDR_FMT.GROUP_MEMBERS;
            // Only the formats with a destination node have it, at byte 5, with bit 7 masked.
            return layout.Pdu < 0 || !hasNode ? (byte)0 : (byte)(p->m_pData[5] & 0x7F);
        }

        internal static byte DestinationGroup(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            // A GROUP address holds the group at byte 4; GROUP_MEMBERS holds it at byte 6, after
            // the destination subnet and node.
            if (layout.Pdu >= 0 && layout.Format == NPDU_ADDR_FMT.GROUP)
                return p->m_pData[4];
            if (layout.Pdu >= 0 && layout.Format == NPDU_ADDR_FMT.GROUP_MEMBERS)
                return p->m_pData[6];
            return 0;
        }

        /// <summary>The destination Neuron ID as 12 hex digits; empty for other formats.</summary>
        internal static string DestinationNeuronID(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            if (layout.Pdu < 0 || layout.Format != NPDU_ADDR_FMT.NEURON_ID)
                return "";
            // The six bytes after the destination subnet, printed as hex.
            return ToHex(p->m_pData + 5, 6);
        }

        /// <summary>The APDU: what follows the TPDU, SPDU or AuthPDU header, or the whole APDU.</summary>
        internal static byte[] Data(CGSLonPacket* p)
        {
            Layout layout = Parse(p);
            if (layout.Pdu < 0)
                return new byte[0];
            // An APDU starts at the PDU itself; the other PDU formats skip their one header byte.
            // Since Pdu is inside the frame, the length is never negative and may be 0.
            int start = layout.Pdu + (PduFormat(p) == 3 ? 0 : 1);
            return ToByteArray(p->m_pData + start, p->m_nLength - start);
        }

        internal static string ToHex(byte* p, int length)
        {
            // BitConverter writes "0A-1B"; dropping the dashes leaves "0A1B".
            return BitConverter.ToString(ToByteArray(p, length)).Replace("-", "");
        }

        #endregion

        #region Node commands

        /// <summary>
        /// Hands a request to the open device; true when the answer is the success code for it
        /// (diagnostics: request - 0x20, management: request - 0x40).
        /// </summary>
        static bool Request(CGSLonInterfaceEx* ni, params byte[] request)
        {
            if (ni == null)
                return false;
            byte[] answer = Device(ni).Transact(request);
            // Codes below 0x60 subtract 0x20 and the rest 0x40; for example 0x53 expects 0x33 and
            // 0x6C expects 0x2C.
            int success = request[0] - (request[0] < 0x60 ? 0x20 : 0x40);
            // A null or empty answer counts as failure, as does any other first byte.
            return answer != null && answer.Length > 0 && answer[0] == success;
        }

        // The device answers for the node it is, so the request goes to that node whatever the neuron.
        internal static bool ClearStatus(CGSLonInterfaceEx* ni, CNeuronBase* neuron)
        {
            return Request(ni, ND_CLEAR_STATUS);
        }

        internal static bool Reset(CGSLonInterfaceEx* ni, CNeuronBase* neuron, nm_node_mode mode)
        {
            // Sends the mode as a single byte after the request code.
            return Request(ni, NM_SET_NODE_MODE, (byte)mode);
        }

        internal static bool SetNodeState(CGSLonInterfaceEx* ni, CNeuronBase* neuron, nm_node_state state)
        {
            // Changing state goes through the same request code, with mode 3 followed by the state
            // byte.
            return Request(ni, NM_SET_NODE_MODE, (byte)nm_node_mode.LD_NODE_MODE_CHANGE_STATE, (byte)state);
        }

        #endregion
    }
}
