/*
 * Frees the native network variable object and clears the pointer, so a second call does nothing.
 */
namespace Seldarel.Ralmeza
{
    public partial class CNetworkVariable
    {
        unsafe private void DisposeCPP()
        {
            if (m_pNvBase != null)
            {
                GSLonInterfaceExWrapper.Delete(m_pNvBase);
                m_pNvBase = null;
            }
        }
    }
}
