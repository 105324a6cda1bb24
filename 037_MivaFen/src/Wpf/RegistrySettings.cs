/*
 * A shaped line element: the constructor rewrites the text, splits its code points into
 * directional runs, groups them into MenuList runs and shapes each into a GroupAttribute with
 * ClientType. runs and shapedRuns are parallel lists where index i pairs a run with its shaping,
 * and every method adds or removes from both together. RemoveStream breaks each shaped run into
 * per-piece MenuItemCollection elements labelled with the run's words, SearchGroup and HideCommand
 * trim single-entry runs at either end, and SplitAddin reports the scaled width.
 */
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Graphics.Text;

namespace MivaFen.Wpf
{
    internal class RegistrySettings : ContextEventArgs
    {
        #region Fields

        private readonly List<MenuList> runs;
        private List<GroupAttribute> shapedRuns;

        #endregion Fields

        #region Constructors

        internal RegistrySettings(string text, PdfFont font, PdfTextDirection direction) :
            base(text, font)
        {
            childName = direction;

            // The three replacements run in order, so text produced by one can be matched by a
            // later one.
            var replStr = text.Replace(ReferenceConverter.ShowStub(81716), ReferenceConverter.ShowStub(24582)).Replace(ReferenceConverter.ShowStub(71733), "").Replace(ReferenceConverter.ShowStub(25062), ReferenceConverter.ShowStub(81721));

            List<NetworkDesigner> splits = null;

            int[] characters = NodeContext.ConnectPath(replStr);

            // When ActivatorSite.ShowStub rejects the code points, the else branch below wraps all
            // of them in one left-to-right split.
            if (ActivatorSite.ShowStub(characters))
            {
                // ComponentService.CleanPath gets 1 for right-to-left and 0 otherwise.
                var category = ComponentService.CleanPath(characters, (ToolbarToken)(direction == PdfTextDirection.RightToLeft ? 1 : 0));
                var subInstance = ActivatorSite.SortImage(category);
                splits = ActivatorSite.ConnectPath(category, direction);
            }
            else
            {
                var defSplit = new NetworkDesigner();
                defSplit.parentAddress = PdfTextDirection.LeftToRight;
                defSplit.syncObjectLength = characters;
                splits = new List<NetworkDesigner>();
                splits.Add(defSplit);
            }

            var fnt = (PdfUnicodeTrueTypeFont)font;
            this.shapedRuns = new List<GroupAttribute>();
            var cProv = new ClientType();

            // Shaping runs in the same order as runs, which keeps index i of both lists paired.
            this.runs = GroupTree.PrintForm(splits);
            for (int i = 0; i < this.runs.Count; ++i)
            {
                GroupAttribute mach = cProv.PrintForm(this.runs[i].ConnectPath, fnt, this.runs[i].SortImage.currentManager, this.runs[i].SortImage.FindVector);
                this.shapedRuns.Add(mach);
            }
            // Kind WindowToken.syncObjectLength, set after shaping.
            syncObjectLength = WindowToken.syncObjectLength;
        }

        #endregion Constructors

        #region Methods

        internal override List<ContextEventArgs> RemoveStream()
        {
            var keywords = new List<ContextEventArgs>();

            for (int i = 0; i < runs.Count; ++i)
            {
                List<GroupAttribute> currentManagerList = shapedRuns[i].CleanServer();

                MenuList syncList = runs[i];
                string[] syncListMatch = syncList.FindVector();

                // Words of runs marked CommandScope.parentAddress are reversed to match the order
                // of the shaped pieces.
                if (syncList.SortImage.currentManager == CommandScope.parentAddress)
                {
                    var reversed = new string[syncListMatch.Length];
                    for (int j = syncListMatch.Length - 1; j >= 0; --j)
                    {
                        reversed[syncListMatch.Length - j - 1] = syncListMatch[j];
                    }
                    syncListMatch = reversed;
                }

                int idx = 0;

                for (int j = 0; j < currentManagerList.Count; ++j)
                {
                    MenuItemCollection comp;
                    // Pieces flagged ConnectVector get a fixed text chosen by whether their first
                    // code is 32 and do not use a word; kind 0 for 32 makes HideSolution true,
                    // which lets ConditionSettings place extra spacing there.
                    if (currentManagerList[j].ConnectVector)
                    {
                        string actText;
                        if (currentManagerList[j].RemoveStream[0] == 32)
                        {
                            actText = ReferenceConverter.ShowStub(18305);
                        }
                        else
                        {
                            actText = ReferenceConverter.ShowStub(24582);
                        }
                        comp = new MenuItemCollection(actText, currentManagerList[j], rootGenerator);
                        comp.CleanServer = (WindowToken)(currentManagerList[j].RemoveStream[0] == 32 ? 0 : 1);
                    }
                    else
                    {
                        // Every other piece takes the next word in order; fewer words than such
                        // pieces throws IndexOutOfRangeException.
                        comp = new MenuItemCollection(syncListMatch[idx], currentManagerList[j], rootGenerator);
                        ++idx;
                    }
                    // Left-to-right only for runs marked CommandScope.currentManager; every other
                    // value gives right-to-left.
                    comp.OpenStream = syncList.SortImage.currentManager == CommandScope.currentManager ? PdfTextDirection.LeftToRight : PdfTextDirection.RightToLeft;
                    keywords.Add(comp);
                }
            }
            return keywords;
        }

        /// <summary>
        /// Drops leading runs whose shaped data holds exactly one entry that is nonzero, stopping
        /// at the first other run; characters is not read.
        /// </summary>
        internal override void SearchGroup(char[] characters)
        {
            while (this.shapedRuns.Count > 0)
            {
                if (this.shapedRuns[0].RemoveStream.Length != 1)
                {
                    break;
                }

                if (this.shapedRuns[0].RemoveStream[0] == 0)
                {
                    break;
                }

                this.shapedRuns.RemoveAt(0);
                this.runs.RemoveAt(0);
            }
        }

        /// <summary>
        /// Mirror of SearchGroup for the trailing end; characters is not read.
        /// </summary>
        internal override void HideCommand(char[] characters)
        {
            while (this.shapedRuns.Count > 0)
            {
                if (this.shapedRuns[this.shapedRuns.Count - 1].RemoveStream.Length != 1)
                {
                    break;
                }

                if (this.shapedRuns[this.shapedRuns.Count - 1].RemoveStream[0] == 0)
                {
                    break;
                }

                this.shapedRuns.RemoveAt(this.shapedRuns.Count - 1);
                this.runs.RemoveAt(this.runs.Count - 1);
            }
        }

        /// <summary>
        /// includeOffsets is ignored. Example: 2048 units, summed widths 1024, size 10 and
        /// HorizontalScaling 100 give 1024 * 1000 / 2048 = 500, then 500 * 10 / 1000 = 5, and 5 *
        /// 100 / 100 = 5.
        /// </summary>
        internal override double SplitAddin(bool includeOffsets)
        {
            double result = 0;

            var fnt = (PdfUnicodeTrueTypeFont)this.rootGenerator;
            double rat = 1000.0 / fnt.AttachBuilder;

            for (int i = 0; i < shapedRuns.Count; ++i)
            {
                result += shapedRuns[i].ShowIcon;
            }
            return result * rat * rootGenerator.Size / 1000 * rootGenerator.HorizontalScaling / 100;
        }

        #endregion Methods
    }
}
