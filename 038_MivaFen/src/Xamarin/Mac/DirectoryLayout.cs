/*
 * Reads a fixed 14-byte header from the TextFileSet region at namesInitialized, and does it once,
 * in the constructor. The header fills the fields below: two values via ExtractStub at offsets 0
 * and 4, a value via ListDeployment at offset 8, two unsigned bytes, and two flags.
 */
namespace MivaFen.Xamarin.Mac
{
    internal sealed class DirectoryLayout : LineCollection
    {
        internal short rootMessage;
        internal short nextVariable;
        internal long captionID;
        internal bool lineToken;
        internal int parentOutput;
        internal bool address;
        internal long rootSession;
        static DirectoryLayout()
        {
            LineCollection.lineCount = 69686472;
        }
        internal DirectoryLayout(TextFileSet ListHelper, int MemberCompact) : base(ListHelper, MemberCompact)
        {
            AddPackage();
        }
        internal void AddPackage()
        {
            byte[] buffer = new byte[14];
            firstVersion.AddActivity(namesInitialized);
            firstVersion.ExtractIcon(buffer, 0, 14);
            captionID = DiskList.ExtractStub(buffer, 0);
            rootSession = DiskList.ExtractStub(buffer, 4);
            parentOutput = DiskList.ListDeployment(buffer, 8);
            rootMessage = (short)(buffer[10] & 255);
            nextVariable = (short)(buffer[11] & 255);
            // address is true only when byte 12 is zero, and lineToken is true only when byte 13
            // is exactly 1, so other nonzero values give false.
            address = buffer[12] == 0;
            lineToken = buffer[13] == 1;
        }
    }
}
