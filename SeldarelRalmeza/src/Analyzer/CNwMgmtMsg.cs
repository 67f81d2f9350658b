/*
 * Decodes one captured packet's data buffer as a network management message, all in the
 * constructor. It drops an optional router far side escape byte, takes the next byte as the
 * command code and copies the rest as payload. For a response, the code goes through the
 * NativeModule helpers on a stack struct, which give back a replacement code (or 0) and the
 * success flag. NewDetails then picks a NeuronStructs type from the code and the direction and
 * builds it over a temporary native buffer. After that the object does not change, and the
 * properties only return what the constructor stored.
 */
using System;
using Seldarel.Ralmeza.NeuronStructs;

namespace Seldarel.Ralmeza.Analyzer
{
    /// <summary>
    /// The network management or diagnostic message a packet carries: its command, whether it is a
    /// response and a successful one, and its payload decoded as a NeuronStructs object.
    /// </summary>
    public class CNwMgmtMsg
    {
        /// <summary>
        /// This byte is only treated as an escape when another byte follows it; see the
        /// constructor.
        /// </summary>
        const byte ROUTER_FAR_SIDE_ESCAPE = 0x7E;

        bool m_bFarSide;
        bool m_bResponse;
        bool m_bSuccess;
        /// <summary>
        /// After construction this holds the code as replaced for a response, and 0 when the native
        /// check rejects a response code or the buffer is empty.
        /// </summary>
        byte m_code;
        /// <summary>
        /// This is null for an empty buffer, a failed response, or a code that has no struct in
        /// NewDetails.
        /// </summary>
        object m_details;

        public unsafe CNwMgmtMsg(CLnaPacket packet)
        {
            byte[] apdu = packet.DataBuffer;
            int start = 0;
            // Behind the far side escape comes the message for the far side of a router.
            m_bFarSide = apdu.Length > 1 && apdu[0] == ROUTER_FAR_SIDE_ESCAPE;
            if (m_bFarSide)
                start = 1;
            m_bResponse = packet.PDUMsgType == PDUMsgTypeEnum.Response;
            // Only an empty buffer returns here, because a far side buffer always has at least two
            // bytes. It leaves code 0, no details and no success flag.
            if (apdu.Length <= start)
                return;
            // The code, then the payload.
            m_code = apdu[start];
            // This is never negative, since Length > start here; a buffer holding just the code
            // gives an empty payload.
            byte[] payload = new byte[apdu.Length - start - 1];
            Array.Copy(apdu, start + 1, payload, 0, payload.Length);
            if (m_bResponse)
            {
                // A response code is mapped back to the request it answers.
                CDecodeNwMgmtMsg decode = new CDecodeNwMgmtMsg { m_nCode = m_code };
                // The length given to the native helpers counts the code byte but not the escape.
                decode.m_Msg.m_nLength = apdu.Length - start;
                NativeModule.MapMgmtMsgCode(&decode);
                // The raw response byte is overwritten and not kept. A code of 0 makes MsgCodeName
                // empty and makes NewDetails return null.
                m_code = NativeModule.IsMgmtMsgValid(&decode) ? NativeModule.GetMgmtMsgCode(&decode) : (byte)0;
                m_bSuccess = NativeModule.IsMgmtMsgExtended(&decode);
            }
            // This runs last because NewDetails reads m_code, m_bResponse and m_bSuccess as set
            // above.
            m_details = NewDetails(payload);
        }

        /// <summary>
        /// True when the message went through the router far side escape.
        /// </summary>
        public bool IsOnFarSide
        {
            get { return m_bFarSide; }
        }

        public bool IsResponse
        {
            get { return m_bResponse; }
        }

        public bool IsSuccessResponse
        {
            // m_bSuccess is only ever set in the response branch, so this is false for every
            // request.
            get { return m_bResponse && m_bSuccess; }
        }

        /// <summary>
        /// Name of the command, of the request a response answers; empty for an unknown code.
        /// </summary>
        public string MsgCodeName
        {
            get
            {
                // Code 0, codes below 0x51, the gap 0x55–0x60 and codes above 0x7F all give the
                // empty string, which callers test with Length > 0.
                switch (m_code)
                {
                    case 0x51: return "Query status";
                    case 0x52: return "Proxy";
                    case 0x53: return "Clear status";
                    case 0x54: return "Query transceiver status";
                    case 0x61: return "Query ID";
                    case 0x62: return "Respond to query";
                    case 0x63: return "Update domain";
                    case 0x64: return "Leave domain";
                    case 0x65: return "Update key";
                    case 0x66: return "Update address";
                    case 0x67: return "Query address";
                    case 0x68: return "Query NV config";
                    case 0x69: return "Update group address";
                    case 0x6A: return "Query domain";
                    case 0x6B: return "Update NV config";
                    case 0x6C: return "Set node mode";
                    case 0x6D: return "Read memory";
                    case 0x6E: return "Write memory";
                    case 0x6F: return "Checksum recalculate";
                    case 0x70: return "Wink";
                    case 0x71: return "Memory refresh";
                    case 0x72: return "Query SNVT";
                    case 0x73: return "NV fetch";
                    case 0x74: return "Set router mode";
                    case 0x75: return "Group or subnet table clear";
                    case 0x76: return "Group or subnet table download";
                    case 0x77: return "Group forward";
                    case 0x78: return "Subnet forward";
                    case 0x79: return "Group no forward";
                    case 0x7A: return "Subnet no forward";
                    case 0x7B: return "Group or subnet table report";
                    case 0x7C: return "Router status";
                    case 0x7D: return "Device escape";
                    case 0x7E: return "Router escape";
                    case 0x7F: return "Service pin";
                    default: return "";
                }
            }
        }

        /// <summary>
        /// The payload as a NeuronStructs object, or null when the message has none to show.
        /// </summary>
        public object Details
        {
            get { return m_details; }
        }

        unsafe object NewDetails(byte[] payload)
        {
            // A failed response gets no details, even when it carries payload bytes.
            if (m_bResponse && !m_bSuccess)
                return null;
            // A Query ID request is built from its first payload byte alone (0 for an empty
            // payload) and needs no value buffer.
            if (m_code == 0x61 && !m_bResponse)
            {
                CQueryIDRequest queryId = new CQueryIDRequest();
                queryId.m_query_id_request = GSLonInterfaceExWrapper.New(new NM_query_id_request { m_code = m_code, m_selector = payload.Length > 0 ? payload[0] : (byte)0 });
                return queryId;
            }
            // Each struct reads a fixed number of payload bytes; missing ones read as zero.
            CValueBin* buf = GSLonInterfaceExWrapper.NewValueBin(payload, 15);
            buf->m_nLength = payload.Length;
            try
            {
                // 0x70 appears in both switches and gives a different type for a request and for a
                // response.
                if (m_bResponse)
                {
                    switch (m_code)
                    {
                        case 0x51: return new CNodeStatus(buf);
                        case 0x67: return new CAddressTableEntry(buf);
                        case 0x70: return new CWinkResponse(buf);
                        case 0x7C: return new CRouterStatusResponse(buf);
                        default: return null;
                    }
                }
                switch (m_code)
                {
                    case 0x65: return new CUpdateKeyRequest(buf);
                    case 0x6C: return new CSetNodeModeRequest(buf);
                    case 0x6D: return new CReadMemoryRequest(buf);
                    case 0x70: return new CWinkRequest(buf);
                    case 0x71: return new CMemoryRefreshRequest(buf);
                    case 0x72: return new CQuerySNVTRequest(buf);
                    case 0x75: return new CRtrTableClearRequest(buf);
                    case 0x76: return new CRtrTableDownloadRequest(buf);
                    case 0x77:
                    // Forward and no-forward requests share one struct per table kind, so 0x77 and
                    // 0x79 decode the same way, as do 0x78 and 0x7A.
                    case 0x79: return new CRtrGroupFwdRequest(buf);
                    case 0x78:
                    case 0x7A: return new CRtrSubnetFwdRequest(buf);
                    case 0x7B: return new CRtrTableReportRequest(buf);
                    case 0x7F: return new CServicePinMsg(buf);
                    default: return null;
                }
            }
            finally
            {
                // This runs on every exit, including the default nulls and a constructor that
                // throws, so buf is freed exactly once and the returned objects must not keep it.
                GSLonInterfaceExWrapper.Delete(buf);
            }
        }
    }
}
