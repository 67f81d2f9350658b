namespace Seldarel.Ralmeza
{
    public partial class CFindLonDevice
    {
        /// <summary>
        /// Adds a CLonDevice for each device the search found; name and channel are the same.
        /// </summary>
        unsafe void AddFoundDevices()
        {
            for (int i = 0; i < m_pFindLonDevs->m_nCount; i++)
            {
                CFindLonDevices.CLonDeviceDef* def = m_pFindLonDevs->m_pDevices + i;
                Add(new CLonDevice
                {
                    Name = new string(def->m_pName),
                    Port = new string(def->m_pPort),
                    Channel = new string(def->m_pChannel)
                });
            }
        }

        unsafe private void DisposeCPP()
        {
            if (m_pFindLonDevs != null)
            {
                GSLonInterfaceExWrapper.Delete(m_pFindLonDevs);
                m_pFindLonDevs = null;
            }
        }
    }
}
