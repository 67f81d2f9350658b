/*
 * Every call goes through one CLonAnalyzer, nested inside the device list's using block. Open on
 * devices[0] must succeed before any command or read is made. Reading stops at the first null
 * packet, and Close is called explicitly before the using block disposes the analyzer.
 */
using System;
using Seldarel.Ralmeza;
using Seldarel.Ralmeza.Analyzer;
using Seldarel.Ralmeza.NeuronStructs;

// Lists the devices in LON_DEVICES, opens the first, sends node commands to the interface's own
// node, then prints every frame captured on its channel.
class Program
{
    static int Main()
    {
        using (CFindLonDevice devices = new CFindLonDevice())
        {
            foreach (CLonDevice device in devices)
                Console.WriteLine("Device {0}: channel {1}, port {2}", device.Name, device.Channel, device.Port);
            // The count is checked after the listing loop, so an empty list prints only this
            // message and exits with code 1.
            if (devices.Count == 0)
            {
                Console.WriteLine("No devices; set LON_DEVICES to a folder of device files.");
                return 1;
            }

            using (CLonAnalyzer analyzer = new CLonAnalyzer())
            {
                GSLDVCODE code = analyzer.Open(devices[0]);
                Console.WriteLine("Open {0}: {1}", devices[0].Name, code);
                // Returning here still disposes both the analyzer and the device list through
                // their using blocks.
                if (code != GSLDVCODE.GSLDV_OK)
                    return 1;

                Console.WriteLine("ClearStatus: {0}", analyzer.ClearStatus(null));
                Console.WriteLine("Reset: {0}", analyzer.Reset(null));
                Console.WriteLine("SetNodeState CONFIGURED: {0}", analyzer.SetNodeState(null, NodeStateEnum.CONFIGURED));

                CLnaPacket packet;
                // The first null from ReadPacket ends the loop, so any frame arriving after that
                // is not printed.
                while ((packet = analyzer.ReadPacket()) != null)
                    Print(packet);
                analyzer.Close();
            }
        }
        return 0;
    }

    static void Print(CLnaPacket packet)
    {
        Console.WriteLine("#{0} {1:HH:mm:ss.fff} {2}", packet.Index, packet.Time, BitConverter.ToString(packet.MessageBuffer).Replace('-', ' '));
        // A short frame prints only its raw bytes and the CRC flag; none of the header fields are
        // read for it.
        if (packet.TooShort)
        {
            Console.WriteLine("  too short, CRC error: {0}", packet.CRC_Error);
            return;
        }
        Console.WriteLine("  priority {0}, alt path {1}, backlog {2}, version {3}, {4}, {5}, transaction {6}, CRC error {7}, length {8}",
            packet.Priority, packet.AlternatePath, packet.DeltaBacklog, packet.ProtocolVersion, packet.PDUFormat,
            packet.PDUMsgType, packet.TransactionID, packet.CRC_Error, packet.DataLength);
        Console.WriteLine("  {0}: from {1}/{2} to subnet {3}, node {4}, group {5}, Neuron ID '{6}'; data {7}",
            packet.AddressFormat, packet.SourceSubnet, packet.SourceNode, packet.DestinationSubnet,
            packet.DestinationNode, packet.DestinationGroup, packet.DestinationNeuronID,
            BitConverter.ToString(packet.DataBuffer).Replace('-', ' '));

        // Every frame that is long enough is decoded as a management message. Frames whose code
        // has no name, which includes rejected response codes and empty data, print no line here.
        CNwMgmtMsg message = new CNwMgmtMsg(packet);
        if (message.MsgCodeName.Length > 0)
            Console.WriteLine("  {0}{1}{2}{3}", message.IsOnFarSide ? "far side " : "", message.MsgCodeName,
                message.IsResponse ? (message.IsSuccessResponse ? " response OK" : " response failed") : "",
                message.Details == null ? "" : ": " + message.Details);
    }
}
