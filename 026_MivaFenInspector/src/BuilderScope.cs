/*
 * Registers table-driven settings and a symbol map, then computes a check character from the
 * characters of logAvailable. RegisterProcess runs once the base registration has finished. It
 * reads every constant through PaneManagerContextEditor.SaveLine by integer token and fills
 * variableCache with IconHelper entries keyed by character. RebuildConnection reads the
 * syncObjectID flag that RegisterProcess sets, so its result depends on registration having run
 * first.
 */
namespace MivaFen.Inspector
{
    public class BuilderScope : VectorStream
    {

        #region Construction

        public BuilderScope()
        {
        }

        public BuilderScope(string lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion

        #region Overrides

        protected override void RegisterProcess()
        {
            // Base registration runs first, so the fields assigned below replace any values the
            // base set.
            base.RegisterProcess();

            // One table value is stored as a char in both timerEnabled and parentManager.
            parentManager = this.timerEnabled = (char)PaneManagerContextEditor.SaveLine(1293196);
            // Any nonzero table value turns syncObjectID on, which enables RebuildConnection.
            this.syncObjectID = PaneManagerContextEditor.SaveLine(1293200) != 0;
            this.activeLog = IconConverterContextEditor.NavigateXmlFile(54307);

            var versions = new int[PaneManagerContextEditor.SaveLine(1293204)];
            // The array is sized by one table value and then filled from the entries that start at
            // token 1293208.
            PaneManagerContextEditor.ToggleDatabase(versions, 1293208);
            this.versionInitialized = versions;

            // Each call reads one 22-token record, so the tokens step by 22, for example 1293221,
            // then 1293243.
            this.RegisterSymbol(1293221);
            this.RegisterSymbol(1293243);
            this.RegisterSymbol(1293265);
            this.RegisterSymbol(1293287);
            this.RegisterSymbol(1293309);
            this.RegisterSymbol(1293331);
            this.RegisterSymbol(1293353);
            this.RegisterSymbol(1293375);
            this.RegisterSymbol(1293397);
            this.RegisterSymbol(1293419);

            // The final record is built inline: its byte array gets one slot set, not a bulk fill.
            var key = PaneManagerContextEditor.SaveLine(1293441);
            var symbol = PaneManagerContextEditor.SaveLine(1293445);
            var weight = PaneManagerContextEditor.SaveLine(1293449);
            var data = new byte[PaneManagerContextEditor.SaveLine(1293453)];
            data[PaneManagerContextEditor.SaveLine(1293457)] = (byte)PaneManagerContextEditor.SaveLine(1293461);
            // Assigning by key means a later record with the same key replaces an earlier one.
            this.variableCache[(char)key] = new IconHelper((char)symbol, weight, data);
        }

        #endregion

        /// <summary>
        /// Reads one record as four consecutive ints at token, +4, +8 and +12, then fills the data
        /// bytes from token+16 onward.
        /// </summary>
        private void RegisterSymbol(int token)
        {
            var key = PaneManagerContextEditor.SaveLine(token);
            var symbol = PaneManagerContextEditor.SaveLine(token + 4);
            var weight = PaneManagerContextEditor.SaveLine(token + 8);
            var data = new byte[PaneManagerContextEditor.SaveLine(token + 12)];
            PaneManagerContextEditor.ToggleDatabase(data, token + 16);
            this.variableCache[(char)key] = new IconHelper((char)symbol, weight, data);
        }

        protected internal override char[] RebuildConnection()
        {

            // When the flag is off, no check character is produced and null is returned.
            if (this.syncObjectID)
            {
                var errorMessageTitle = new char[PaneManagerContextEditor.SaveLine(1293465)];
                var num = PaneManagerContextEditor.SaveLine(1293469);

                // The loop walks logAvailable backwards from an offset before its end, moving by a
                // table-defined step.
                for (var i = this.logAvailable.Length - PaneManagerContextEditor.SaveLine(1293473);
                    (i < PaneManagerContextEditor.SaveLine(1293485) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1293489);

                    i -= PaneManagerContextEditor.SaveLine(1293481))
                {
                    // Each character is shifted by a fixed table offset before it is added to the
                    // running total.
                    var c = this.logAvailable[i] - PaneManagerContextEditor.SaveLine(1293477);
                    num += c;
                }
                // If the remainder matches one table value, a fixed character is used. Otherwise
                // the character is computed from the remainder.
                if (num % PaneManagerContextEditor.SaveLine(1293493) == PaneManagerContextEditor.SaveLine(1293497))
                {
                    errorMessageTitle[PaneManagerContextEditor.SaveLine(1293501)] = (char)PaneManagerContextEditor.SaveLine(1293505);
                }
                else
                {
                    errorMessageTitle[PaneManagerContextEditor.SaveLine(1293509)] =
                        (char)(PaneManagerContextEditor.SaveLine(1293513) +
                               (PaneManagerContextEditor.SaveLine(1293517) - num % PaneManagerContextEditor.SaveLine(1293521)));
                }
                return errorMessageTitle;
            }
            return null;
        }

    }
}
