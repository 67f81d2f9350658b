/*
 * Gives each test a throwaway device folder. The constructor creates a uniquely named temp folder,
 * points LON_DEVICES at it and writes one device file (name plus .txt) holding the given lines,
 * and Dispose deletes the folder. Capture builds such a channel from frame lines, opens it with
 * CLonAnalyzer and calls ReadPacket until it returns null, so a test gets every packet in file
 * order. Single also requires that exactly one packet comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Seldarel.Ralmeza.Analyzer;
using Xunit;

// The tests share LON_DEVICES, so they run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeldarelRalmeza.Tests
{
    /// <summary>A device folder of its own, with LON_DEVICES pointing at it.</summary>
    sealed class Channel : IDisposable
    {
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "lon-" + Guid.NewGuid().ToString("N"));

        public Channel(string name = "channel1", params string[] lines)
        {
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("LON_DEVICES", Folder);
            // With no lines the device file is created empty, which is enough for CFindLonDevice
            // to list it as a device.
            File.WriteAllLines(PathOf(name), lines);
        }

        public string PathOf(string name)
        {
            return Path.Combine(Folder, name + ".txt");
        }

        /// <summary>The packets captured on a device with these frames.</summary>
        public static List<CLnaPacket> Capture(params string[] frames)
        {
            using (Channel channel = new Channel("channel1", frames))
            using (CLonAnalyzer analyzer = new CLonAnalyzer())
            {
                analyzer.Open("channel1", "");
                List<CLnaPacket> packets = new List<CLnaPacket>();
                CLnaPacket packet;
                while ((packet = analyzer.ReadPacket()) != null)
                    packets.Add(packet);
                return packets;
            }
        }

        public static CLnaPacket Single(string frame)
        {
            return Assert.Single(Capture(frame));
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
