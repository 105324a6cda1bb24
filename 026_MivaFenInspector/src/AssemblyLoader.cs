namespace MivaFen.Inspector
{
    #region  AssemblyLoaderEventArgs
    public class AssemblyLoader : SolutionEventArgs
    {
        #region  Construkturen (2)
        public AssemblyLoader()
        {
        }

        public AssemblyLoader(string lineAvailable) : base(lineAvailable)
        {
        }
        #endregion


        #region  Method (3)
        protected override void RegisterProcess()
        {
            timerEnabled = (char)PaneManagerContextEditor.SaveLine(1264889);
            parentManager = (char)PaneManagerContextEditor.SaveLine(1264893);
            activeLog = IconConverterContextEditor.NavigateXmlFile(53582);
            // A nonzero value turns on check characters; while it is false, RebuildConnection
            // returns null.
            syncObjectID = PaneManagerContextEditor.SaveLine(1264897) != 0;

            // Reads 12 entries whose records sit 22 apart, with the same field layout as in
            // ActivityEditor.
            for (int entry = 0; entry < 12; entry++)
                RegisterEntry(1264901 + entry * 22);
        }

        private void RegisterEntry(int tableIndex)
        {
            int key = PaneManagerContextEditor.SaveLine(tableIndex);
            int symbol = PaneManagerContextEditor.SaveLine(tableIndex + 4);
            int value = PaneManagerContextEditor.SaveLine(tableIndex + 8);
            byte[] pattern = new byte[PaneManagerContextEditor.SaveLine(tableIndex + 12)];
            PaneManagerContextEditor.ToggleDatabase(pattern, tableIndex + 16);
            variableCache[(char)key] = new ServerScope((char)symbol, value, pattern);
        }

        protected internal override char[] RebuildConnection()
        {

            if (syncObjectID)
            {
                char v = (char)PaneManagerContextEditor.SaveLine(1265165);
                char o = (char)PaneManagerContextEditor.SaveLine(1265169);
                int p = PaneManagerContextEditor.SaveLine(1265173);
                // Strings are immutable, so appending the first check character below changes only
                // this local copy and leaves logAvailable as it was.
                string portalIndex = logAvailable;
                int furnaceCache = portalIndex.Length;
                for (int methodData = PaneManagerContextEditor.SaveLine(1265177);
                methodData < furnaceCache;
                methodData += PaneManagerContextEditor.SaveLine(1265193))
                {
                    // The weight depends on the distance from the end of the text, taken modulo a
                    // cycle length. One result of the modulo is then swapped for another weight.
                    int o2 = (furnaceCache - methodData) %
                    PaneManagerContextEditor.SaveLine(1265181);
                    if (o2 == PaneManagerContextEditor.SaveLine(1265185))
                        o2 = PaneManagerContextEditor.SaveLine(1265189);
                    var intensity2 = variableCache[portalIndex[methodData]];
                    // An entry that is null adds nothing to the sum.
                    if (intensity2 != null)
                        p += intensity2.AttachDrive *
                        o2;
                }
                p = p % PaneManagerContextEditor.SaveLine(1265197);
                v = ConnectAction(p);
                // The first check character is appended only when it is above the threshold. Only
                // then does the second sum, computed over the new length, include it.
                if (v > PaneManagerContextEditor.SaveLine(1265201))
                    portalIndex += v.ToString();
                // Whether the second check character is computed depends on comparing the text
                // length, including any appended first check, against a limit.
                int isShort = portalIndex.Length < PaneManagerContextEditor.SaveLine(1265205) ? 1 : 0;
                if (isShort == PaneManagerContextEditor.SaveLine(1265209))
                {
                    // The sum is reset, so the second check does not carry over the first sum.
                    p = PaneManagerContextEditor.SaveLine(1265213);
                    furnaceCache = portalIndex.Length;
                    for (int methodData = PaneManagerContextEditor.SaveLine(1265217);
                    methodData < furnaceCache;
                    methodData += PaneManagerContextEditor.SaveLine(1265233))
                    {
                        int m2 = (furnaceCache - methodData) %
                        PaneManagerContextEditor.SaveLine(1265221);
                        if (m2 == PaneManagerContextEditor.SaveLine(1265225))
                            m2 = PaneManagerContextEditor.SaveLine(1265229);
                        var intensity5 = variableCache[portalIndex[methodData]];
                        if (intensity5 != null)
                            p += intensity5.AttachDrive *
                            m2;
                    }
                    p = p % PaneManagerContextEditor.SaveLine(1265237);
                    o = ConnectAction(p);
                }
                // The result array grows by one slot when the second check character is above the
                // threshold. It is written only in that case.
                int m = PaneManagerContextEditor.SaveLine(1265241);
                if (o > PaneManagerContextEditor.SaveLine(1265245))
                    m += PaneManagerContextEditor.SaveLine(1265249);
                char[] responsePortal = new char[m];
                responsePortal[PaneManagerContextEditor.SaveLine(1265253)] = v;
                if (o > PaneManagerContextEditor.SaveLine(1265257))
                    responsePortal[PaneManagerContextEditor.SaveLine(1265261)] = o;
                return responsePortal;
            }
            else
                return null;
        }
        #endregion
    }
    #endregion
}
