/*
 * Builds a context list whose setup pulls integer fields from PaneManagerContextEditor.SaveLine at
 * fixed offsets. RegisterProcess runs the base setup first, then reads a run of fixed-layout
 * records and stores each one as a ServerScope in variableCache under a char key. ChangeMemory
 * passes its input through unchanged.
 */
using System.Drawing.Drawing2D;

namespace MivaFen.Inspector
{
    public class ContextList : ImageInfo
    {
        internal const char generatorSet = 'ô';
        internal const char nextVariable = 'ü';
        internal const char managerHandle = 'û';

        /// <summary>
        /// With a stride of 23, the loop visits (1267661 - 1265269) / 23 + 1 = 105 offsets, and
        /// LastScopeOffset itself is the last one included.
        /// </summary>
        private const int FirstScopeOffset = 1265269;
        private const int LastScopeOffset = 1267661;
        private const int ScopeStride = 23;

        public ContextList()
        {
            // variableHandle is true for any nonzero value from SaveLine.
            variableHandle = PaneManagerContextEditor.SaveLine(1267685) != 0;
        }

        public ContextList(string lineAvailable)
            : base(lineAvailable)
        {
            variableHandle = PaneManagerContextEditor.SaveLine(1267689) != 0;
        }

        protected override void RegisterProcess()
        {
            base.RegisterProcess();
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1265265);
            activeLog = IconConverterContextEditor.NavigateXmlFile(53605);

            for (int offset = FirstScopeOffset; offset <= LastScopeOffset; offset += ScopeStride)
            {
                RegisterScope(offset);
            }
        }

        private void RegisterScope(int offset)
        {
            // Each record holds key, code, width and the data length at +0, +4, +8 and +12, with
            // the data bytes filled from +16.
            int key = PaneManagerContextEditor.SaveLine(offset);
            int code = PaneManagerContextEditor.SaveLine(offset + 4);
            int width = PaneManagerContextEditor.SaveLine(offset + 8);
            byte[] data = new byte[PaneManagerContextEditor.SaveLine(offset + 12)];
            PaneManagerContextEditor.ToggleDatabase(data, offset + 16);
            // Casting int to char keeps only the low 16 bits of key and code.
            variableCache[(char)key] = new ServerScope((char)code, width, data);
        }

        /// <summary>
        /// Returns the input unchanged.
        /// </summary>
        protected override string ChangeMemory(string lineAvailable)
        {
            return lineAvailable;
        }
    }
}
