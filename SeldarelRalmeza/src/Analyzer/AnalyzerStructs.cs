/*
 * Wraps native analyzer packet and status structures in disposable managed classes that expose
 * header bit fields, error flags and counters. CLnaPacket holds a native packet pointer plus one
 * CLPDUHeader and one CNPDUHeader. Its header properties forward to those two wrappers, which
 * decode the first byte of their own native header. Its other properties pass the packet pointer
 * to GSLonInterfaceExWrapper. None of the classes declares a finalizer, so native memory is
 * released only when Dispose() runs and reaches DisposeCPP.
 */
using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.Analyzer
{
    #region PDU

    /// <summary>
    /// Read-only view of the link-layer header first byte: bit 7 priority, bit 6 alternate path,
    /// bits 0-5 delta backlog (0 to 63).
    /// </summary>
    public class CLPDUHeader : IDisposable
    {
        /// <summary>
        /// Native header owned by this wrapper; null means no header is attached, and every getter
        /// then throws.
        /// </summary>
        unsafe internal LPDUHeader* m_pLPDUHeader;

        unsafe private void DisposeCPP()
        {
            if (m_pLPDUHeader != null)
            {
                GSLonInterfaceExWrapper.Delete(m_pLPDUHeader);
                // Clearing the pointer makes a second Dispose do nothing, and makes later getter
                // calls throw instead of reading freed memory.
                m_pLPDUHeader = null;
            }
        }

        /// <summary>
        /// Every getter throws InvalidOperationException when there is no native header.
        /// </summary>
        unsafe internal bool Priority
        {
            get 
            {
                // Only the first byte is read, through a byte cast, whatever the struct's size;
                // for 0xC5 (1100 0101), mask 128 tests bit 7, so Priority is true.
                if (m_pLPDUHeader != null)
                    return (*(Byte*)m_pLPDUHeader & 128) != 0;
                else
                    throw new InvalidOperationException();
            }
        }

        unsafe internal bool AlternatePath
        {
            get 
            {
                // Mask 64 tests bit 6; for the same 0xC5 byte, AlternatePath is true.
                if (m_pLPDUHeader != null)
                    return (*(Byte*)m_pLPDUHeader & 64) != 0;
                else
                    throw new InvalidOperationException();
            }
        }

        unsafe internal Int16 DeltaBacklog
        {
            get
            {
                // Mask 0x3F keeps bits 0 to 5, so 0xC5 gives a delta backlog of 5.
                if(m_pLPDUHeader != null)
                    return (Int16)(*(Byte*)m_pLPDUHeader & 0x3F);
                else
                    throw new InvalidOperationException();
            }
        }
        #region IDisposable Members

        /// <summary>
        /// Native memory is freed only when disposing is true; a call with false releases nothing.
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

    /// <summary>
    /// Network-layer header first byte: bits 6-7 protocol version (0 to 3), bits 4-5 PDU format
    /// matching PDUFormatEnum.
    /// </summary>
    public class CNPDUHeader : IDisposable
    {
        /// <summary>
        /// Native NPDU owned by this wrapper; while it is null, both getters throw
        /// InvalidOperationException.
        /// </summary>
        unsafe internal NPDU1* m_pNPDU;

        unsafe private void DisposeCPP()
        {
            if (m_pNPDU != null)
            {
                GSLonInterfaceExWrapper.Delete(m_pNPDU);
                m_pNPDU = null;
            }
        }

        unsafe internal Int16 ProtocolVersion
        {
            get
            {
                // For a first byte of 0x90 (1001 0000), (0x90 & 0xC0) >> 6 gives protocol version
                // 2.
                if (m_pNPDU != null)
                    return (Int16)((*(Byte*)m_pNPDU & 0xc0) >> 6);
                else 
                    throw new InvalidOperationException();
            }
        }
        unsafe internal PDUFormatEnum PDUFormat
        {
            get
            {
                // For 0x90, shifting right by 4 gives 9, and & 3 gives 1, which is ACKD_FORMAT;
                // two bits can only yield 0 to 3, and each of those values has an enum member.
                if (m_pNPDU != null)
                    return (PDUFormatEnum)((*(Byte*)m_pNPDU >> 4) & 3);
                else
                    throw new InvalidOperationException();
            }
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

    [Serializable()]
    public partial class CLnaPacket : System.Runtime.Serialization.ISerializable, IDisposable
    {
        /// <summary>
        /// Owns the native packet; DisposeCPP detaches it before deleting, and that order must
        /// stay.
        /// </summary>
        unsafe internal CGSLonPacket* m_pPacket;
        /// <summary>
        /// Header properties below forward to these wrappers, so they throw
        /// InvalidOperationException while the wrappers' native pointers are null.
        /// </summary>
        CLPDUHeader m_LPDU;
        CNPDUHeader m_NPDU;

        /// <summary>
        /// Starts with no native packet and empty header wrappers, so the header getters throw
        /// until they are filled.
        /// </summary>
        unsafe public CLnaPacket()
        {
            m_pPacket = null;
            m_LPDU = new CLPDUHeader();
            m_NPDU = new CNPDUHeader();
        }

        unsafe private void DisposeCPP()
        {
            if (m_pPacket != null)
            {
                GSLonInterfaceExWrapper.Detach(m_pPacket);
                GSLonInterfaceExWrapper.Delete(m_pPacket);
                m_pPacket = null;
            }
        }

        unsafe public Int32 TransactionID
        {
            get
            {
                // m_pPacket is passed as is, with no null check here, so a packet with no native
                // data leaves the result to the native call.
                return GSLonInterfaceExWrapper.TransactionID(m_pPacket);
            }
        }


        [System.ComponentModel.Category("NPDU header")]
        unsafe public PDUMsgTypeEnum PDUMsgType
        {
            get
            {
                return GSLonInterfaceExWrapper.PDUMsgType(m_pPacket);
            }
        }

        [System.ComponentModel.Category("LPDU header")]
        public bool Priority
        {
            get
            {
                // The exception from the LPDU wrapper is not caught, so callers see
                // InvalidOperationException when no link header is attached.
                return m_LPDU.Priority;
            }
        }

        [System.ComponentModel.Category("LPDU header")]
        public bool AlternatePath
        {
            get
            {
                return m_LPDU.AlternatePath;
            }
        }
        [System.ComponentModel.Category("LPDU header")]
        public short DeltaBacklog
        {
            get
            {
                return m_LPDU.DeltaBacklog;
            }
        }

        [System.ComponentModel.Category("NPDU header")]
        public short ProtocolVersion
        {
            get
            {
                // NPDU getters behave the same way: the wrapper's exception reaches the caller
                // unchanged.
                return m_NPDU.ProtocolVersion;
            }
        }

        [System.ComponentModel.Category("NPDU header")]
        public PDUFormatEnum PDUFormat
        {
            get
            {
                return m_NPDU.PDUFormat;
            }
        }

        [System.ComponentModel.Category("NPDU header")]
        unsafe public AddressFormatEnum AddressFormat
        {
            get
            {
                // Native address formats map one to one; anything else becomes UNKNOWN instead of
                // throwing.
                switch (GSLonInterfaceExWrapper.AddrFormat(m_pPacket))
                {
                    case NPDU_ADDR_FMT.BROADCAST: return AddressFormatEnum.BROADCAST;
                    case NPDU_ADDR_FMT.GROUP: return AddressFormatEnum.GROUP;
                    case NPDU_ADDR_FMT.SUBNET_NODE: return AddressFormatEnum.SUBNET_NODE;
                    case NPDU_ADDR_FMT.GROUP_MEMBERS: return AddressFormatEnum.GROUP_MEMBERS;
                    case NPDU_ADDR_FMT.NEURON_ID: return AddressFormatEnum.NEURON_ID;
                    default: return AddressFormatEnum.UNKNOWN;
                }
            }
        }

        [System.ComponentModel.Category("Error flags")]
        unsafe public bool CRC_Error
        {
            get
            {
                // The error flags come from the native packet through the wrapper, not from the
                // decoded header bytes.
                return GSLonInterfaceExWrapper.CRC_Error(m_pPacket);
            }
        }

        [System.ComponentModel.Category("Error flags")]
        unsafe public bool TooShort
        {
            get
            {
                return GSLonInterfaceExWrapper.TooShort(m_pPacket);
            }
        }

        unsafe public int DataLength
        {
            get
            {
                // DataLength is whatever the native wrapper reports for this packet; no length is
                // computed in managed code.
                return GSLonInterfaceExWrapper.PacketLength(m_pPacket);
            }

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
    };

    #endregion


    #region Status

    /// <summary>
    /// Analyzer status counters read straight from the native structure, with no null check, unlike
    /// the header wrappers.
    /// </summary>
    public class CLnaStatus : IDisposable
    {
        /// <summary>
        /// Read by the counter properties with no null check, and freed and cleared by DisposeCPP.
        /// </summary>
        unsafe private TSTATUS2* m_pStatus;

        unsafe private void DisposeCPP()
        {
            if (m_pStatus != null)
            {
                GSLonInterfaceExWrapper.Delete(m_pStatus);
                m_pStatus = null;
            }
        }

        unsafe public int PacketsCount
        {
            get
            {
                // The native receive counter is widened to int, so PacketsCount is the wRxCount
                // field.
                return m_pStatus->wRxCount;
            }
        }
        unsafe public int TriggeredPacketsCount
        {
            get
            {
                // TriggeredPacketsCount reads the transmit counter field wTxCount.
                return m_pStatus->wTxCount;
            }
        }
        unsafe public int FiltersCount
        {
            get
            {
                // FiltersCount reports byMaxFilters, the maximum number of filters, not a count of
                // filters in use.
                return m_pStatus->byMaxFilters;
            }
        }

        #region IDisposable Members

        protected virtual void Dispose(bool disposing)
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

    #endregion
}
