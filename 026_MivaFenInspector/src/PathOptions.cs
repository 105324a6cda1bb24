/*
 * Reads settings from PaneManagerContextEditor.SaveLine when constructed, and, once
 * RegisterProcess runs, fills variableCache from a fixed table of 105 records. ChangeMemory hands
 * its input back unchanged.
 */
namespace MivaFen.Inspector
{
    public class PathOptions : ImageInfo
    {
        internal const char generatorSet = 'ô';
        internal const char nextVariable = 'ü';
        internal const char lastSyncObject = 'ú';

        private const int FirstEntryOffset = 1268497;
        private const int EntryStride = 23;
        private const int EntryCount = 105;

        public PathOptions()
        {
            // Any nonzero stored value makes variableHandle true; the two constructors read
            // different positions.
            variableHandle = PaneManagerContextEditor.SaveLine(1270913) != 0;
        }

        public PathOptions(string lineAvailable) : base(lineAvailable)
        {
            variableHandle = PaneManagerContextEditor.SaveLine(1270917) != 0;
        }

        protected override void RegisterProcess()
        {
            // Base registration runs before this class sets its own fields and cache.
            base.RegisterProcess();
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1268493);
            activeLog = IconConverterContextEditor.NavigateXmlFile(54077);
            for (int index = 0; index < EntryCount; index++)
            {
                // Each record spans 23 positions, so index 2 starts at 1268497 + 46 = 1268543.
                int offset = FirstEntryOffset + index * EntryStride;
                int key = PaneManagerContextEditor.SaveLine(offset);
                int kind = PaneManagerContextEditor.SaveLine(offset + 4);
                int value = PaneManagerContextEditor.SaveLine(offset + 8);
                // The length stored at +12 sets the buffer size; ToggleDatabase then fills it from
                // +16.
                byte[] data = new byte[PaneManagerContextEditor.SaveLine(offset + 12)];
                PaneManagerContextEditor.ToggleDatabase(data, offset + 16);
                variableCache[(char)key] = new ServerScope((char)kind, value, data);
            }
        }

        protected override string ChangeMemory(string lineAvailable)
        {
            // Returns the argument as is, so null comes back as null.
            return lineAvailable;
        }
    }
}
