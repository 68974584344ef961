/*
 * Supplies fixed transport settings through one shared instance. Each property returns a constant
 * and has no setter, so every caller of Instance reads the same values and nothing can change them
 * at run time.
 */
namespace FCU_Updater.Classes
{
    public sealed class BacnetProtocolTransportProperties
    {
        private static readonly BacnetProtocolTransportProperties _instance = new BacnetProtocolTransportProperties();

        public byte MaxMasterValue
        {
            get
            {
                return 127;
            }
        }

        public byte MaxInfoFramesValue
        {
            get
            {
                return 1;
            }
        }

        public int TimeoutValue
        {
            get
            {
                return 2000;
            }
        }

        public int Retries
        {
            get
            {
                return 5;
            }
        }

        public byte ProposedWindowSize
        {
            get
            {
                return 20;
            }
        }

        public byte SegmentsMax
        {
            get
            {
                return 65;
            }
        }

        public static BacnetProtocolTransportProperties Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// Being private, this constructor leaves the object built by the static field initializer
        /// as the only instance.
        /// </summary>
        private BacnetProtocolTransportProperties()
        {
        }
    }
}
