/*
 * Plain record of unsigned and signed 16-bit fields plus one byte array, with no behaviour; the
 * empty constructor leaves every number at zero and nextLine null.
 */
namespace MivaFen.Uwp
{
    internal class ActivityDesigner
    {
        internal ushort activeCategory;

        internal byte[] nextLine;

        internal ushort manager;

        internal ushort idToken;

        internal ushort userDataToken;

        internal ushort lastReason;

        internal short captionMap;

        internal short idAvailable;

        internal short managerHandle;

        internal short generatorHeader;

        internal short lockToken;

        internal short userDataLength;

        internal short captionLength;

        public ActivityDesigner()
        {
        }
    }
}
