/*
 * Groups fixed values into nested classes: one set of integer codes, one text constant and one set
 * of error messages. Nothing here holds state or runs logic; other code reads the values by name,
 * and because they are const, C# copies them into each caller at compile time.
 */
using System.Windows.Forms;

namespace MivaFen.Inspector
{
    class ConfigSite
    {
        /// <summary>
        /// Codes run 1 to 9, 17 to 19 and 21 to 30, leaving 10 to 16 and 20 unused. Each value
        /// appears once, so a switch over these codes has no duplicate labels.
        /// </summary>
        internal class ToolboxDesigner
        {
            internal const int lineAvailable = 1;
            internal const int managerInitialized = 2;
            internal const int activeMessage = 3;
            internal const int lastPropStore = 4;
            internal const int childVariable = 5;
            internal const int messageCollection = 6;
            internal const int activeManager = 7;
            internal const int addressAvailable = 8;
            internal const int lockMap = 9;
            internal const int rootUri = 17;
            internal const int currentName = 18;
            internal const int categoryEnabled = 19;
            internal const int childAddress = 21;
            internal const int logHeader = 22;
            internal const int sessionEnabled = 23;
            internal const int dataHeader = 24;
            internal const int categorySet = 25;
            internal const int nextWrapper = 26;
            internal const int managerEnabled = 27;
            internal const int idAvailable = 28;
            internal const int rootWindow = 29;
        }

        internal class NetworkToken
        {
            internal const string lineAvailable = "MIVOZA.PDF Inspector";
        }

        /// <summary>
        /// Messages cover an empty key, malformed COS arrays or dictionaries in a value field, hex
        /// data with the wrong length or invalid characters, an unsupported image format and a file
        /// I/O error.
        /// </summary>
        internal class ClientStack
        {
            internal const string lineAvailable = "Key field is empty";
            internal const string managerInitialized = "Value field contains an invalid COS array";
            internal const string activeMessage = "Value field contains an invalid COS dictionary";
            internal const string lastPropStore = "Hex encoded data has incorrect length";
            internal const string childVariable = "Hex encoded data contains invalid characters";
            internal const string messageCollection = "Image format not supported";
            internal const string activeManager = "A file I/O error has occured";
        }
    }
}
