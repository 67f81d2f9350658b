/*
 * Wraps decoded network packets in display-ready rows, shows them in a grid while capturing from a
 * chosen device, and saves or reloads whole captures as SOAP files. Form1 opens the shared
 * m_analyzer on the selected device, then a timer drains it into m_packets through bindingPackets,
 * with each packet wrapped in an LnaPacketEasy whose getters compute the grid's text. On load the
 * device list is filled before the saved FormData is applied, so the stored device can be matched
 * by name. On closing, capture is stopped and the window state is written back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Soap;
using System.Text;
using System.Windows.Forms;
using AnalyzerTest.Properties;
using CrystalDecisions.CrystalReports.Engine;
using Seldarel.Ralmeza;
using Seldarel.Ralmeza.Analyzer;

namespace AnalyzerTest
{
    //
    // Contains a decoded packet plus some frequently used derived attributes.
    //
    [Serializable()]
    public class LnaPacketEasy : ISerializable
    {
        /// <summary>
        /// Every property below is computed from this packet on each read, so the wrapper holds no
        /// other state.
        /// </summary>
        private CLnaPacket m_packet;

        public LnaPacketEasy(CLnaPacket packet)
        {
            m_packet =  packet;
        }

        public LnaPacketEasy()
        {
            m_packet = new CLnaPacket();
        }

        public int Index
        {
            get { return m_packet.Index; }
            // Assignments are ignored, here and in the other empty setters; each value is always
            // read from the wrapped packet.
            set { }
        }

        public String Time
        {
            // "hh" is the 12-hour clock without an AM/PM marker, so a packet at 14:05:09.250 shows
            // as 02:05:09.250.
            get { return m_packet.Time.ToString("hh:mm:ss.fff"); }
            set { }
        }

        public int TransactionID
        {
            get { return m_packet.TransactionID;  }
            set { }
        }
        //
        // source as subnet/node
        //
        public String SourceAddr
        {
            get { return string.Format("{0}/{1}", m_packet.SourceSubnet, m_packet.SourceNode); }
            set { }
        }

        public String DestinationAddr
        {
            get 
            {
                string retVal = "";
                // An address format outside these four cases leaves the empty string.
                switch( m_packet.AddressFormat)
                {
                    case AddressFormatEnum.BROADCAST:
                        retVal = string.Format("Broadcast: {0}", m_packet.DestinationSubnet);
                        break;

                    case AddressFormatEnum.GROUP:
                        retVal = string.Format("Group: {0}", m_packet.DestinationGroup);
                        break;

                    case AddressFormatEnum.NEURON_ID:
                        retVal = string.Format("Neuron ID: {0}", m_packet.DestinationNeuronID);
                        break;

                    case AddressFormatEnum.SUBNET_NODE:
                        retVal = string.Format("{0}/{1}", m_packet.DestinationSubnet, m_packet.DestinationNode);
                        break;
                } 
                return retVal; 
            }
            set { }
        }    
        //
        // data value as printable string
        //
        public String Data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                // Each byte becomes two upper-case hex digits plus a space, so bytes 0x12, 0xAB
                // give "12 AB " with a trailing space; an empty buffer gives "".
                foreach (byte b in m_packet.MessageBuffer)
                {
                    sb.AppendFormat("{0:X2} ", b);
                }
                return sb.ToString();
            }

            set { }
        }

        public CLnaPacket LnaPacket
        {
            get { return m_packet; }
            set { }
        }

        public String PduMsgType 
        {
            get { return m_packet.PDUMsgType.ToString(); }
            set { }
        }

        public bool IsNvValueMessage
        {
            get 
            {
                // An empty DataBuffer counts as not an NV value message rather than indexing past
                // the end.
                if (m_packet.DataBuffer.Length > 0)
                {
                    Byte firstByte = m_packet.DataBuffer[0];
                    // Only the top bit of the first byte decides: 0x81 gives true and 0x7F gives
                    // false.
                    return ((firstByte & 0x80) != 0);
                }
                return false;
            }
            set { }
        }

        public bool IsResponseMessage
        {
            get 
            {
                return (m_packet.PDUFormat == PDUFormatEnum.ACKD_FORMAT && m_packet.PDUMsgType == PDUMsgTypeEnum.Response);
            }
            set { }
        }

        //
        // create a string with information for the second line of a packet
        //
        public String SecondLineText
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                if (IsNvValueMessage)
                {
                    // A one-byte NV message falls through and yields an empty string.
                    if (m_packet.DataBuffer.Length >= 2)
                    {
                        // The first two bytes are joined as one four-digit selector-style prefix,
                        // so data 81 02 10 20 renders as "8102: 10 20 ".
                        sb.AppendFormat( "{0:X2}{1:X2}: ", m_packet.DataBuffer[0], m_packet.DataBuffer[1]);
                        for (int i = 2; i < m_packet.DataBuffer.Length; i++)
                        {
                            sb.AppendFormat("{0:X2} ", m_packet.DataBuffer[i]);
                        }
                    }
                }
                else
                {
                    // Every message that is not an NV value is decoded as network management, and
                    // its response state, code name and details build the text.
                    CNwMgmtMsg nwMgmtMsg = new CNwMgmtMsg(m_packet);
                    if (nwMgmtMsg.IsOnFarSide)
                    {
                        sb.Append("Far side ");
                    }
                    if (nwMgmtMsg.IsResponse)
                   {
                        sb.Append(nwMgmtMsg.MsgCodeName);
                        if (nwMgmtMsg.IsSuccessResponse)
                        {
                            sb.Append(" response OK. ");
                        }
                        else
                        {
                            sb.Append(" response failed. ");
                        }
                    }
                    else
                    {
                        sb.Append(nwMgmtMsg.MsgCodeName);
                        // The ". " separator is added whenever anything is already in the builder,
                        // including the "Far side " prefix when the code name is empty.
                        if (sb.Length > 0)
                        {
                            sb.Append(". ");
                        }
                    }
                    object details = nwMgmtMsg.Details;
                    // Details are optional; when null the text ends after the code name or the
                    // response result.
                    if (details != null)
                    {
                        sb.Append(details.ToString());
                    }
                }
                return sb.ToString();
            }

            set { }
        }

        #region ISerializable Members

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only the packet is stored, under the key "Packet", which the deserialization
            // constructor below must read back with the same name.
            info.AddValue("Packet", m_packet);
        }

        public LnaPacketEasy(SerializationInfo info, StreamingContext context)
        {
            m_packet = (CLnaPacket)info.GetValue("Packet", typeof(CLnaPacket));
        }

        #endregion
    }

    [Serializable()]
    public class CPackets : List<LnaPacketEasy>
    {
        public CPackets()
        {

        }
    }

    [Serializable]
    class FormData
    {
        public Point Location;
        public Size ClientSize;
        public FormWindowState WindowState;
        public string selectedDevice;

        public FormData(Form1 form)
        {
            Location = form.Location;
            ClientSize = form.ClientSize;
            WindowState = form.WindowState;
            selectedDevice = form.SelectedDeviceName;
        }
    }

    /// <summary>
    /// Main window: captures the packets of the selected device into a grid, saves and opens
    /// captures, and keeps its placement and device between runs.
    /// </summary>
    public partial class Form1 : Form
    {
        private readonly CLonAnalyzer m_analyzer = new CLonAnalyzer();
        private CPackets m_packets = new CPackets();

        public Form1()
        {
            InitializeComponent();
            // The grid reads m_packets through bindingPackets, so replacing m_packets later also
            // requires rebinding.
            bindingPackets.DataSource = m_packets;
        }

        /// <summary>
        /// Name of the device selected in the list, or null.
        /// </summary>
        public string SelectedDeviceName
        {
            get
            {
                CLonDevice device = comboDevices.SelectedItem as CLonDevice;
                return device == null ? null : device.Name;
            }
        }

        internal static string FormDataPath
        {
            // This resolves to an AnalyzerTest subfolder of the user's application data folder,
            // which Form1_FormClosing creates before writing.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AnalyzerTest", "FormData.xml"); }
        }

        internal void ShowMessage(string text, TypeOfMessage type)
        {
            statusLabel.Text = text;
            switch (type)
            {
                case TypeOfMessage.Success: statusLabel.ForeColor = Color.DarkGreen; break;
                case TypeOfMessage.Warning: statusLabel.ForeColor = Color.DarkOrange; break;
                case TypeOfMessage.Error: statusLabel.ForeColor = Color.Red; break;
            }
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            // The finder is disposed right after its devices are copied into the combo box.
            using (CFindLonDevice devices = new CFindLonDevice())
            {
                comboDevices.Items.AddRange(devices.ToArray());
            }
            // Must run after the combo box is filled, since the saved device is selected by
            // matching names against its items.
            RestoreFormData(FormDataPath);
            ShowMessage(string.Format("{0} device(s) found.", comboDevices.Items.Count), TypeOfMessage.Success);
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            StopCapture();
            // File.Create throws when the folder is missing, so the folder is created first; this
            // call does nothing if it already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FormDataPath));
            WriteSoap(FormDataPath, new FormData(this));
        }

        /// <summary>
        /// Restores placement and device from a FormData file; a missing or unreadable file leaves
        /// the defaults.
        /// </summary>
        internal void RestoreFormData(string path)
        {
            FormData data;
            try
            {
                data = (FormData)ReadSoap(path);
            }
            catch (Exception)
            {
                // Any failure, including a missing file or a file holding a different type that
                // fails the cast, keeps the designer defaults.
                return;
            }
            // Without Manual start position the restored Location would be overridden by the
            // default placement.
            StartPosition = FormStartPosition.Manual;
            Location = data.Location;
            ClientSize = data.ClientSize;
            WindowState = data.WindowState;
            foreach (CLonDevice device in comboDevices.Items)
            {
                // If several devices share the saved name, the last one in the list ends up
                // selected.
                if (device.Name == data.selectedDevice)
                    comboDevices.SelectedItem = device;
            }
        }

        private void buttonStart_Click(object sender, EventArgs e)
        {
            CLonDevice device = comboDevices.SelectedItem as CLonDevice;
            if (device == null)
            {
                ShowMessage("Select a device first.", TypeOfMessage.Warning);
                return;
            }
            // When opening fails, the timer and buttons stay as they were, so no capture state
            // changes.
            GSLDVCODE code = m_analyzer.Open(device);
            if (code != GSLDVCODE.GSLDV_OK)
            {
                ShowMessage(string.Format("Cannot open {0}: {1}", device.Name, code), TypeOfMessage.Error);
                return;
            }
            timerCapture.Start();
            buttonStart.Enabled = false;
            buttonStop.Enabled = true;
            // Locking the device list keeps the selection equal to the device the analyzer has
            // open.
            comboDevices.Enabled = false;
            ShowMessage(string.Format("Capturing on {0}.", device.Name), TypeOfMessage.Success);
        }

        private void buttonStop_Click(object sender, EventArgs e)
        {
            StopCapture();
            ShowMessage(string.Format("Stopped, {0} packet(s).", m_packets.Count), TypeOfMessage.Success);
        }

        private void StopCapture()
        {
            // The timer is stopped before closing the analyzer so no tick reads from a closed
            // analyzer.
            timerCapture.Stop();
            m_analyzer.Close();
            buttonStart.Enabled = true;
            buttonStop.Enabled = false;
            comboDevices.Enabled = true;
        }

        /// <summary>
        /// Adds a row for each packet the analyzer hands out.
        /// </summary>
        private void timerCapture_Tick(object sender, EventArgs e)
        {
            CLnaPacket packet;
            // Each tick drains every packet currently available; a null return ends the loop until
            // the next tick.
            while ((packet = m_analyzer.ReadPacket()) != null)
            {
                bindingPackets.Add(new LnaPacketEasy(packet));
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            WriteSoap(saveFileDialog.FileName, m_packets);
            ShowMessage(string.Format("{0} packet(s) saved to {1}.", m_packets.Count, saveFileDialog.FileName), TypeOfMessage.Success);
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (openFileDialog.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                // On failure m_packets keeps the previous capture and the grid is left unchanged.
                m_packets = (CPackets)ReadSoap(openFileDialog.FileName);
            }
            catch (Exception ex)
            {
                ShowMessage(string.Format("Cannot open {0}: {1}", openFileDialog.FileName, ex.Message), TypeOfMessage.Error);
                return;
            }
            // Rebinding is needed because m_packets now refers to a new list that the grid does
            // not yet show.
            bindingPackets.DataSource = m_packets;
            ShowMessage(string.Format("{0} packet(s) read from {1}.", m_packets.Count, openFileDialog.FileName), TypeOfMessage.Success);
        }

        internal static void WriteSoap(string path, object graph)
        {
            // File.Create overwrites an existing file at the path.
            using (FileStream stream = File.Create(path))
            {
                new SoapFormatter().Serialize(stream, graph);
            }
        }

        internal static object ReadSoap(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                // The caller casts the result, so a file holding another type fails at that cast
                // rather than here.
                return new SoapFormatter().Deserialize(stream);
            }
        }
    }

    /// <summary>
    /// Each value selects the status label color in ShowMessage: green, orange or red.
    /// </summary>
    public enum TypeOfMessage
    { Success, Warning, Error};
}
