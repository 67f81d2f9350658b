/*
 * Tests the device library end to end through Channel: device discovery and opening, node commands
 * answered in the device file, and capture that picks up lines appended later. The decode tests
 * feed hand-written hex frames and check each CLnaPacket field, the short-frame and CRC flags, and
 * a SOAP round trip. The management tests wrap captured packets in CNwMgmtMsg and check names,
 * response status and details text. Every test rewrites LON_DEVICES, so they rely on the serial
 * execution set in Channel.cs.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Soap;
using Seldarel.Ralmeza;
using Seldarel.Ralmeza.Analyzer;
using Seldarel.Ralmeza.NeuronStructs;
using Xunit;

namespace SeldarelRalmeza.Tests
{
    public class DeviceTests
    {
        [Fact]
        public void FindListsEachDeviceFile()
        {
            using (Channel channel = new Channel("north"))
            using (CFindLonDevice devices = new CFindLonDevice())
            {
                // One .txt file gives one device, whose Name and Channel are the file name without
                // extension and whose Port is the full file path.
                CLonDevice device = Assert.Single(devices);
                Assert.Equal("north", device.Name);
                Assert.Equal("north", device.Channel);
                Assert.Equal(channel.PathOf("north"), device.Port);
            }
        }

        [Fact]
        public void OpenAndClose()
        {
            using (new Channel("north"))
            using (CFindLonDevice devices = new CFindLonDevice())
            using (CLonAnalyzer analyzer = new CLonAnalyzer())
            {
                Assert.Equal(GSLDVCODE.GSLDV_OK, analyzer.Open(devices[0]));
                Assert.True(analyzer.IsOpened);
                analyzer.Close();
                Assert.False(analyzer.IsOpened);
                // A name with no matching file is refused with GSLDV_INVALID and leaves the
                // analyzer closed.
                Assert.Equal(GSLDVCODE.GSLDV_INVALID, analyzer.Open("south", ""));
                Assert.False(analyzer.IsOpened);
            }
        }

        [Fact]
        public void NodeCommandsAreAnsweredThroughTheDevice()
        {
            using (Channel channel = new Channel("north"))
            using (CLonAnalyzer analyzer = new CLonAnalyzer())
            {
                // Commands return false while no device is open; after Open they succeed, even
                // with a null or fresh CNeuron as target.
                Assert.False(analyzer.ClearStatus(null));
                analyzer.Open("north", "");
                Assert.True(analyzer.ClearStatus(null));
                Assert.True(analyzer.Reset(new CNeuron()));
                Assert.True(analyzer.SetNodeState(null, NodeStateEnum.DISABLED));
                // The device file started empty, so it holds exactly the six comment lines the
                // three commands appended, each request followed by its answer; Reset sends 6C 02
                // and SetNodeState DISABLED sends 6C 03 02.
                Assert.Equal(new[] { "# sent 53", "# answered 33", "# sent 6C 02", "# answered 2C", "# sent 6C 03 02", "# answered 2C" },
                    File.ReadAllLines(channel.PathOf("north")));
            }
        }

        [Fact]
        public void CaptureDeliversEachFrameOnceIncludingLinesAppendedLater()
        {
            // Only the two hex lines are frames; the # comment and the blank line are skipped and
            // take no Index, so the frames get 1 and 2.
            using (Channel channel = new Channel("north", "01 39 01 85 01 82 2A 81 23 05", "# note", "", "00 35 01 85 07 2A 81 23 07"))
            using (CLonAnalyzer analyzer = new CLonAnalyzer())
            {
                analyzer.Open("north", "");
                Assert.Equal(1, analyzer.ReadPacket().Index);
                Assert.Equal(2, analyzer.ReadPacket().Index);
                // Null here only means the file is used up for now: the analyzer stays open, and
                // the line appended next is read as Index 3 without the first two frames coming
                // back.
                Assert.Null(analyzer.ReadPacket());
                File.AppendAllText(channel.PathOf("north"), "00 31 01 85 00 2A 81 23 08\n");
                CLnaPacket appended = analyzer.ReadPacket();
                Assert.Equal(3, appended.Index);
                Assert.Equal(new byte[] { 0x81, 0x23, 0x08 }, appended.DataBuffer);
                Assert.Null(analyzer.ReadPacket());
            }
        }
    }

    public class DomainTests
    {
        [Fact]
        public void DomainTextAndConverter()
        {
            // A domain with no ID bytes has Length 0 and an empty DomainID, and ToString still
            // prints the subnet and node.
            using (CDomain domain = new CDomain { Subnet = 1, NodeNr = 5 })
            {
                Assert.Equal(0, domain.Length);
                Assert.Equal("", domain.DomainID);
                Assert.Equal("Domain:, Subnet:1, Node:5", domain.ToString());
                var converter = System.ComponentModel.TypeDescriptor.GetConverter(domain);
                // The type converter shows Unused until IsUsed is set, then the same text as
                // ToString.
                Assert.Equal("Unused", converter.ConvertToString(domain));
                domain.IsUsed = true;
                Assert.Equal("Domain:, Subnet:1, Node:5", converter.ConvertToString(domain));
                // Disposing twice must not throw.
                domain.Dispose(); // and again at the end of the using block
            }
        }
    }

    public class DecodeTests
    {
        [Fact]
        public void SampleFrameDecodes()
        {
            CLnaPacket p = Channel.Single("01 39 01 85 01 82 2A 81 23 05");
            Assert.False(p.Priority);
            Assert.False(p.AlternatePath);
            Assert.Equal(1, p.DeltaBacklog);
            Assert.Equal(0, p.ProtocolVersion);
            Assert.Equal(PDUFormatEnum.RESP_FORMAT, p.PDUFormat);
            Assert.Equal(PDUMsgTypeEnum.APDU, p.PDUMsgType);
            Assert.Equal(AddressFormatEnum.SUBNET_NODE, p.AddressFormat);
            Assert.Equal(-1, p.TransactionID);
            // Source node byte 0x85 reads as node 5 and destination 0x82 as node 2, the byte
            // values with their top bit cleared.
            Assert.Equal(new object[] { (byte)1, (byte)5, (byte)1, (byte)2 }, new object[] { p.SourceSubnet, p.SourceNode, p.DestinationSubnet, p.DestinationNode });
            Assert.Equal(new byte[] { 0x81, 0x23, 0x05 }, p.DataBuffer);
            // MessageBuffer and DataLength cover all ten frame bytes, while DataBuffer holds only
            // the three bytes after the 2A domain byte.
            Assert.Equal(10, p.MessageBuffer.Length);
            Assert.Equal(10, p.DataLength);
            Assert.False(p.CRC_Error);
            Assert.False(p.TooShort);
            p.Dispose();
            p.Dispose();
        }

        [Fact]
        public void HeaderBits()
        {
            CLnaPacket p = Channel.Single("FF 39 01 85 01 82 2A 81 23 05");
            Assert.True(p.Priority);
            Assert.True(p.AlternatePath);
            // 0xFF sets both flags, and 0xFF with its top two bits cleared is 0x3F, the 63
            // expected here; the sample frame's 0x01 gives backlog 1 with both flags clear.
            Assert.Equal(63, p.DeltaBacklog);
        }

        [Fact]
        public void EachAddressFormat()
        {
            // For broadcast, only a destination subnet (04 here) follows the source pair; for
            // group, only a group number (07), and DestinationSubnet stays 0.
            CLnaPacket broadcast = Channel.Single("00 31 01 85 04 2A 81 23 05");
            Assert.Equal(AddressFormatEnum.BROADCAST, broadcast.AddressFormat);
            Assert.Equal(4, broadcast.DestinationSubnet);

            CLnaPacket group = Channel.Single("00 35 01 85 07 2A 81 23 05");
            Assert.Equal(AddressFormatEnum.GROUP, group.AddressFormat);
            Assert.Equal(7, group.DestinationGroup);
            Assert.Equal(0, group.DestinationSubnet);

            // The source node byte is 0x05 here rather than 0x85 and still reads as node 5; group
            // 7 follows the destination subnet and node.
            CLnaPacket members = Channel.Single("00 09 01 05 01 82 07 03 2A 22");
            Assert.Equal(AddressFormatEnum.GROUP_MEMBERS, members.AddressFormat);
            Assert.Equal(new object[] { (byte)1, (byte)5, (byte)1, (byte)2, (byte)7 },
                new object[] { members.SourceSubnet, members.SourceNode, members.DestinationSubnet, members.DestinationNode, members.DestinationGroup });
            Assert.Equal(2, members.TransactionID);

            // The six bytes after the destination subnet form DestinationNeuronID as hex without
            // separators, and the data still starts after the 2A domain byte.
            CLnaPacket neuronId = Channel.Single("00 3D 01 85 01 11 22 33 44 55 66 2A 81 23 05");
            Assert.Equal(AddressFormatEnum.NEURON_ID, neuronId.AddressFormat);
            Assert.Equal("112233445566", neuronId.DestinationNeuronID);
            Assert.Equal(new byte[] { 0x81, 0x23, 0x05 }, neuronId.DataBuffer);
        }

        [Fact]
        public void DomainLengthsMoveThePdu()
        {
            // These frames differ from the 0x39 layout only in the second byte (0x38, 0x3A, 0x3B)
            // and carry 0, 3 and 6 domain bytes where 0x39 frames carry one; DataBuffer is 81 23
            // each time, so the data start moves with the domain length.
            Assert.Equal(new byte[] { 0x81, 0x23 }, Channel.Single("00 38 01 85 01 82 81 23").DataBuffer);
            Assert.Equal(new byte[] { 0x81, 0x23 }, Channel.Single("00 3A 01 85 01 82 2A 2B 2C 81 23").DataBuffer);
            Assert.Equal(new byte[] { 0x81, 0x23 }, Channel.Single("00 3B 01 85 01 82 01 02 03 04 05 06 81 23").DataBuffer);
        }

        [Fact]
        public void PduFormatsAndMessageTypes()
        {
            // The admin request's DataBuffer is only 53; the preceding 03 is not part of the data,
            // and the packet reports TransactionID 3.
            CLnaPacket request = Channel.Single("00 19 01 85 01 82 2A 03 53");
            Assert.Equal(PDUFormatEnum.ACKD_FORMAT, request.PDUFormat);
            Assert.Equal(PDUMsgTypeEnum.NetworkAdmin, request.PDUMsgType);
            Assert.Equal(3, request.TransactionID);
            Assert.Equal(new byte[] { 0x53 }, request.DataBuffer);

            Assert.Equal(PDUMsgTypeEnum.Response, Channel.Single("00 19 01 82 01 85 2A 23 33").PDUMsgType);
            Assert.Equal(PDUMsgTypeEnum.AuthChallenge, Channel.Single("00 29 01 85 01 82 2A 05 01 02 03 04 05 06 07 08").PDUMsgType);
            Assert.Equal(PDUMsgTypeEnum.AuthReply, Channel.Single("00 29 01 85 01 82 2A 25 01 02 03 04 05 06 07 08").PDUMsgType);
            // Second byte 0x79 instead of 0x39 yields UnsupportedNPDU, though the rest matches the
            // sample frame.
            Assert.Equal(PDUMsgTypeEnum.UnsupportedNPDU, Channel.Single("00 79 01 85 01 82 2A 81 23 05").PDUMsgType);
        }

        [Fact]
        public void TooShortAndCrcFlags()
        {
            // The four-byte frame is TooShort, with an empty DataBuffer and UnsupportedNPDU. A
            // trailing crc token sets CRC_Error without stopping the decode. A lone byte is
            // TooShort too and yields no address format.
            var packets = Channel.Capture("00 39 01 85", "00 39 01 85 03 83 2A 81 23 09 crc", "39");
            Assert.True(packets[0].TooShort);
            Assert.Empty(packets[0].DataBuffer);
            Assert.Equal(PDUMsgTypeEnum.UnsupportedNPDU, packets[0].PDUMsgType);
            Assert.False(packets[0].CRC_Error);
            Assert.True(packets[1].CRC_Error);
            Assert.False(packets[1].TooShort);
            Assert.True(packets[2].TooShort);
            Assert.Equal(AddressFormatEnum.UNKNOWN, packets[2].AddressFormat);
        }

        [Fact]
        public void SoapRoundTripDecodesTheSame()
        {
            // The second captured packet goes through SoapFormatter; the copy keeps the raw bytes,
            // capture Index 2, Time and CRC flag, and its decoded fields match.
            CLnaPacket p = Channel.Capture("00 35 01 85 07 2A 81 23 07", "00 39 01 85 03 83 2A 81 23 09 crc")[1];
            SoapFormatter formatter = new SoapFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, p);
            stream.Position = 0;
            CLnaPacket back = (CLnaPacket)formatter.Deserialize(stream);
            Assert.Equal(p.MessageBuffer, back.MessageBuffer);
            Assert.Equal(2, back.Index);
            Assert.Equal(p.Time, back.Time);
            Assert.True(back.CRC_Error);
            Assert.Equal(p.DataBuffer, back.DataBuffer);
            Assert.Equal(p.DeltaBacklog, back.DeltaBacklog);
        }
    }

    public class ManagementTests
    {
        [Fact]
        public void RequestAndResponses()
        {
            // A request and two replies to it: the 2C reply counts as success and the 0C reply as
            // failure. Both replies are named after the request, and the failed one has no
            // Details.
            var packets = Channel.Capture("00 19 01 85 01 82 2A 04 6C 03 01", "00 19 01 82 01 85 2A 24 2C", "00 19 01 82 01 85 2A 25 0C");
            CNwMgmtMsg request = new CNwMgmtMsg(packets[0]);
            Assert.False(request.IsResponse);
            Assert.Equal("Set node mode", request.MsgCodeName);
            Assert.Equal("Mode: Change_state, State: CONFIGURED", request.Details.ToString());

            CNwMgmtMsg ok = new CNwMgmtMsg(packets[1]);
            Assert.True(ok.IsResponse);
            Assert.True(ok.IsSuccessResponse);
            Assert.Equal("Set node mode", ok.MsgCodeName);

            CNwMgmtMsg failed = new CNwMgmtMsg(packets[2]);
            Assert.True(failed.IsResponse);
            Assert.False(failed.IsSuccessResponse);
            Assert.Equal("Set node mode", failed.MsgCodeName);
            Assert.Null(failed.Details);
        }

        [Fact]
        public void DiagnosticResponsesAreToldApartByLength()
        {
            // The response holding only its code reads as Clear status; the one followed by twenty
            // bytes reads as Query status with CNodeStatus details.
            var packets = Channel.Capture("00 19 01 82 01 85 2A 23 33",
                "00 19 01 82 01 85 2A 27 31 00 01 00 02 00 03 00 04 00 05 01 04 06 00 00");
            CNwMgmtMsg clear = new CNwMgmtMsg(packets[0]);
            Assert.Equal("Clear status", clear.MsgCodeName);
            Assert.True(clear.IsSuccessResponse);

            CNwMgmtMsg status = new CNwMgmtMsg(packets[1]);
            Assert.Equal("Query status", status.MsgCodeName);
            CNodeStatus details = Assert.IsType<CNodeStatus>(status.Details);
            Assert.Equal(1, details.Xmit_errors);
            Assert.Equal(ResetCauseEnum.Power_up, details.Reset_cause);
            details.Dispose();
            details.Dispose();
        }

        [Fact]
        public void RouterRequestsAndStatus()
        {
            // Five router requests from node 1 to node 2, then a successful Router status reply
            // going back; each message is named by its code byte and describes its trailing bytes
            // through Details.ToString.
            var packets = Channel.Capture("00 19 01 81 01 82 2A 01 75 C2", "00 19 01 81 01 82 2A 02 76 80 01 02 03 04 05 06 07 08",
                "00 19 01 81 01 82 2A 03 79 41 05", "00 19 01 81 01 82 2A 04 7A 00 03", "00 19 01 81 01 82 2A 05 7B A0",
                "00 19 01 82 01 81 2A 25 3C 01 00");
            CNwMgmtMsg[] messages = packets.Select(p => new CNwMgmtMsg(p)).ToArray();
            Assert.Equal(new[] { "Group or subnet table clear", "Group or subnet table download", "Group no forward", "Subnet no forward", "Group or subnet table report", "Router status" },
                messages.Select(m => m.MsgCodeName));
            Assert.Equal("IndexTimes_8: 2, DomainIndex: 1, GroupOrSubnet: Group", messages[0].Details.ToString());
            // The download request's eight trailing bytes come back unchanged as Table.
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 }, Assert.IsType<CRtrTableDownloadRequest>(messages[1].Details).Table);
            Assert.Equal("Group: 5, DomainIndex: 1, RamOrEeprom: RAM", messages[2].Details.ToString());
            Assert.Equal("Subnet: 3, DomainIndex: 0, RamOrEeprom: EEPROM", messages[3].Details.ToString());
            Assert.Equal("IndexTimes_8: 0, DomainIndex: 0, GroupOrSubnet: Group, RamOrEeprom: RAM", messages[4].Details.ToString());
            Assert.True(messages[5].IsSuccessResponse);
            Assert.Equal("Algorithm: Learning_rtr, Mode: Normal", messages[5].Details.ToString());
        }

        [Fact]
        public void FarSideServicePinAndUnknownCodes()
        {
            var packets = Channel.Capture("00 19 01 85 01 82 2A 06 7E 6D 00 00 10 04",
                "00 31 01 85 00 2A 7F 01 02 03 04 05 06 90 00 01 02 03 04 05 06",
                "00 39 01 85 01 82 2A 05 01", "00 19 01 82 01 85 2A 23 1F");
            CNwMgmtMsg farSide = new CNwMgmtMsg(packets[0]);
            // A 7E byte in front of the 6D read-memory request marks it IsOnFarSide, and the name
            // and details come from the wrapped code and the bytes 00 00 10 04 after it.
            Assert.True(farSide.IsOnFarSide);
            Assert.Equal("Read memory", farSide.MsgCodeName);
            Assert.Equal("Mode: Absolute, Offset: 0x0010, Count: 4", farSide.Details.ToString());

            CNwMgmtMsg pin = new CNwMgmtMsg(packets[1]);
            Assert.False(pin.IsOnFarSide);
            // The broadcast 7F message is shown as a six-byte Neuron ID followed by an eight-byte
            // program ID, both in hex.
            Assert.Equal("NeuronID: '010203040506', ProgramID: '9000010203040506'", pin.Details.ToString());

            // Application data and the unknown response code 1F both give an empty name, and the
            // application message has no Details.
            CNwMgmtMsg application = new CNwMgmtMsg(packets[2]);
            Assert.Equal("", application.MsgCodeName);
            Assert.Null(application.Details);
            Assert.Equal("", new CNwMgmtMsg(packets[3]).MsgCodeName);
        }
    }
}
