// Stand-in for the LON interface device and its driver (a device, not rebuilt here).
// Devices are the *.txt files in the folder named by the environment variable LON_DEVICES; each
// line of a file is one frame seen on that channel (hex bytes, CRC left off, a trailing word "crc"
// marks a bad CRC; blank lines and lines starting with # are skipped). Requests handed to an open
// device are answered with the success code for their request code, and both are logged to the
// file as "# sent" and "# answered" lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LonDriverStub
{
    public sealed class LdvDevice
    {
        /// <summary>A frame as the device received it.</summary>
        public sealed class Frame
        {
            public byte[] Bytes;
            public bool CrcError;
            public DateTime Time;
        }

        readonly string m_path;
        readonly Queue<Frame> m_pending = new Queue<Frame>();
        long m_position;
        bool m_firstRead = true;

        LdvDevice(string path)
        {
            m_path = path;
        }

        /// <summary>The device files in LON_DEVICES, sorted by name; none when it is not set.</summary>
        public static string[] Ports()
        {
            string folder = Environment.GetEnvironmentVariable("LON_DEVICES");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
                return new string[0];
            return Directory.GetFiles(folder, "*.txt").OrderBy(p => p, StringComparer.Ordinal).ToArray();
        }

        /// <summary>Opens the file at port, or LON_DEVICES/device.txt; null when there is none.</summary>
        public static LdvDevice Open(string device, string port)
        {
            string path = port;
            if (string.IsNullOrEmpty(path))
                path = Path.Combine(Environment.GetEnvironmentVariable("LON_DEVICES") ?? "", (device ?? "") + ".txt");
            return File.Exists(path) ? new LdvDevice(path) : null;
        }

        /// <summary>The next frame not yet delivered, or null when nothing is pending.</summary>
        public Frame Read()
        {
            if (m_pending.Count == 0)
                ReadNewLines();
            return m_pending.Count > 0 ? m_pending.Dequeue() : null;
        }

        /// <summary>Answers a request APDU as a node that accepts it; null for a code that is not one.</summary>
        public byte[] Transact(byte[] request)
        {
            byte[] answer = null;
            if (request.Length > 0 && request[0] >= 0x50)
                answer = new byte[] { (byte)(request[0] - (request[0] < 0x60 ? 0x20 : 0x40)) };
            string log = "# sent " + Hex(request) + "\n" + (answer != null ? "# answered " + Hex(answer) + "\n" : "");
            File.AppendAllText(m_path, log);
            return answer;
        }

        public void Close()
        {
            m_pending.Clear();
        }

        void ReadNewLines()
        {
            string text;
            using (FileStream stream = new FileStream(m_path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
            {
                stream.Seek(m_position, SeekOrigin.Begin);
                byte[] bytes = new byte[stream.Length - m_position];
                int read = stream.Read(bytes, 0, bytes.Length);
                // Only whole lines count, except for a last line that was already there at open.
                int end = Array.LastIndexOf(bytes, (byte)'\n', read - 1) + 1;
                if (m_firstRead)
                    end = read;
                m_firstRead = false;
                m_position += end;
                text = Encoding.ASCII.GetString(bytes, 0, end);
            }
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                List<string> words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries).ToList();
                bool crcError = words[words.Count - 1].Equals("crc", StringComparison.OrdinalIgnoreCase);
                if (crcError)
                    words.RemoveAt(words.Count - 1);
                byte[] frame = new byte[words.Count];
                bool valid = true;
                for (int i = 0; i < words.Count && valid; i++)
                    valid = byte.TryParse(words[i], NumberStyles.HexNumber, CultureInfo.InvariantCulture, out frame[i]);
                if (valid)
                    m_pending.Enqueue(new Frame { Bytes = frame, CrcError = crcError, Time = DateTime.Now });
            }
        }

        static string Hex(byte[] bytes)
        {
            return string.Join(" ", bytes.Select(b => b.ToString("X2")));
        }
    }
}
