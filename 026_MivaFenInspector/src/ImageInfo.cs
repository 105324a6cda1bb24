/*
 * Computes one character from a string as a weighted sum over a character-to-value table inherited
 * from SolutionEventArgs. The constructors and RegisterProcess fill inherited fields from
 * PaneManagerContextEditor lookups. RebuildConnection reads the syncObjectID flag that
 * RegisterProcess sets and returns nothing when that flag is false.
 */
using System;

namespace MivaFen.Inspector
{
    public class ImageInfo
        : SolutionEventArgs
    {
        /// <summary>
        /// Chooses how the reduced sum becomes a character: either added to rootQuery as a code
        /// point, or mapped through ConnectAction.
        /// </summary>
        protected bool variableHandle;
        private int rootQuery;

        public ImageInfo()
        {
            // The chained assignment gives both inherited properties the same looked-up value.
            this.ChangePath.ReplaceComponent = this.ChangePath.AttachDrive = PaneManagerContextEditor.AttachDrive(1268481);
            this.variableHandle = PaneManagerContextEditor.SaveLine(1268489) != 0;
        }

        public ImageInfo(string lineAvailable)
            : this()
        {
            this.CloseDockingPane = lineAvailable;
        }

        protected override void RegisterProcess()
        {
            this.parentManager = (Char)PaneManagerContextEditor.SaveLine(1267693);
            this.activeLog = IconConverterContextEditor.NavigateXmlFile(53809);
            this.pathDisposed = PaneManagerContextEditor.AttachDrive(1267697);
            this.syncObjectID = PaneManagerContextEditor.SaveLine(1267705) != 0;
            this.currentPropStore = PaneManagerContextEditor.SaveLine(1267709) != 0;
        }

        /// <summary>
        /// Returns null when syncObjectID is false. Otherwise it returns a new array with the
        /// computed character at a looked-up index, and every other slot stays '\0'.
        /// </summary>
        protected internal override Char[] RebuildConnection()
        {
            if (this.syncObjectID)
            {
                string cache = this.ChangeMemory(this.logAvailable);

                // The sum starts from the table entry for timerEnabled. This indexer throws
                // KeyNotFoundException if that key is absent, while the loop below skips
                // characters that are not in the table.
                ServerScope variableAvailable = this.variableCache[this.timerEnabled];
                int textDoubleClick = variableAvailable.AttachDrive;

                for (int i = PaneManagerContextEditor.SaveLine(1267713); i < cache.Length; i += PaneManagerContextEditor.SaveLine(1267721))
                {
                    if (this.variableCache.ContainsKey(cache[i]))
                    {
                        // Each known character adds its table value times its position plus an
                        // offset, so a different order gives a different sum. With an offset of 1,
                        // values 3 at i=0 and 5 at i=1 add 3*1+5*2=13.
                        textDoubleClick += this.variableCache[cache[i]].AttachDrive * (i + PaneManagerContextEditor.SaveLine(1267717));
                    }
                }

                // A negative sum gives a negative remainder here, because C# % keeps the sign of
                // the dividend.
                textDoubleClick = textDoubleClick % PaneManagerContextEditor.SaveLine(1267725);

                Char paneDockStyle = (Char)PaneManagerContextEditor.SaveLine(1267729);

                if (this.variableHandle)
                {
                    paneDockStyle = (Char)(textDoubleClick + this.rootQuery);
                }
                else
                {
                    paneDockStyle = this.ConnectAction(textDoubleClick);
                }

                Char[] queryUserId = new Char[PaneManagerContextEditor.SaveLine(1267733)];
                queryUserId[PaneManagerContextEditor.SaveLine(1267737)] = paneDockStyle;

                return queryUserId;
            }
            else
            {
                return null;
            }
        }

        private Char RemoveSelection(Char lineAvailable)
        {
            while (this.variableCache.ContainsKey(lineAvailable))
            {
                lineAvailable = (Char)(lineAvailable + PaneManagerContextEditor.SaveLine(1268477));
            }

            return lineAvailable;
        }
    }
}
