/*
 * Holds network-management requests and a response taken from a CValueBin buffer. Most classes
 * allocate an unmanaged block the size of their native struct with AllocHGlobal, copy the buffer
 * into it, and expose fields by masking bits of fixed bytes in that block; Dispose frees the block
 * with FreeHGlobal and nulls the pointer. The request classes copy to byte 1 onward, while
 * CWinkResponse copies from byte 0. CWinkRequest keeps no unmanaged block and instead reads a
 * count and up to two data bytes into fields.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.NeuronStructs
{
    public class CRtrTableClearRequest : IDisposable
    {
        /// <summary>
        /// The copy starts at byte 1 and is one byte shorter than the struct, so it ends exactly at
        /// the block's last byte and byte 0 keeps whatever AllocHGlobal returned.
        /// </summary>
        unsafe internal CRtrTableClearRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_rtr_table_clear_request*)Marshal.AllocHGlobal(sizeof(NM_rtr_table_clear_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1 ,
                sizeof(NM_rtr_table_clear_request) - 1);
        }

        /// <summary>
        /// Frees the block from AllocHGlobal and clears the pointer, so a second Dispose frees
        /// nothing.
        /// </summary>
        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CRtrTableClearRequest.
        /// </summary>
        /// <returns>String that represents the current CRtrTableClearRequest.</returns>
        public override unsafe String ToString()
        {
            // All three fields come from byte 1; for example, flags 0xC2 gives IndexTimes_8 2,
            // DomainIndex 1 and "Group".
            byte flags = *((byte*)m_request + 1);

            String strWhich;
            // Bit 0x80 chooses the text: clear means Subnet, set means Group, matching
            // GroupOrSubnet.
            if ((flags & 0x80) == 0)
                strWhich = "Subnet";
            else
                strWhich = "Group";

            // Bit 0x40 maps to domain index 0 or 1.
            byte myIndex = (byte)((flags & 0x40) == 0x40 ? 1 : 0);

            // Only the low two bits are kept, so IndexTimes_8 is 0 to 3.
            byte myTimes = (byte)(flags & 0x3);

            return String.Format("IndexTimes_8: {0}, DomainIndex: {1}, GroupOrSubnet: {2}",
                myTimes, myIndex, strWhich);
        }

        public unsafe byte IndexTimes_8
        {
            // Reads the block on each call, so this and the other properties must not be used
            // after Dispose has nulled m_request.
            get { return (byte)(*((byte*)m_request + 1) & 0x3); }
        }

        public unsafe byte DomainIndex
        {
            get { return (byte)((*((byte*)m_request + 1) & 0x40) == 0 ? 0 : 1); }
        }

        public unsafe bool GroupOrSubnet
        {
            // True means the 0x80 bit is set, which ToString shows as Group.
            get { return (*((byte*)m_request + 1) & 0x80) != 0; }
        }

        #region Private members

        /// <summary>
        /// Null until the constructor allocates, and null again after DisposeCPP.
        /// </summary>
        private unsafe NM_rtr_table_clear_request* m_request = null;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only a true argument frees the unmanaged block; with false it stays allocated.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    };

    public class CRtrTableDownloadRequest : IDisposable
    {
        /// <summary>
        /// Same layout and copy as CRtrTableClearRequest: data goes to byte 1 onward, with length
        /// one less than the struct size.
        /// </summary>
        unsafe internal CRtrTableDownloadRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_rtr_table_downld_request*)Marshal.AllocHGlobal(sizeof(NM_rtr_table_downld_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1,
                sizeof(NM_rtr_table_downld_request) - 1);
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CRtrTableDownloadRequest.
        /// </summary>
        /// <returns>String that represents the current CRtrTableDownloadRequest.</returns>
        public override unsafe String ToString()
        {
            // Decodes byte 1 exactly as CRtrTableClearRequest does.
            byte flags = *((byte*)m_request + 1);

            String strWhich;
            if ((flags & 0x80) == 0)
                strWhich = "Subnet";
            else
                strWhich = "Group";

            byte myIndex = (byte)((flags & 0x40) == 0x40 ? 1 : 0);

            byte myTimes = (byte)(flags & 0x3);

            return String.Format("IndexTimes_8: {0}, DomainIndex: {1}, GroupOrSubnet: {2}",
                myTimes, myIndex, strWhich);
       }

        public unsafe byte IndexTimes_8
        {
            get { return (byte)(*((byte*)m_request + 1) & 0x3); }
        }

        public unsafe byte DomainIndex
        {
            get { return (byte)((*((byte*)m_request + 1) & 0x40) == 0 ? 0 : 1); }
        }

        public unsafe bool GroupOrSubnet
        {
            get { return (*((byte*)m_request + 1) & 0x80) != 0; }
        }

        public unsafe byte[] Table
        {
            get
            {
                // The table is the eight bytes at offsets 2 through 9 of the block.
                const int lenRoutingTables = 8;
                byte[] routingTable = new byte[lenRoutingTables];
                for (int i = 0; i != lenRoutingTables; ++i)
                {
                    // Each get builds a fresh array, so changing the returned bytes leaves the
                    // request block unchanged.
                    routingTable[i] = *((byte*)m_request + 2 + i);
                }
                return routingTable;
            }
        }

        #region Private members

        private unsafe NM_rtr_table_downld_request* m_request = null;

        #endregion

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }


    public class CRtrTableReportRequest : IDisposable
    {
        /// <summary>
        /// Same allocation and byte-1 copy as the other table requests.
        /// </summary>
        unsafe internal CRtrTableReportRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_rtr_table_report_request*)Marshal.AllocHGlobal(sizeof(NM_rtr_table_report_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1,
                sizeof(NM_rtr_table_report_request) - 1);
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CRtrTableReportRequest.
        /// </summary>
        /// <returns>String that represents the current CRtrTableReportRequest.</returns>
        public override unsafe String ToString()
        {
            byte flags = *((byte*)m_request + 1);

            String strWhich;
            if ((flags & 0x80) == 0)
                strWhich = "Subnet";
            else
                strWhich = "Group";

            String strRamOrEeprom;
            // Bit 0x20 of byte 1 picks the memory text: clear gives EEPROM, set gives RAM; for
            // example, flags 0x20 gives RAM with Subnet, index 0 and times 0.
            if ((flags & 0x20) == 0)
                strRamOrEeprom = "EEPROM";
            else
                strRamOrEeprom = "RAM";

            byte myIndex = (byte)((flags & 0x40) == 0x40 ? 1 : 0);

            byte myTimes = (byte)(flags & 0x3);

            return String.Format("IndexTimes_8: {0}, DomainIndex: {1}, GroupOrSubnet: {2}, RamOrEeprom: {3}",
                myTimes, myIndex, strWhich, strRamOrEeprom);
        }

        public unsafe byte IndexTimes_8
        {
            get { return (byte)(*((byte*)m_request + 1) & 0x3); }
        }

        public unsafe byte DomainIndex
        {
            get { return (byte)((*((byte*)m_request + 1) & 0x40) == 0 ? 0 : 1); }
        }

        public unsafe bool GroupOrSubnet
        {
            get { return (*((byte*)m_request + 1) & 0x80) != 0; }
        }

        public unsafe bool RamOrEeprom
        {
            // Same 0x20 bit that ToString uses, so true corresponds to "RAM".
            get { return (*((byte*)m_request + 1) & 0x20) != 0; }
        }


        #region Private members

        private unsafe NM_rtr_table_report_request* m_request = null;

        #endregion

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }


    public class CRtrGroupFwdRequest : IDisposable
    {
        /// <summary>
        /// Allocates and copies like the table requests, data starting at byte 1.
        /// </summary>
        unsafe internal CRtrGroupFwdRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_rtr_group_fwd_request*)Marshal.AllocHGlobal(sizeof(NM_rtr_group_fwd_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1,
                sizeof(NM_rtr_group_fwd_request) - 1);
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CRtrGroupFwdRequest.
        /// </summary>
        /// <returns>String that represents the current CRtrGroupFwdRequest.</returns>
        public override unsafe String ToString()
        {
            String strRamOrEeprom;
            byte flags = *((byte*)m_request + 1);
            // Here the RAM/EEPROM choice uses bit 0x01 of byte 1, not 0x20 as in
            // CRtrTableReportRequest.
            if ((flags & 0x01) == 0)
                strRamOrEeprom = "EEPROM";
            else
                strRamOrEeprom = "RAM";

            // Bit 0x40 still gives the domain index, as in the table requests.
            byte index = (byte)((flags & 0x40) == 0x40 ? 1 : 0);

            return String.Format("Group: {0}, DomainIndex: {1}, RamOrEeprom: {2}",
                *((byte*)m_request + 2), index, strRamOrEeprom);
        }

        public unsafe byte Group
        {
            // The group number is the whole of byte 2, with no masking.
            get { return *((byte*)m_request + 2); }
        }

        public unsafe byte DomainIndex
        {
            get { return (byte)((*((byte*)m_request + 1) & 0x40) == 0 ? 0 : 1); }
        }

        public unsafe bool RamOrEeprom
        {
            // True when bit 0x01 of byte 1 is set, matching "RAM" in ToString.
            get { return (*((byte*)m_request + 1) & 0x01) != 0; }
        }

        #region Private members

        private unsafe NM_rtr_group_fwd_request* m_request = null;

        #endregion

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    };

    public class CRtrSubnetFwdRequest : IDisposable
    {
        /// <summary>
        /// Same byte-1 copy pattern as CRtrGroupFwdRequest.
        /// </summary>
        unsafe internal CRtrSubnetFwdRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_rtr_subnet_fwd_request*)Marshal.AllocHGlobal(sizeof(NM_rtr_subnet_fwd_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1,
                sizeof(NM_rtr_subnet_fwd_request) - 1);
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CRtrSubnetFwdRequest.
        /// </summary>
        /// <returns>String that represents the current CRtrSubnetFwdRequest.</returns>
        public override unsafe String ToString()
        {
            String strRamOrEeprom;
            byte flags = *((byte*)m_request + 1);
            // Bit 0x01 picks RAM or EEPROM, as in the group forward request.
            if ((flags & 0x01) == 0)
                strRamOrEeprom = "EEPROM";
            else
                strRamOrEeprom = "RAM";

            byte index = (byte)((flags & 0x40) == 0x40 ? 1 : 0);

            return String.Format("Subnet: {0}, DomainIndex: {1}, RamOrEeprom: {2}",
                *((byte*)m_request + 2), index, strRamOrEeprom);
        }

        public unsafe byte Subnet
        {
            // The subnet is the full byte 2.
            get { return *((byte*)m_request + 2); }
        }

        public unsafe byte DomainIndex
        {
            get { return (byte)((*((byte*)m_request + 1) & 0x40) == 0 ? 0 : 1); }
        }

        public unsafe bool RamOrEeprom
        {
            get { return (*((byte*)m_request + 1) & 0x01) != 0; }
        }

        #region Private members

        private unsafe NM_rtr_subnet_fwd_request* m_request = null;

        #endregion

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    /// <summary>
    /// Unlike the other requests, keeps only two managed byte fields and no unmanaged block, so its
    /// DisposeCPP has nothing to free.
    /// </summary>
    public class CWinkRequest : IDisposable
    {
        /// <summary>
        /// Stays 0x00 when the buffer holds no bytes.
        /// </summary>
        byte m_subcommand = 0x00;
        /// <summary>
        /// Stays 0xFF unless the buffer holds at least two bytes.
        /// </summary>
        byte m_networkInterface = 0xFF;

        unsafe internal CWinkRequest(CValueBin* buf)
        {
            // The first four bytes of the buffer are read as an int count of the data bytes that
            // follow.
            int count = *(int*)buf;
            switch (count)
            {
                case 0:
                    break;

                case 1:
                    // With a count of one only the subcommand is taken; NetworkInterface keeps
                    // 0xFF.
                    m_subcommand = GSLonInterfaceExWrapper.getData(buf, 0);
                    break;

                default:
                    // A negative count also reaches this branch, fails the test, and leaves both
                    // defaults in place.
                    if (count > 1)
                    {
                        m_subcommand = GSLonInterfaceExWrapper.getData(buf, 0);
                        m_networkInterface = GSLonInterfaceExWrapper.getData(buf, 1);
                    }
                    break;
            }
        }

        /// <summary>
        /// Gives subcommand 0x00 and interface 0xFF, so ToString returns an empty string.
        /// </summary>
        public CWinkRequest() { }

        unsafe private void DisposeCPP()
        {
        }

        /// <summary>
        /// Returns a string that represents the current CWinkRequest.
        /// </summary>
        /// <returns>String that represents the current CWinkRequest.</returns>
        public override String ToString()
        {
            String subc = String.Empty;
            // Only subcommand 0x01 has a name.
            switch (m_subcommand)
            {
                case 0x01: subc = "SEND_ID_INFO"; break;
            }

            // Any other subcommand yields an empty string; for example, subcommand 1 with
            // interface 0xFF gives "Subcommand: SEND_ID_INFO, NetworkInterface 255".
            if (m_subcommand == 0x01)
                return String.Format("Subcommand: {0}, NetworkInterface {1}", subc, m_networkInterface);
            else
                return String.Empty;
        }

        /// <summary>
        /// The subcommand of a CWinkRequest object.
        /// </summary>
        public byte Subcommand
        {
            get { return m_subcommand; }
        }


        /// <summary>
        /// The network interface of a CWinkRequest object.
        /// </summary>
        public byte NetworkInterface
        {
            get { return m_networkInterface; }
        }

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }

    public partial class CWinkResponse : IDisposable
    {
        /// <summary>
        /// Unmanaged copy of the native response, set by the constructor and nulled by DisposeCPP.
        /// </summary>
        private unsafe NM_install_response* m_response;

        /// <summary>
        /// Unlike the requests, the copy starts at byte 0 and covers the whole struct size.
        /// </summary>
        unsafe internal CWinkResponse(CValueBin* buf)
        {
            // new memory for request
            m_response = (NM_install_response*)Marshal.AllocHGlobal(sizeof(NM_install_response)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_response, sizeof(NM_install_response));
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_response);
            m_response = null;
        }

        /// <summary>
        /// Returns a string that represents the current CWinkResponse.
        /// </summary>
        /// <returns>String that represents the current CWinkResponse.</returns>
        public override unsafe String ToString()
        {
            // Byte 0 of the block is the same value InterfaceDown returns.
            byte down = *((byte*)m_response);

            return String.Format("InterfaceDown: {0}, NeuronID: {1}, ProgramID: {2}",
                down, NeuronID, ProgramID);
        }

        /// <summary>
        /// Is 0 if the network interface is up anf non-zero if it is down
        /// </summary>
        public unsafe byte InterfaceDown
        {
            get { return *((byte*)m_response); }
        }

        #region IDisposable Members

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                // Frees the response block; with false it stays allocated.
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    };

    public class CMemoryRefreshRequest : IDisposable
    {
        /// <summary>
        /// Uses the byte-1 copy pattern; the properties then read the struct's own fields rather
        /// than raw offsets.
        /// </summary>
        unsafe internal CMemoryRefreshRequest(CValueBin* buf)
        {
            // new memory for request
            m_request = (NM_memory_refresh_request*)Marshal.AllocHGlobal(sizeof(NM_memory_refresh_request)).ToPointer();

            // copy network management request to new memory
            GSLonInterfaceExWrapper.memcpy(buf, (byte*)m_request + 1,
                sizeof(NM_memory_refresh_request) - 1);
        }

        unsafe private void DisposeCPP()
        {
            Marshal.FreeHGlobal((IntPtr)m_request);
            m_request = null;
        }

        /// <summary>
        /// Returns a string that represents the current CMemoryRefreshRequest.
        /// </summary>
        /// <returns>String that represents the current CMemoryRefreshRequest.</returns>
        public override unsafe String ToString()
        {
            ushort ushOffset = m_request->Offset;
            // Swaps the two bytes; for example, 0x3412 gives 0x34 | 0x341200, which the cast cuts
            // to 0x1234 and the format prints as 0x1234.
            ushort ushOffsetNet = (ushort)((ushOffset >> 8) | (ushOffset << 8));

            byte count = m_request->Count;
            // The raw byte is cast to the enum, so a value outside 0 to 5 prints as a number.
            MemoryRefreshWhichEnum which = (MemoryRefreshWhichEnum)m_request->Which;

            return String.Format("Offset: 0x{0:x4}, Count: {1}, Which: {2}",
                ushOffsetNet, count, which);
        }

        public unsafe MemoryRefreshWhichEnum Which
        {
            get { return (MemoryRefreshWhichEnum)m_request->Which; }
        }

        public unsafe int Offset
        {
            get
            {
                ushort ushOffset = m_request->Offset;
                // Same swap as ToString; the result is widened to int but stays within 0 to 65535.
                ushort ushOffsetNet = (ushort)((ushOffset >> 8) | (ushOffset << 8));
                return ushOffsetNet;
            }
        }

        public unsafe byte Count
        {
            get { return m_request->Count; }
        }

        #region Private members
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the block; it is
        /// null after Dispose.
        /// </summary>
        internal unsafe NM_memory_refresh_request* m_request = null;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// With true, the block from the constructor is freed and the pointer cleared.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCPP();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
