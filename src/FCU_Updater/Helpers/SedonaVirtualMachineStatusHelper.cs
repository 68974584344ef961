/*
 * Turns a numeric virtual-machine status into display text. Zero and the negative values have enum
 * names, while positive error codes appear only as literals in the switch. EMPTY_STRING yields an
 * empty string, and NOT_AVAILABLE yields N/A.
 */
namespace FCU_Updater.Helpers
{
    class SedonaVirtualMachineStatusHelper
    {
        public enum SvmStatus
        {
            EMPTY_STRING = -3,
            NOT_AVAILABLE = -2,
            UNKNOWN = -1,
            OK = 0
        }

        /// <summary>
        /// The listed codes are sparse: 13 to 39, 55 to 59 and 62 to 99, for example, are absent
        /// and fall to the default. For example, 52 gives INVALID APP END MARKER, while 30 gives
        /// UNKNOWN.
        /// </summary>
        public static string GetSvmStatusFromValue(int value)
        {
            switch (value)
            {
                case (int)SvmStatus.EMPTY_STRING: return string.Empty;
                case (int)SvmStatus.NOT_AVAILABLE: return "N/A";
                case (int)SvmStatus.UNKNOWN: return "UNKNOWN";
                case (int)SvmStatus.OK: return "OK";
                case 1: return "MALLOC IMAGE";
                case 2: return "MALLOC STACK";
                case 3: return "MALLOC STATIC DATA";
                case 4: return "INPUT FILE NOT FOUND";
                case 5: return "CANNOT READ INPUT FILE";
                case 6: return "BAD IMAGE MAGIC";
                case 7: return "BAD IMAGE VERSION";
                case 8: return "BAD IMAGE BLOCK SIZE";
                case 9: return "BAD IMAGE REF SIZE";
                case 10: return "BAD IMAGE CODE SIZE";
                case 11: return "UNKNOWN OPCODE";
                case 12: return "MISSING NATIVE";
                case 40: return "INVALID ARGS";
                case 41: return "CANNOT INIT APP";
                case 42: return "CANNOT OPEN FILE";
                case 43: return "INVALID MAGIC";
                case 44: return "INVALID VERSION";
                case 45: return "INVALID SCHEMA";
                case 46: return "UNEXPECTED EOF";
                case 47: return "INVALID KIT ID";
                case 48: return "INVALID TYPE ID";
                case 49: return "CANNOT MALLOC";
                case 50: return "CANNOT INSERT";
                case 51: return "CANNOT LOAD LINK";
                case 52: return "INVALID APP END MARKER";
                case 53: return "NO PLATFORM SERVICE";
                case 54: return "BAD PLATFORM SERVICE";
                case 60: return "INVALID COMP END MARKER";
                case 61: return "NAME TOO LONG";
                case 100: return "NULL POINTER";
                case 101: return "STACK OVERFLOW";
                case 102: return "INVALID METHOD PARAMS";
                case 253: return "YIELD";
                case 254: return "RESTART";
                case 255: return "HIBERNATE";
                case 65535: return "INITALIZING";
                // Any unlisted value returns the same text as UNKNOWN (-1), so the string alone
                // cannot tell them apart.
                default: return "UNKNOWN";
            }
        }
    }
}
