namespace Seldarel.Ralmeza
{
    #region Public Members

    public enum GSLDVCODE
    {
        /// <summary>
        /// Positive codes mean the device was rejected as invalid or unavailable, and negative
        /// codes mean a failure while checking it; only 0 means success.
        /// </summary>
        GSLDV_OK =          0,	// no error
        GSLDV_INVALID =     1,	// not a valid LON device
        GSLDV_REJECT=    2,	// device is not available
        GSLDV_FAILURE =   -1,	// device found but not supported
        GSLDV_MEMORY =   -2,	// no dynamic memory available to check device
        GSLDV_NOTAVAIL = -3	// external service not available (CAN open error?)
    }

    public enum PDUMsgTypeEnum
    {
        APDU,
        UnsupportedNPDU,
        AuthChallenge,
        AuthReply,
        NetworkAdmin,
        Response
    }

    public enum AddressFormatEnum
    {
        BROADCAST,
        GROUP,
        SUBNET_NODE,
        GROUP_MEMBERS,
        NEURON_ID,
        UNKNOWN
    }

    public enum PDUFormatEnum
    {
        UNACKD_FORMAT,
        ACKD_FORMAT,
        REQ_FORMAT,
        RESP_FORMAT
    }

    #endregion

    #region NeuronAPI

    public enum EepromWriteEnum
    {
        UNPROTECTED_EEPROM_WRITE,
        EEPROM_WRITE,
        ERASE_FLASH
    }

    public enum MemoryRefreshWhichEnum
	{
		/// <summary>
		/// Order matters: Which in a memory refresh request is cast straight to this enum, so value
		/// 0 means bank 0.
		/// </summary>
		MEM_REFRESH_EEPROM_BANK0,
		MEM_REFRESH_EEPROM_BANK1,
		MEM_REFRESH_RAM,
		MEM_REFRESH_REGISTERS,
		MEM_REFRESH_PROCESSOR_MEM,
		MEM_REFRESH_INDIRECT_ADDRESS
	}

    #endregion

}

namespace Seldarel.Ralmeza.NeuronStructs
{
    public enum NodeStateEnum
	{
        /// <summary>
        /// Cast directly to the native node state in SetNodeState, so keep this order.
        /// </summary>
        UNCONFIGURED,		
        CONFIGURED,			
        DISABLED			
	}
}
