namespace MivaFen.Inspector
{
    public class DockingPaneScope : StubEventArgs
    {
        #region Constructors (1) 

        public DockingPaneScope()
        {
        }
        public DockingPaneScope(string firstContainer)
            : base(firstContainer)
        {
        }

        #endregion Constructors 

        #region Methods (4) 

        // Protected Methods (2) 

        protected override void CopyAssembly()
        {
            base.CopyAssembly();
            activeReason = syncObject = (char)PaneScopeAspectDesigner.HideSolution(1293055);
            fontMap = PaneScopeAspectDesigner.HideSolution(1293059) != 0;
            currentManager = ImageOptionsAspectDesigner.BuildDomain(53997);
            int[] caption = new int[PaneScopeAspectDesigner.HideSolution(1293063)];
            caption[PaneScopeAspectDesigner.HideSolution(1293067)] = PaneScopeAspectDesigner.HideSolution(1293071);
            caption[PaneScopeAspectDesigner.HideSolution(1293075)] = PaneScopeAspectDesigner.HideSolution(1293079);
            firstCaption = caption;
            AddToken(1293083, 1293087, 1293091, 1293095, 1293099);
            AddToken(1293105, 1293109, 1293113, 1293117, 1293121);
            AddToken(1293127, 1293131, 1293135, 1293139, 1293143);
            AddToken(1293149, 1293153, 1293157, 1293161, 1293165);
            AddToken(1293171, 1293175, 1293179, 1293183, 1293187);
            AddToken(1293193, 1293197, 1293201, 1293205, 1293209);
            AddToken(1293215, 1293219, 1293223, 1293227, 1293231);
            AddToken(1293237, 1293241, 1293245, 1293249, 1293253);
            AddToken(1293259, 1293263, 1293267, 1293271, 1293275);
            AddToken(1293281, 1293285, 1293289, 1293293, 1293297);
            AddSingleToken(1293303, 1293307, 1293311, 1293315, 1293319, 1293323);
        }

        protected internal override char[] SplitTeltanex()
        {
            if (fontMap)
            {
                char[] changedStr = new char[PaneScopeAspectDesigner.HideSolution(1293327)];
                int sum = PaneScopeAspectDesigner.HideSolution(1293331);
                for (int i = versionMap.Length - PaneScopeAspectDesigner.HideSolution(1293335); (i < PaneScopeAspectDesigner.HideSolution(1293347) ? 1 : 0) == PaneScopeAspectDesigner.HideSolution(1293351); i -= PaneScopeAspectDesigner.HideSolution(1293343))
                {
                    int digit = versionMap[i] - PaneScopeAspectDesigner.HideSolution(1293339);
                    sum += digit;
                }
                if (sum % PaneScopeAspectDesigner.HideSolution(1293355) == PaneScopeAspectDesigner.HideSolution(1293359))
                    changedStr[PaneScopeAspectDesigner.HideSolution(1293363)] = (char)PaneScopeAspectDesigner.HideSolution(1293367);
                else
                    changedStr[PaneScopeAspectDesigner.HideSolution(1293371)] = (char)(PaneScopeAspectDesigner.HideSolution(1293375) + (PaneScopeAspectDesigner.HideSolution(1293379) - sum % PaneScopeAspectDesigner.HideSolution(1293383)));
                return changedStr;
            }
            else
                return null;
        }

        // Private Methods (2) 

        private void AddToken(int keyId, int symbolId, int widthId, int lengthId, int patternId)
        {
            char key = (char)PaneScopeAspectDesigner.HideSolution(keyId);
            char symbol = (char)PaneScopeAspectDesigner.HideSolution(symbolId);
            int width = PaneScopeAspectDesigner.HideSolution(widthId);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(lengthId)];
            PaneScopeAspectDesigner.SplitBookmark(pattern, patternId);
            previousVariable[key] = new OptionsToken(symbol, width, pattern);
        }

        private void AddSingleToken(int keyId, int symbolId, int widthId, int lengthId, int indexId, int valueId)
        {
            char key = (char)PaneScopeAspectDesigner.HideSolution(keyId);
            char symbol = (char)PaneScopeAspectDesigner.HideSolution(symbolId);
            int width = PaneScopeAspectDesigner.HideSolution(widthId);
            byte[] pattern = new byte[PaneScopeAspectDesigner.HideSolution(lengthId)];
            pattern[PaneScopeAspectDesigner.HideSolution(indexId)] = (byte)PaneScopeAspectDesigner.HideSolution(valueId);
            previousVariable[key] = new OptionsToken(symbol, width, pattern);
        }

        #endregion Methods 
    }
}
