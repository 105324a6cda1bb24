/*
 * Manages a lazily filled array of DriveTokenContextEditor records along with a set of counters.
 * The first call to managerInitialized allocates the array and sets logHeader, the bound used by
 * later resets; each later call resets the counters, drops categorySet and resets each existing
 * record below logHeader. lineAvailable hands out records on demand, creating one the first time a
 * slot is asked for.
 */
namespace MivaFen.Inspector
{
    internal class SelectionFactoryContextEditor
    {

        private const uint BlockSize = 8192u;
        public const uint @oe = 10u;
        public DriveTokenContextEditor[] @activeMessage;
        public DiskScopeContextEditor[] @lastPropStore;
        public int @childVariable;
        public int @messageCollection;
        public int @activeManager;
        public int @addressAvailable;
        public uint @lockMap;
        public uint @rootUri;
        public uint @currentName;
        public uint @categoryEnabled;
        public uint @childAddress;
        public uint @logHeader;
        public uint @sessionEnabled;
        public uint @dataHeader;
        public int[] @categorySet;

        /// <summary>
        /// Returns the record at the given slot, creating and storing it on first access so later
        /// calls get the same instance; the index must lie within the array, and managerInitialized
        /// must have run first or the array is null.
        /// </summary>
        public DriveTokenContextEditor lineAvailable(int @lineAvailable)
        {
            DriveTokenContextEditor codeChunk = @activeMessage[@lineAvailable];
            if (codeChunk == null)
            {
                codeChunk = new DriveTokenContextEditor();
                @activeMessage[@lineAvailable] = codeChunk;
            }
            return codeChunk;
        }

        public void @managerInitialized()
        {
            // The first call only allocates, so the counters keep their default of zero until a
            // later call resets them.
            if (@activeMessage == null)
            {
                @activeMessage = new DriveTokenContextEditor[PaneManagerContextEditor.SaveLine(2725427)];
                @logHeader = (uint)PaneManagerContextEditor.SaveLine(2725431);
            }
            else
            {
                @childVariable = PaneManagerContextEditor.SaveLine(2725435);
                @messageCollection = PaneManagerContextEditor.SaveLine(2725439);
                @activeManager = PaneManagerContextEditor.SaveLine(2725443);
                @addressAvailable = PaneManagerContextEditor.SaveLine(2725447);
                @lockMap = (uint)PaneManagerContextEditor.SaveLine(2725451);
                @rootUri = (uint)PaneManagerContextEditor.SaveLine(2725455);
                @currentName = (uint)PaneManagerContextEditor.SaveLine(2725459);
                @categoryEnabled = (uint)PaneManagerContextEditor.SaveLine(2725463);
                @childAddress = (uint)PaneManagerContextEditor.SaveLine(2725467);
                @sessionEnabled = (uint)PaneManagerContextEditor.SaveLine(2725471);
                @categorySet = null;
                // Slots never requested through lineAvailable are still null and are skipped, so
                // only records already handed out get reset; logHeader must not exceed the array
                // length.
                for (uint index = (uint)PaneManagerContextEditor.SaveLine(2725475); index < @logHeader; index += (uint)PaneManagerContextEditor.SaveLine(2725479))
                {
                    DriveTokenContextEditor codeChunk = @activeMessage[(int)index];
                    if (codeChunk != null)
                        codeChunk.@lineAvailable();
                }
            }
        }
    }
}
