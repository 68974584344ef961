/*
 * Holds a fixed 2048-byte buffer and a length. The copy constructor copies all 2048 bytes into a
 * new array, so the copy shares no storage with the source.
 */
namespace FCU_Updater.Classes
{
    public class UsbData
    {
        public byte[] data;
        public int len;

        public UsbData()
        {
            this.data = new byte[2048];
        }

        public UsbData(UsbData obj)
        {
            this.data = new byte[2048];
            System.Array.Copy(obj.data, data, 2048);
            this.len = obj.len;
        }
    }
}
