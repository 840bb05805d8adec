namespace MivoNia
{
    /// <summary>
    /// Value returned by CLinkInterface.GetLinkType.
    /// </summary>
    public enum LinkType
    {
        ATLINK = 0,
        J_LINK = 1
    }

    /// <summary>
    /// Link kinds compared with CLinkInterface.GetLinkType. Both probes are USB devices; no link of
    /// this program is a UART, so ENUM_LINK_TYPE_UART matches no link type.
    /// </summary>
    public enum CLinkLinkType
    {
        ENUM_LINK_TYPE_USB = 0,
        ENUM_LINK_TYPE_UART = 2
    }

    /// <summary>
    /// Sizes of ATLINK_GetATLinkDeviceList's name table: MAXHIDDEVICE slots of USERCODE_SIZE bytes
    /// (DeviceNameInfo holds 99 * 99 bytes).
    /// </summary>
    public static class ATLINKAPP
    {
        public const int USERCODE_SIZE = 99;
        public const int MAXHIDDEVICE = 99;
    }

    /// <summary>
    /// JlinkCommunication.IsAccessProtected returns either a FAP_CMD_RET or JLINK_ERR value; the
    /// numbers equal the protection levels callers expect (-1 unreadable, 0 none, 1, 2).
    /// </summary>
    public enum JLINK_ERR
    {
        ERROR_OTHER = -1
    }

    public enum FAP_CMD_RET
    {
        FAP_NOTPROTECTED = 0,
        FAP_PROTECTED = 1,
        FAP_DDISABLED = 2
    }

    /// <summary>
    /// Protection level passed to DisableAccessProtection that needs the unlock key sequence.
    /// </summary>
    public enum AT32ReadState
    {
        READSTATE_HLPROTECT = 2
    }

    /// <summary>
    /// ShareParameter.ResetMode 1 selects the hardware reset.
    /// </summary>
    public enum RESETMODE
    {
        RESETMODE_HW = 1
    }
}

namespace IxriDor_V2._0_2_4
{
    /// <summary>
    /// Transport of the AT-Link, as set by ATLINK_SetTransTypeRule and read by ATLINK_GetTransType.
    /// </summary>
    public static class ATLINK_TransType_define
    {
        public const byte ATLINK_TRANS_TYPE_HID = 0;
        public const byte ATLINK_TRANS_TYPE_WINUSB = 1;
    }
}
