/*
 * Enum members without an initializer count up from 0, so a raw field byte of 0 casts to the first
 * member; for example, a Read memory payload starting with 00 shows Mode: Absolute.
 */
namespace Seldarel.Ralmeza.NeuronStructs
{
    // Values of the fields that the network management structs cast to these types.

    public enum RW_ModeEnum
    {
        Absolute,
        Read_only_relative,
        Config_relative,
        Statistics_relative
    }

    public enum QueryID_SelectorEnum
    {
        Unconfigured,
        Selected,
        Selected_unconfigured
    }

    public enum ChangeNodeModeEnum
    {
        Application_offline,
        Application_online,
        Reset,
        Change_state
    }

    public enum NmWriteFormEnum
    {
        No_action,
        Checksum_recalc
    }

    public enum ResetCauseEnum
    {
        /// <summary>
        /// These values are not consecutive. A byte that is not listed casts to an unnamed value,
        /// which ToString shows as a number.
        /// </summary>
        Cleared = 0x00,
        Power_up = 0x01,
        External = 0x02,
        Watchdog = 0x0C,
        Software = 0x14
    }

    public enum ErrorLogEnum
    {
        No_error
    }

    public enum ModelNumEnum
    {
        Neuron_3150
    }

    public enum RtrAlgorithmEnum
    {
        Configd_rtr,
        Learning_rtr,
        Bridge,
        Repeater
    }

    public enum RtrModeEnum
    {
        Normal
    }
}
