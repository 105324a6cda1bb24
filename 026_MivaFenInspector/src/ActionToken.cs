/*
 * Extends ImageInfo and fills the inherited variableCache after the base registration runs, using
 * values read through PaneManagerContextEditor. Entries sit in fixed-size blocks at evenly spaced
 * offsets, and each block becomes one ServerScope stored under a char key.
 */
using System.Collections.Generic;

namespace MivaFen.Inspector
{
    public class ActionToken : ImageInfo
    {
        internal const char lastSyncObject = 'ú';
        internal const char managerHandle = 'û';
        private const int FirstEntryToken = 1270925;
        private const int EntryTokenStride = 23;
        private const int EntryCount = 105;
        public ActionToken()
        {

        }
        public ActionToken(string lineAvailable)
            : base(lineAvailable)
        {

        }

        protected override void RegisterProcess()
        {
            base.RegisterProcess();
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1270921);
            activeLog = IconConverterContextEditor.NavigateXmlFile(54281);
            for (int entry = 0; entry < EntryCount; entry++)
            {
                // Each block holds key, code and size at offsets 0, 4 and 8, a data length at 12,
                // and the bytes from 16. For example, entry 1 starts at 1270948 and entry 104 at
                // 1273317.
                int token = FirstEntryToken + entry * EntryTokenStride;
                Dictionary<char, ServerScope> cache = this.variableCache;
                int key = PaneManagerContextEditor.SaveLine(token);
                int code = PaneManagerContextEditor.SaveLine(token + 4);
                int size = PaneManagerContextEditor.SaveLine(token + 8);
                byte[] data = new byte[PaneManagerContextEditor.SaveLine(token + 12)];
                PaneManagerContextEditor.ToggleDatabase(data, token + 16);
                // The indexer overwrites an existing key, so a later entry with a repeated key
                // replaces an earlier one.
                cache[(char)key] = new ServerScope((char)code, size, data);
            }
        }

        protected internal virtual string RegisterMenuItem()
        {
            return logAvailable;
        }
    }
}
