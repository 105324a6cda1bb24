/*
 * Holds eight bytes that the constructor stores in private fields, and nothing ever reassigns
 * them, so an instance does not change after creation. Eight of the read-only properties each
 * return one stored byte, following the constructor's order. DisconnectPartition derives a ninth
 * value from the first three stored bytes.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class StreamInvoker
    {
        private byte firstByte;
        private byte secondByte;
        private byte thirdByte;
        private byte fourthByte;
        private byte fifthByte;
        private byte sixthByte;
        private byte seventhByte;
        private byte eighthByte;

        public StreamInvoker(byte firstByte, byte secondByte, byte thirdByte, byte fourthByte, byte fifthByte, byte sixthByte, byte seventhByte, byte eighthByte)
        {
            this.firstByte = firstByte;
            this.secondByte = secondByte;
            this.thirdByte = thirdByte;
            this.fourthByte = fourthByte;
            this.fifthByte = fifthByte;
            this.sixthByte = sixthByte;
            this.seventhByte = seventhByte;
            this.eighthByte = eighthByte;
        }

        public byte SearchDeployment
        {
            get
            {
                return firstByte;
            }
        }

        public byte ClonePackage
        {
            get
            {
                return secondByte;
            }
        }
        public byte DisconnectPartition
        {
            get
            {
                // The product and difference are computed as int, and in the default unchecked
                // context the cast keeps only the low eight bits. So 20*13-4 = 256 gives 0, and
                // 1*2-3 = -1 gives 255.
                return (byte)(firstByte*secondByte-thirdByte);
            }
        }
        public byte DisposeMenuItem
        {
            get
            {
                return thirdByte;
            }
        }
        public byte ProcessBookmark
        {
            get
            {
                return fourthByte;
            }
        }
        public byte PublishIcon
        {
            get
            {
                return fifthByte;
            }
        }
        public byte InsertResource
        {
            get
            {
                return sixthByte;
            }
        }
        public byte SplitVector
        {
            get
            {
                return seventhByte;
            }
        }
        public byte OrderBuilder
        {
            get
            {
                return eighthByte;
            }
        }
    }
}
