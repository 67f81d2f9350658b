using System;

namespace Seldarel.Ralmeza
{
  public partial class CDomain
  {
    /// <summary>
    /// The domain ID as hex digits, Length bytes of it; empty for a zero-length domain.
    /// </summary>
    public unsafe String DomainID {
      get { return GSLonInterfaceExWrapper.ToHex(m_pDom->m_Id, Math.Min((int)m_pDom->m_ucLen, 6)); }
    }
  }
}
