namespace MivaFen.Inspector
{
    #region  ActivityEditor
    public class ActivityEditor : SolutionEventArgs
    {
        #region  init (2)
        public ActivityEditor()
        {
        }

        public ActivityEditor(string lineAvailable)
        {
            CloseDockingPane = lineAvailable;
        }
        #endregion


        #region  Method (2)
        protected override void RegisterProcess()
        {
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1264449);
            parentManager = (char)PaneManagerContextEditor.SaveLine(1264453);
            activeLog = IconConverterContextEditor.NavigateXmlFile(53549);

            // Reads 18 entries whose records sit 24 apart in the table, starting at the first
            // index.
            for (int entry = 0; entry < 18; entry++)
                RegisterEntry(1264457 + entry * 24);
        }

        private void RegisterEntry(int tableIndex)
        {
            // Each record holds key, symbol, value and pattern length at offsets 0, 4, 8 and 12,
            // with the pattern bytes from offset 16.
            int key = PaneManagerContextEditor.SaveLine(tableIndex);
            int symbol = PaneManagerContextEditor.SaveLine(tableIndex + 4);
            int value = PaneManagerContextEditor.SaveLine(tableIndex + 8);
            byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(tableIndex + 12)];
            PaneManagerContextEditor.ToggleDatabase(pattern, tableIndex + 16);
            // A later entry with the same key replaces the earlier one.
            variableCache[(char)key] = new ServerScope((char)symbol, value, pattern);
        }
        #endregion
    }
    #endregion
}
