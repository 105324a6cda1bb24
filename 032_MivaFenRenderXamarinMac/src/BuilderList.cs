/*
 * Defines the integer command codes carried with path vertices and static tests on them. Every
 * test first clears bit 128, so that bit rides along without changing any answer. Codes 0 to 4 are
 * single values. A value of 15 in the low four bits matches the close record AddinHelper appends,
 * and bits 16, 32 and 64 are flags that the tests read or strip.
 */
using MivaFen.Graphics;
using MivaFen.Graphics.Colors;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    class BuilderList
    {
        internal const int lineInstance = 0;
        internal const int sessionMap = 1;
        internal const int versionInitialized = 2;
        internal const int messageLength = 3;

        internal const int uriCount = 4;
        internal const int firstCancel = 15;
        internal const int logInstance = 15;
        internal const int timerMap = 0;

        internal const int propStoreCollection = 16;
        internal const int managerAvailable = 32;

        internal const int nodeID = 64;
        internal const int childFilter = 128;
        internal const int dataID = 240;


        /// <summary>
        /// True for 1 through 14, the codes stored with a coordinate. Example: 79 &amp; ~128 = 79
        /// is not below 15, so a close record fails, as do 0 and 15.
        /// </summary>
        internal static bool DeployConfig(int command)
        {
            command &= ~BuilderList.childFilter;
            return (command >= BuilderList.sessionMap && command < BuilderList.firstCancel);
        }

        /// <summary>
        /// Same range but starting at 2, so 2 through 14.
        /// </summary>
        internal static bool EnableAspect(int command)
        {
            command &= ~BuilderList.childFilter;
            return (command >= BuilderList.versionInitialized && command < BuilderList.firstCancel);
        }

        internal static bool FormatClient(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.lineInstance); }
        internal static bool ResolveNetwork(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.sessionMap); }
        internal static bool ConnectWindow(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.versionInitialized); }
        internal static bool ConnectCommand(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.messageLength || command == BuilderList.uriCount); }
        internal static bool ReduceView(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.messageLength); }
        internal static bool ReplaceDevice(int command) { command &= ~BuilderList.childFilter; return (command == BuilderList.uriCount); }

        /// <summary>
        /// Looks only at the low four bits, so 15, 79 and 95 all pass.
        /// </summary>
        internal static bool FindImage(int command) { command &= ~BuilderList.childFilter; return ((command & BuilderList.firstCancel) == BuilderList.firstCancel); }
        /// <summary>
        /// Ignores bits 16 and 32 and then requires exactly 64 | 15; 79, 95 and 111 pass, while 15
        /// on its own does not.
        /// </summary>
        internal static bool FormatProcess(int command) { command &= ~BuilderList.childFilter; return ((command & ~(BuilderList.propStoreCollection | BuilderList.managerAvailable)) == (BuilderList.nodeID | BuilderList.firstCancel)); }
        /// <summary>
        /// True for 0, for 1, or for any code whose low four bits are 15.
        /// </summary>
        internal static bool CheckStream(int command) { command &= ~BuilderList.childFilter; return (FormatClient(command) || ResolveNetwork(command) || FindImage(command)); }
        internal static bool SearchConnection(int command) { command &= ~BuilderList.childFilter; return ((command & BuilderList.managerAvailable) != 0); }
        internal static bool CloneTeltanex(int command) { command &= ~BuilderList.childFilter; return ((command & BuilderList.propStoreCollection) != 0); }
        internal static bool PrintMenu(int command) { command &= ~BuilderList.childFilter; return ((command & (BuilderList.propStoreCollection | BuilderList.managerAvailable)) != 0); }
        internal static bool IncreaseStub(int command) { command &= ~BuilderList.childFilter; return ((command & BuilderList.nodeID) != 0); }

        /// <summary>
        /// Returns either 64 or 0; CommandLayout stores this as its closed flag.
        /// </summary>
        internal static int OrderDialog(int command) { command &= ~BuilderList.childFilter; return (command & BuilderList.nodeID); }
        internal static int ConnectAssembly(int command) { command &= ~BuilderList.childFilter; return (command & ~(BuilderList.propStoreCollection | BuilderList.managerAvailable)); }
        internal static int AttachEmulator(int command) { command &= ~BuilderList.childFilter; return (command & (BuilderList.propStoreCollection | BuilderList.managerAvailable)); }
        /// <summary>
        /// Replaces bits 16 and 32 with flags. Example: 95 with flags 32 becomes 79 | 32 = 111.
        /// </summary>
        internal static int ClearDeployment(int command, int flags) { command &= ~BuilderList.childFilter; return (ConnectAssembly(command) | flags); }
    }
}
