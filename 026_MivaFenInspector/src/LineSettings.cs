/*
 * Settings variant whose check character is a position-weighted sum of symbol weights, reduced by
 * a modulus. RegisterProcess sets the currentPropStore flag. ListXmlFile uses that flag to decide
 * whether to call RebuildConnection and append its character to the output text.
 */
namespace MivaFen.Inspector
{
    public class LineSettings : DatabaseTree
    {

        #region Construction

        public LineSettings()
        {
        }

        public LineSettings(string lineAvailable)
        {
            // The value goes through the CloseDockingPane property, not a base constructor.
            base.CloseDockingPane = lineAvailable;
        }

        #endregion

        #region Overrides

        protected override void RegisterProcess()
        {
            base.RegisterProcess();

            this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);
            var versions = new int[PaneManagerContextEditor.SaveLine(1293525)];
            versions[PaneManagerContextEditor.SaveLine(1293529)] = PaneManagerContextEditor.SaveLine(1293533);
            this.versionInitialized = versions;
            // currentPropStore gates the check-character step in ListXmlFile.
            this.currentPropStore = PaneManagerContextEditor.SaveLine(1293537) != 0;
        }

        protected internal override char[] RebuildConnection()
        {
            var timerArray = PaneManagerContextEditor.SaveLine(1293541);
            var colorBase = PaneManagerContextEditor.SaveLine(1293545);
            // Each converted character is looked up in variableCache, which the registration step
            // fills.
            var namestore = this.ChangeMemory(this.logAvailable);
            for (var point = PaneManagerContextEditor.SaveLine(1293549); point < namestore.Length; point += PaneManagerContextEditor.SaveLine(1293557))
            {
                var met = this.variableCache[namestore[point]];
                // Each symbol's AttachDrive is multiplied by a weight that grows by a fixed step
                // per position.
                timerArray += met.AttachDrive * colorBase;
                colorBase += PaneManagerContextEditor.SaveLine(1293553);
            }
            // The sum is reduced modulo a table value, then tested against another value before it
            // is mapped to a character.
            timerArray %= PaneManagerContextEditor.SaveLine(1293561);
            if ((timerArray == PaneManagerContextEditor.SaveLine(1293565) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1293569))
            {
                var iNewColor = this.ConnectAction(timerArray);
                // ConnectAction's character is returned only above a threshold, in a one-element
                // array.
                if (iNewColor > (uint)PaneManagerContextEditor.SaveLine(1293573))
                {
                    var result = new char[PaneManagerContextEditor.SaveLine(1293577)];
                    result[PaneManagerContextEditor.SaveLine(1293581)] = iNewColor;
                    return result;
                }
            }
            return null;
        }

        protected override string AttachSelection()
        {
            var msg = base.AttachSelection();
            // A fixed string is inserted at a table-given index into the base text.
            msg = msg.Insert(PaneManagerContextEditor.SaveLine(1293585), IconConverterContextEditor.NavigateXmlFile(41087));
            return msg;
        }

        protected override string ListXmlFile()
        {
            var c = (char)PaneManagerContextEditor.SaveLine(1293589);
            if (this.currentPropStore)
            {
                var num = this.RebuildConnection();
                if (num != null)
                {
                    // Only the first slot of the returned array is used. A null result keeps the
                    // default character.
                    c = num[PaneManagerContextEditor.SaveLine(1293593)];
                }
            }
            var text = IconConverterContextEditor.NavigateXmlFile(55103) + this.logAvailable;
            // The character is appended only when it is above the threshold.
            if (c > (uint)PaneManagerContextEditor.SaveLine(1293597))
            {
                text += c;
            }
            return text;
        }

        #endregion

    }
}
