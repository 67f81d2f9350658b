using System;
using System.Runtime.InteropServices;

namespace Seldarel.Ralmeza.NeuronStructs
{
  public partial class CServicePinMsg
  {
    /// <summary>
    /// The Neuron ID as 12 hex digits.
    /// </summary>
    public unsafe String NeuronID {
      get { return GSLonInterfaceExWrapper.ToHex(m_service_pin->m_NeuronId, 6); }
    }

    /// <summary>
    /// The program ID as 16 hex digits.
    /// </summary>
    public unsafe String ProgramID {
      get { return GSLonInterfaceExWrapper.ToHex(m_service_pin->m_ProgramId, 8); }
    }
  }

  public partial class CWinkResponse
  {
    public unsafe String NeuronID {
      get { return GSLonInterfaceExWrapper.ToHex(m_response->m_NeuronId, 6); }
    }

    public unsafe String ProgramID {
      get { return GSLonInterfaceExWrapper.ToHex(m_response->m_ProgramId, 8); }
    }
  }

  public partial class CUpdateKeyRequest
  {
    /// <summary>
    /// The six key bytes as 12 hex digits.
    /// </summary>
    public unsafe String AuthenticationKey {
      get { return GSLonInterfaceExWrapper.ToHex(m_request->m_key, 6); }
    }
  }

  public partial class CAddressTableEntry
  {
    /// <summary>
    /// An unbound entry: all five bytes zero.
    /// </summary>
    public unsafe CAddressTableEntry() {
      m_addr_struct = (addr_struct*)Marshal.AllocHGlobal(5);
      *m_addr_struct = new addr_struct();
    }
  }
}
