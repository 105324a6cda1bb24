using System;
using UIKit;

namespace MivaFen.Xamarin.iOS
{
    class PageDictionary : ComponentToken
    {
        /// <summary>
        /// Holds matched sequence positions; 64 is also the limit EnableAction enforces when the
        /// matched span grows.
        /// </summary>
        protected int[] parentQuery = new int[64];

        public PageDictionary() { }

        /// <summary>
        /// Returns null for any PrintDatabase value other than 1, 2 or 3.
        /// </summary>
        internal static PageDictionary ResolveReference(TeltanexSite sessionCount)
        {
            PageDictionary ActivatorList = null;

            switch (sessionCount.PrintDatabase)
            {
                case 1:
                    ActivatorList = new SolutionSite((XmlFileStack)(object)sessionCount);
                    break;
                case 2:
                    ActivatorList = new ConnectionTable((SymbolContext)(object)sessionCount);
                    break;
                case 3:
                    ActivatorList = new StubType((DiskList)(object)sessionCount);
                    break;
            }


            return ActivatorList;
        }

        protected bool DetachQueue(MenuItemInfo sessionCount, int activePath, int[] filterInitialized, int parentQuery, int optionsCollection, int parentFilter, int[] logToken, AddinTree urlSet)
        {
            // Only runs the match when OpenAddin is false, or when there is neither backtrack nor
            // lookahead context.
            if (sessionCount.OpenAddin == false || (optionsCollection == 0 && parentFilter == 0))
                return DialogConverter.SplitLine(sessionCount, activePath, filterInitialized, parentQuery, urlSet.FindClient, urlSet.OpenAddin);

            return false;
        }

        /// <summary>
        /// Matches input, then the glyphs before it, then the glyphs after it. On any failure it
        /// passes the reached span to PublishEditor or PrintToolbox and returns false; on success
        /// it applies the nested lookups.
        /// </summary>
        protected bool SplitLine(AssistantConverter sessionCount, int activePath, int[] filterInitialized, int parentQuery, int[] optionsCollection, int parentFilter, int[] logToken, int urlSet, int[] lastNames, AddinTree wrapper)
        {
            int convertorRouting = sessionCount.EnableAction.NavigateToolbar;
            int DashletIndex = 0;

            if (DialogConverter.BatchBuildReference(sessionCount, activePath, filterInitialized, parentQuery, wrapper.FindClient, wrapper.OpenAddin, ref DashletIndex, this.parentQuery, null))
            {
                convertorRouting = DashletIndex;

                // DashletIndex 0 means the input match gave no end position, which is treated as a
                // failure.
                if (DashletIndex == 0 || !BatchBuildReference(sessionCount, wrapper, logToken, urlSet, DashletIndex, ref convertorRouting))
                {
                    sessionCount.EnableAction.PublishEditor(sessionCount.EnableAction.NavigateToolbar, convertorRouting);

                    return false;
                }
            }
            else
            {
                sessionCount.EnableAction.PublishEditor(sessionCount.EnableAction.NavigateToolbar, convertorRouting);

                return false;
            }

            int lookaheadIndex = sessionCount.EnableAction.DisableTreeNode;

            if (!OpenAddin(sessionCount, wrapper, optionsCollection, parentFilter, ref lookaheadIndex))
            {
                sessionCount.EnableAction.PrintToolbox(lookaheadIndex, convertorRouting);
                return false;
            }

            sessionCount.EnableAction.InsertIcon(lookaheadIndex, convertorRouting);

            EnableAction(sessionCount, activePath + 1, this.parentQuery, lastNames, DashletIndex);

            return true;
        }

        protected virtual DialogConverter.ContextToken BatchBuildAction()
        {
            return null;
        }

        protected virtual DialogConverter.ContextToken LoadDialog()
        {
            return null;
        }

        protected virtual DialogConverter.ContextToken FindClient()
        {
            return null;
        }

        protected bool BatchBuildReference(AssistantConverter sessionCount, AddinTree activePath, int[] filterInitialized, int parentQuery, int optionsCollection, ref int parentFilter)
        {
            MemoryConverter templateReader = sessionCount.ViewDrive;
            // Backtrack matching reads backwards from the glyph before the start position.
            templateReader.NavigateNode(optionsCollection - 1);
            templateReader.OpenAddin(activePath.EnableForm, activePath.NavigateNode);
            templateReader.EnableForm(filterInitialized, 0);

            int[] activePathIndex = new int[1];

            for (int i = 0; i < parentQuery; i++)
            {
                if (!templateReader.ResolveReference(activePathIndex))
                {
                    parentFilter = activePathIndex[0];

                    return false;
                }
            }

            // Success reports one past the last backtrack glyph read, which PublishEditor uses as
            // the span.
            parentFilter = templateReader.LoadDialog + 1;

            return true;
        }

        protected virtual bool OpenAddin(AssistantConverter sessionCount, AddinTree activePath, int[] filterInitialized, int parentQuery, ref int optionsCollection)
        {
            MemoryConverter templateReader = sessionCount.ViewDrive;
            templateReader.NavigateNode(sessionCount.EnableAction.CleanConfig);
            templateReader.OpenAddin(activePath.BatchBuildAction, activePath.LoadDialog);
            templateReader.EnableForm(filterInitialized, 0);

            int[] activePathIndex = new int[1];

            for (int i = 0; i < parentQuery; i++)
            {
                if (!templateReader.DetachQueue(activePathIndex))
                {
                    optionsCollection = activePathIndex[0];

                    return false;
                }
            }

            optionsCollection = templateReader.LoadDialog;

            return true;
        }

        /// <summary>
        /// Runs the nested lookups, given as pairs of sequence index and lookup index in the low 16
        /// bits. After each lookup that changes the glyph count, the stored match positions are
        /// shifted so later lookups hit the right glyphs.
        /// </summary>
        internal static void EnableAction(AssistantConverter sessionCount, int activePath, int[] filterInitialized, int[] parentQuery, int optionsCollection)
        {
            SymbolLayout c = sessionCount.EnableAction;

            int activeIndex = c.CleanConfig;
            int activeIndexAfterAction = activeIndex + optionsCollection - c.NavigateToolbar;
            int activeIndexAfterPostAction = activeIndex - c.NavigateToolbar;

            for (int i = 0; i < activePath; i++)
                filterInitialized[i] += activeIndexAfterPostAction;

            for (int i = 0; i < parentQuery.Length; i += 2)
            {
                int sessionCountIndex = parentQuery[i] & 0xffff;

                // Sequence indexes outside the matched span are skipped.
                if (sessionCountIndex >= activePath)
                    continue;

                int equalIndex = c.CleanConfig + c.ClearPackage;

                if (filterInitialized[sessionCountIndex] >= equalIndex)
                    continue;

                if (!c.NavigateDrive(filterInitialized[sessionCountIndex]))
                    break;

                if (!sessionCount.ChangeTemplate(parentQuery[i + 1] & 0xffff))
                    continue;

                // Net change in glyph count caused by this lookup; zero means no positions need
                // shifting.
                int equalDelta = c.CleanConfig + c.ClearPackage - equalIndex;

                if (equalDelta == 0)
                    continue;

                activeIndexAfterAction += equalDelta;

                // The end is never allowed to move before the position the lookup worked on, and
                // equalDelta is adjusted to match.
                if (activeIndexAfterAction < filterInitialized[sessionCountIndex])
                {
                    equalDelta += filterInitialized[sessionCountIndex] - activeIndexAfterAction;
                    activeIndexAfterAction = filterInitialized[sessionCountIndex];
                }

                var templateIndex = sessionCountIndex + 1;

                if (equalDelta > 0)
                {
                    // Growth past 64 entries would overflow the positions array, so processing
                    // stops.
                    if (equalDelta + activePath > 64)
                        break;
                }
                else
                {
                    // Shrinkage is limited to the entries after the lookup's position.
                    equalDelta = Math.Max(equalDelta, templateIndex - activePath);
                    templateIndex -= equalDelta;
                }

                // Moves the entries by equalDelta with an overlap-safe copy, forward or backward, so
                // no entry is overwritten before it is moved.
                Array.Copy(filterInitialized, templateIndex, filterInitialized, templateIndex + equalDelta, activePath - templateIndex);

                templateIndex += equalDelta;
                activePath += equalDelta;

                // Positions the lookup inserted are numbered one after another from its position.
                for (int j = sessionCountIndex + 1; j < templateIndex; j++)
                    filterInitialized[j] = filterInitialized[j - 1] + 1;

                for (; templateIndex < activePath; templateIndex++)
                    filterInitialized[templateIndex] += equalDelta;
            }

            bool eq1 = c.NavigateDrive(activeIndexAfterAction) == true;
        }

        internal class PaneTable : DialogConverter.ContextToken
        {
            RegistryOptions[] sessionCount;
            int[] activePath;

            internal PaneTable(RegistryOptions[] sessionCount)
            {
                this.sessionCount = sessionCount;
                activePath = new int[sessionCount.Length];
                for (int i = 0; i < activePath.Length; i++)
                    activePath[i] = i;
            }

            internal int[] AttachServer { get { return activePath; } }

            internal override bool UncheckTemplate(SelectionList sessionCount, int activePath, object filterInitialized)
            {
                return this.sessionCount[activePath].BatchBuildImage(sessionCount.NavigateEditor);
            }
        }

        internal class QueueContext : DialogConverter.ContextToken
        {
            internal QueueContext()
            {
            }

            internal override bool UncheckTemplate(SelectionList sessionCount, int activePath, object filterInitialized)
            {
                return ((ProjectTree)filterInitialized).OrderDatabase(sessionCount.NavigateEditor) == activePath;
            }
        }

        private enum PackageContext
        {
            sessionCount = 0,
            activePath = 1,
            filterInitialized = 2
        }
    }
}
