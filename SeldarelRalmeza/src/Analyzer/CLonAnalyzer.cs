using System;

namespace Seldarel.Ralmeza.Analyzer
{
    /// <summary>
    /// A LON interface opened as a protocol analyzer: hands out a CLnaPacket for each frame seen
    /// on its channel, and sends node commands through CLonInterfaceBase.
    /// </summary>
    public class CLonAnalyzer : CLonInterfaceBase
    {
        unsafe CGSLonInterfaceEx* m_pInterface;

        /// <summary>
        /// Opens the device; GSLDV_INVALID when it is not a valid LON device.
        /// </summary>
        public override unsafe GSLDVCODE Open(string device, string port)
        {
            Close();
            m_pInterface = GSLonInterfaceExWrapper.Open(device, port);
            if (m_pInterface == null)
                return GSLDVCODE.GSLDV_INVALID;
            SetGSLonInterface(m_pInterface);
            m_bOpened = true;
            return GSLDVCODE.GSLDV_OK;
        }

        public override unsafe GSLDVCODE Close()
        {
            if (m_pInterface != null)
            {
                GSLonInterfaceExWrapper.Close(m_pInterface);
                m_pInterface = null;
                SetGSLonInterface(null);
            }
            m_bOpened = false;
            return GSLDVCODE.GSLDV_OK;
        }

        /// <summary>
        /// The next captured packet, or null when none is pending or the device is closed.
        /// </summary>
        public unsafe CLnaPacket ReadPacket()
        {
            if (m_pInterface == null)
                return null;
            CGSLonPacket* packet = GSLonInterfaceExWrapper.ReadPacket(m_pInterface);
            return packet == null ? null : new CLnaPacket(packet);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
