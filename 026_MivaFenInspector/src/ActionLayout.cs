/*
 * Holds fixed values as constants in three nested classes: integer codes in Stub, a single display
 * string in DiskProvider, and validation and I/O error messages in AddinScope. ActionLayout itself
 * has no members besides these nested classes. Every value is a compile-time constant, so code
 * that reads these constants gets the value built into it.
 */
namespace MivaFen.Inspector
{
    internal class ActionLayout
    {
        internal class Stub
        {
            /// <summary>
            /// The codes run 1 to 9, 17 to 19 and 21 to 28. No constant in this class uses 10 to 16
            /// or 20, so a new code taken from those gaps does not collide with another code here.
            /// </summary>
            internal const int SearchKeyword = 1;
            internal const int ToggleSolution = 2;
            internal const int OpenResource = 3;
            internal const int DeploySelection = 4;
            internal const int BuildAspect = 5;
            internal const int ModifyKeyword = 6;
            internal const int RemoveAspect = 7;
            internal const int EditDisk = 8;
            internal const int RenameServer = 9;
            internal const int ShareServer = 17;
            internal const int TestDirectory = 18;
            internal const int OpenDirectory = 19;
            internal const int TestData = 21;
            internal const int StartServer = 22;
            internal const int StopServer = 23;
            internal const int ProcessServer = 24;
            internal const int BuildServer = 25;
            internal const int UnregisterServer = 26;
            internal const int SetupServer = 27;
            internal const int pagePath = 28;
        }

        internal class DiskProvider
        {
            internal const string ToggleSolution = "MIVOZA.PDF Inspector";
        }

        internal class AddinScope
        {
            /// <summary>
            /// Message texts, grouped so that every error string is kept in one class. The messages
            /// cover an empty key field, a value field that does not parse as a COS array or
            /// dictionary, hex data with a bad length or bad characters, an unsupported image
            /// format, and a file I/O failure.
            /// </summary>
            internal const string keyValue = "Key field is empty";

            internal const string valueValue = "Value field contains an invalid COS array";

            internal const string versionSpace = "Value field contains an invalid COS dictionary";

            internal const string checkSpace = "Hex encoded data has incorrect length";

            internal const string symbolBitmap = "Hex encoded data contains invalid characters";

            internal const string openSpace = "Image format not supported";

            internal const string bookmarkSpace = "A file I/O error has occured";
        }
    }
}
