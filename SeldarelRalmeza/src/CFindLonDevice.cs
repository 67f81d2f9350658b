using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza
{
    #region CFindLonDevice

    /// <summary>
    /// Description of one interface device found by CFindLonDevice; Open(CLonDevice) passes Channel
    /// as the device and Port as the port.
    /// </summary>
    public class CLonDevice
    {
        string m_port;
        string m_channel;
        string m_name;

        public CLonDevice() { }

        /// <summary>
        /// The device name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }
        /// <summary>
        /// The port of the device.
        /// </summary>
        public string Port
        {
            get { return m_port; }
            set { m_port = value; }
        }
        /// <summary>
        /// The channel of the device.
        /// </summary>
        public string Channel
        {
            get { return m_channel; }
            set { m_channel = value; }
        }

        /// <summary>
        /// Return a string that represents this object.
        /// </summary>
        /// <returns>For future use. Return the device name.</returns>
        public override string ToString() { return m_name; }

    }

    public partial class CFindLonDevice : List<CLonDevice>, IDisposable
    {
        unsafe CFindLonDevices* m_pFindLonDevs;

        /// <summary>
        /// Allocates the native finder on construction; Dispose is the only place it can be
        /// released.
        /// </summary>
        unsafe public CFindLonDevice()
        {
            m_pFindLonDevs = GSLonInterfaceExWrapper.NewFindLonDevices();
            AddFoundDevices();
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

    #endregion
}
