/*
 * Holds one shared, mutable record of the open project's folder, name, serial port settings and
 * protocol; every reader of Instance sees the values last set, and none are validated here.
 */
namespace FCU_Updater.Classes
{
    public sealed class CurrentProject
    {
        private static readonly CurrentProject _instance = new CurrentProject();

        public string ProjectFolder { get; set; }

        public string ProjectName { get; set; }

        public string ComPort { get; set; }

        public uint Baudrate { get; set; }

        public string ParityBits { get; set; }

        public short SoftwareBacnetId { get; set; }

        public int Protocol { get; set; }

        public static CurrentProject Instance
        {
            get
            {
                return _instance;
            }
        }

        private CurrentProject()
        {
        }
    }
}
