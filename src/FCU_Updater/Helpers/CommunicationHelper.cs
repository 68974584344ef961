/*
 * Names the integer codes for special device commands; every value has 0xFF as its low byte.
 */
namespace FCU_Updater.Helpers
{
    class CommunicationHelper
    {
        public enum SpecialCommands
        {
            RESET_DEVICE = 0x1FF,
            RELOAD_SETTINGS = 0x2FF,
            DEFAULT_SETTINGS = 0x3FF,
            BOOTLOADER = 0x4FF,
            SAVE_APPLICATION = 0x5FF
        }
    }
}
