/*
 * Tests at two levels. PacketRowTests pass hex frame strings through Channel.Capture and
 * LnaPacketEasy, then check the text that each grid column would show, including after a save and
 * reopen. MainWindowTests drive a visible Form1 against a device folder set up by Channel. Each
 * test instance points the settings folder at its own new temp directory, and Dispose deletes it,
 * so no test sees another's saved placement or device.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AnalyzerTest;
using SeldarelRalmeza.Tests;
using Xunit;

namespace AnalyzerTest.Tests
{
    public class PacketRowTests
    {
        static LnaPacketEasy[] Rows(params string[] frames)
        {
            return Channel.Capture(frames).Select(p => new LnaPacketEasy(p)).ToArray();
        }

        [Fact]
        public void ColumnsForEachAddressFormat()
        {
            LnaPacketEasy[] rows = Rows("01 39 01 85 01 82 2A 81 23 05", "00 31 01 85 00 2A 81 23 05",
                "00 35 01 85 07 2A 81 23 07", "00 3D 01 85 01 11 22 33 44 55 66 2A 81 23 05", "00 09 01 05 01 82 07 03 2A 22");
            // Indexes start at 1 for the first captured frame, and an APDU row shows -1 as its
            // transaction ID.
            Assert.Equal(1, rows[0].Index);
            Assert.Equal("1/5", rows[0].SourceAddr);
            Assert.Equal("1/2", rows[0].DestinationAddr);
            // Every byte is followed by a space, including the last one.
            Assert.Equal("01 39 01 85 01 82 2A 81 23 05 ", rows[0].Data);
            Assert.Equal("APDU", rows[0].PduMsgType);
            Assert.Equal(-1, rows[0].TransactionID);
            // These frames differ mainly in their second byte, and each gives a different
            // destination text. The last one gives an empty destination.
            Assert.Equal("Broadcast: 0", rows[1].DestinationAddr);
            Assert.Equal("Group: 7", rows[2].DestinationAddr);
            Assert.Equal("Neuron ID: 112233445566", rows[3].DestinationAddr);
            Assert.Equal("", rows[4].DestinationAddr);
        }

        [Fact]
        public void SecondLineForEachMessageKind()
        {
            LnaPacketEasy[] rows = Rows("01 39 01 85 01 82 2A 81 23 05", "00 19 01 85 01 82 2A 03 53",
                "00 19 01 82 01 85 2A 23 33", "00 19 01 82 01 85 2A 25 0C", "00 19 01 85 01 82 2A 06 7E 6D 00 00 10 04",
                "00 31 01 85 00 2A 7F 01 02 03 04 05 06 90 00 01 02 03 04 05 06", "00 39 01 85 01 82 2A 05 01");
            // Row 1 carries request 53, and row 2 carries response byte 33 from the other node;
            // the response is shown under the request's name with OK.
            Assert.Equal("8123: 05 ", rows[0].SecondLineText);
            Assert.Equal("Clear status. ", rows[1].SecondLineText);
            Assert.False(rows[1].IsResponseMessage);
            Assert.Equal("Clear status response OK. ", rows[2].SecondLineText);
            Assert.True(rows[2].IsResponseMessage);
            Assert.Equal("Set node mode response failed. ", rows[3].SecondLineText);
            // The 7E escape shows as a Far side prefix, and the bytes after 6D decode as mode 0,
            // offset 0x0010 and count 4.
            Assert.Equal("Far side Read memory. Mode: Absolute, Offset: 0x0010, Count: 4", rows[4].SecondLineText);
            Assert.Equal("Service pin. NeuronID: '010203040506', ProgramID: '9000010203040506'", rows[5].SecondLineText);
            // A frame whose code has no name gets empty text rather than a hex dump.
            Assert.Equal("", rows[6].SecondLineText);
        }

        [Fact]
        public void SavedPacketsOpenWithEveryColumnTheSame()
        {
            CPackets packets = new CPackets();
            packets.AddRange(Rows("01 39 01 85 01 82 2A 81 23 05", "00 19 01 82 01 85 2A 23 33",
                "00 3D 01 85 01 11 22 33 44 55 66 2A 81 23 05 crc"));
            string path = Path.GetTempFileName();
            Form1.WriteSoap(path, packets);
            CPackets opened = (CPackets)Form1.ReadSoap(path);
            File.Delete(path);
            // The comparison includes CRC_Error, which has no grid column, and Index and Time, so
            // the file must keep these values and not renumber or restamp the rows.
            Func<LnaPacketEasy, string> columns = r => string.Join("|", r.Index, r.Time, r.TransactionID, r.SourceAddr,
                r.DestinationAddr, r.Data, r.PduMsgType, r.SecondLineText, r.LnaPacket.CRC_Error);
            Assert.Equal(packets.Select(columns), opened.Select(columns));
        }
    }

    /// <summary>The main window, under a display (Xvfb in the test command).</summary>
    public class MainWindowTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder name.
        /// </summary>
        readonly string m_config = Path.Combine(Path.GetTempPath(), "lon-config-" + Guid.NewGuid().ToString("N"));

        public MainWindowTests()
        {
            // Where FormData is kept: the application data folder.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", m_config);
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Controls.Find searches child containers too, so this finds controls inside panelTop;
            // Single throws if the name is missing or appears twice.
            return (T)form.Controls.Find(name, true).Single();
        }

        static Form1 Show()
        {
            Form1 form = new Form1();
            form.Show();
            // This lets queued window messages run before the test reads or clicks anything.
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// This polls every 20 ms for up to 5 seconds while pumping messages, so the 200 ms capture
        /// timer can tick. It returns silently on timeout, which leaves the Assert that follows to
        /// report the failure.
        /// </summary>
        static void WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        [Fact]
        public void ClosingAndRestartingRestoresPlacementAndDevice()
        {
            using (new Channel("north"))
            {
                // Writing an empty file next to north gives the list two entries, and index 1 is
                // expected to be south.
                File.WriteAllText(Path.Combine(Environment.GetEnvironmentVariable("LON_DEVICES"), "south.txt"), "");
                Form1 form = Show();
                // A fresh settings folder holds no saved data, so no device is selected on the
                // first start.
                Assert.Null(form.SelectedDeviceName);
                Find<ComboBox>(form, "comboDevices").SelectedIndex = 1;
                form.Location = new Point(40, 50);
                // The location is read back after it is set, so the comparison uses whatever
                // position the window actually took.
                Point location = form.Location;
                form.Close();
                // Closing the form writes the settings file, and the restarted form reads it back.
                Assert.True(File.Exists(Form1.FormDataPath));

                Form1 restarted = Show();
                Assert.Equal("south", restarted.SelectedDeviceName);
                Assert.Equal(location, restarted.Location);
                restarted.Close();
            }
        }

        [Fact]
        public void StartCapturesRowsAndReportsWhatHappened()
        {
            using (Channel channel = new Channel("north", "01 39 01 85 01 82 2A 81 23 05", "00 19 01 82 01 85 2A 23 33"))
            {
                Form1 form = Show();
                StatusStrip status = Find<StatusStrip>(form, "statusStrip");
                Button start = Find<Button>(form, "buttonStart");
                DataGridView grid = Find<DataGridView>(form, "gridPackets");

                start.PerformClick();
                Assert.Equal("Select a device first.", status.Items[0].Text);
                Assert.Equal(Color.DarkOrange, status.Items[0].ForeColor);

                Find<ComboBox>(form, "comboDevices").SelectedIndex = 0;
                // Moving the device file away makes Open fail, which is reported in red with the
                // name and the code; the file is then moved back for the real start.
                File.Move(channel.PathOf("north"), channel.PathOf("moved"));
                start.PerformClick();
                Assert.Equal("Cannot open north: GSLDV_INVALID", status.Items[0].Text);
                Assert.Equal(Color.Red, status.Items[0].ForeColor);
                File.Move(channel.PathOf("moved"), channel.PathOf("north"));

                start.PerformClick();
                WaitFor(() => grid.Rows.Count == 2);
                // A frame appended while capturing must show up through the timer without another
                // click.
                File.AppendAllText(channel.PathOf("north"), "00 35 01 85 07 2A 81 23 0A\n");
                WaitFor(() => grid.Rows.Count == 3);
                Assert.Equal(3, grid.Rows.Count);
                Assert.Equal("Clear status response OK. ", grid.Rows[1].Cells["columnSecondLineText"].Value);
                Assert.Equal("Group: 7", grid.Rows[2].Cells["columnDestinationAddr"].Value);

                Find<Button>(form, "buttonStop").PerformClick();
                Assert.Equal("Stopped, 3 packet(s).", status.Items[0].Text);
                form.Close();
            }
        }

        public void Dispose()
        {
            if (Directory.Exists(m_config))
                Directory.Delete(m_config, true);
        }
    }
}
