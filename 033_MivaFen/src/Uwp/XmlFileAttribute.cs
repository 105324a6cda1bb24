/*
 * Walks the entries of a DialogList and, for each entry whose flag word matches the given mask,
 * uses a DiskTree's MenuStack to find a partner entry. It looks up a value for the pair in the
 * stored DeviceSet and adds it to the pair's PathScope placements. The constructor's bool decides
 * whether the value goes whole to the partner or is split across both entries.
 */
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Uwp;

namespace MivaFen.Uwp
{
    internal class XmlFileAttribute
    {
        /// <summary>
        /// Source of the pair values read through ConnectPartition.
        /// </summary>
        private DeviceSet keywordsToken;
        /// <summary>
        /// When true, the pair value is written whole to the partner and bit 8 of childUri is set;
        /// when false, it is split between both entries.
        /// </summary>
        private bool idInitialized;

        internal XmlFileAttribute(DeviceSet keywordsToken, bool idInitialized)
        {
            this.keywordsToken = keywordsToken;
            this.idInitialized = idInitialized;
        }

        internal void ResolveSymbol(OtfFont keywordsToken, DialogList idInitialized, int pathAvailable, bool handler)
        {
            idInitialized.ReplaceToolbar(0, -1);

            DiskTree tree = new DiskTree(1, keywordsToken, idInitialized, null);
            tree.QuotePlugin(pathAvailable, true);

            tree.UpdateControl(8);

            MenuStack stack = tree.QuoteMemory;

            // Chooses which PathScope fields receive the value, and whether CloseGroup or JoinFile
            // transforms it when handler is set.
            bool Opened = File.CopyAction(idInitialized.InsertPackage.idInitialized);
            int iGlyphCount2 = idInitialized.CopyPane;
            DatabaseManager[] aoArticulations2 = idInitialized.CheckNode;
            PathScope[] aoPlacements2 = idInitialized.PublishPlugin;

            int glyphIndex = 0;
            while (glyphIndex < iGlyphCount2)
            {
                // An entry whose IncreaseXmlFile shares no bit with pathAvailable is skipped.
                if ((aoArticulations2[glyphIndex].IncreaseXmlFile & pathAvailable) == 0)
                {
                    glyphIndex++;
                    continue;
                }

                stack.ProcessCondition(glyphIndex);

                int[] lig = new int[1];
                // With no partner found, the walk moves on by one entry.
                if (!stack.IncreaseXmlFile(lig))
                {
                    glyphIndex++;
                    continue;
                }

                int i = glyphIndex, idx = stack.ShowCommand;

                // A zero pair value leaves both placements and the list unchanged.
                short ReadyState = this.keywordsToken.ConnectPartition(aoArticulations2[i].DeleteGroup, aoArticulations2[idx].DeleteGroup);
                if (ReadyState != 0)
                {
                    if (Opened)
                    {
                        if (handler)
                        {
                            ReadyState = (short)keywordsToken.CloseGroup(ReadyState);
                        }

                        if (this.idInitialized)
                        {
                            aoPlacements2[idx].ProcessCondition = ReadyState;
                            idInitialized.childUri |= 8;
                        }
                        else
                        {
                            // The smaller half goes to the first entry: 7 gives xpad 3 and ypad 4,
                            // and -5 gives -3 and -2, because >> rounds toward negative infinity.
                            int xpad = ReadyState >> 1, ypad = ReadyState - xpad;

                            aoPlacements2[i].PrintActivity += xpad;
                            aoPlacements2[idx].PrintActivity += ypad;
                            aoPlacements2[idx].CopyAction += ypad;
                        }
                    }
                    else
                    {
                        if (handler)
                        {
                            ReadyState = (short)keywordsToken.JoinFile(ReadyState);
                        }

                        if (this.idInitialized)
                        {
                            aoPlacements2[idx].CopyAction = ReadyState;
                            idInitialized.childUri |= 8;
                        }
                        else
                        {
                            int xpad = ReadyState >> 1, ypad = ReadyState - xpad;

                            aoPlacements2[i].ViewSelection += xpad;
                            aoPlacements2[idx].ViewSelection += ypad;
                            aoPlacements2[idx].ProcessCondition += ypad;
                        }
                    }

                    // The range passed runs from the first entry to one past the partner.
                    idInitialized.DeployWindow(i, idx + 1);
                }

                // The walk resumes at the partner, so that entry can start the next pair.
                glyphIndex = stack.ShowCommand;
            }
        }
    }
}
