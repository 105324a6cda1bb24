/*
 * Supplies shaping settings and per-glyph categories through overrides of CommandSet. JoinView and
 * CloneDatabase register features on the plan in a fixed order. ExitWindow splits one code into
 * two values, and QuoteCondition joins two codes into one; both have a few fixed exceptions and
 * otherwise defer to VectorService. NavigateOptions stores two category bytes on each glyph in the
 * buffer. The static predicates test the first byte against bit masks, and LineAttribute orders
 * glyphs by the second, so both depend on NavigateOptions having run on the buffer first.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ViewStream : CommandSet
    {
        #region constants

        /// <summary>
        /// The constants run from 0 to 16, with idCount equal to 17, which is also the number of
        /// entries in categoryList. firstCancel and namesLength both have the value 11.
        /// </summary>
        internal const int lineToken = 0;
        internal const int addressID = 1;
        internal const int wrapperCount = 2;
        internal const int cancelID = 3;
        internal const int fontDisposed = 4;
        internal const int fontToken = 5;
        internal const int currentNames = 6;
        internal const int urlDisposed = 7;
        internal const int rootWrapper = 8;
        internal const int optionsHandle = 9;
        internal const int handlerInitialized = 10;
        internal const int namesLength = 11;
        internal const int rootWindow = 12;
        internal const int activeWrapper = 13;
        internal const int managerDisposed = 14;
        internal const int rootNode = 15;
        internal const int cancelDisposed = 16;
        internal const int idCount = 17;
        internal const int firstCancel = 11;

        #endregion // constants

        #region fields

        /// <summary>
        /// Each entry pairs a tag from BookmarkSite.DeleteAddin (named in its trailing comment)
        /// with a set of FileOptions flags. JoinView registers entries in this order and splits
        /// them at index 11, so inserting or moving an entry changes which group it joins.
        /// </summary>
        internal static TemplateConverter[] categoryList = {
            new TemplateConverter(BookmarkSite.DeleteAddin(110u, 117u, 107u, 116u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable), // nukt
            new TemplateConverter(BookmarkSite.DeleteAddin(97u, 107u, 104u, 110u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),  // akhn
            new TemplateConverter(BookmarkSite.DeleteAddin(114u, 112u, 104u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                        // rphf
            new TemplateConverter(BookmarkSite.DeleteAddin(114u, 107u, 114u, 102u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable), // rkrf
            new TemplateConverter(BookmarkSite.DeleteAddin(112u, 114u, 101u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                        // pref
            new TemplateConverter(BookmarkSite.DeleteAddin(98u, 108u, 119u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                         // blwf
            new TemplateConverter(BookmarkSite.DeleteAddin(97u, 98u, 118u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                          // abvf
            new TemplateConverter(BookmarkSite.DeleteAddin(104u, 97u, 108u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                         // half
            new TemplateConverter(BookmarkSite.DeleteAddin(112u, 115u, 116u, 102u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                        // pstf
            new TemplateConverter(BookmarkSite.DeleteAddin(118u, 97u, 116u, 117u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),  // vatu
            new TemplateConverter(BookmarkSite.DeleteAddin(99u, 106u, 99u, 116u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),   // cjct
            new TemplateConverter(BookmarkSite.DeleteAddin(105u, 110u, 105u, 116u), FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),                        // init
            new TemplateConverter(BookmarkSite.DeleteAddin(112u, 114u, 101u, 115u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable), // pres
            new TemplateConverter(BookmarkSite.DeleteAddin(97u, 98u, 118u, 115u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),   // abvs
            new TemplateConverter(BookmarkSite.DeleteAddin(98u, 108u, 119u, 115u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable),  // blws
            new TemplateConverter(BookmarkSite.DeleteAddin(112u, 115u, 116u, 115u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable), // psts
            new TemplateConverter(BookmarkSite.DeleteAddin(104u, 97u, 108u, 110u), FileOptions.nextData | FileOptions.sessionLength | FileOptions.containerSet | FileOptions.filterAvailable)   // haln
        };

        #endregion // fields

        #region ctor

        /// <summary>
        /// Sets inherited CommandSet settings. parentCancel and parentSession are the only flags
        /// set to false here.
        /// </summary>
        internal ViewStream()
        {
            containerSet = true;
            syncObjectSet = true;
            userDataHeader = true;
            valuesEnabled = true;
            parentCancel = false;
            parentAddress = true;
            filterAvailable = true;
            parentSession = false;
            valuesList = true;
            childId = ActionHelper.sessionLength;
            nextData = NetworkSettings.nodeInitialized;
        }

        #endregion // ctor

        #region overrides

        /// <summary>
        /// ChangeResource(new ActivityService()) comes before the first entry, and
        /// ChangeResource(null) follows each of entries 0 to 10. Entries 11 to 16 are all
        /// registered after a single DialogHelper, and i carries across both loops so no entry is
        /// skipped or registered twice.
        /// </summary>
        internal override void JoinView(GroupList plan)
        {
            plan.DisableDrive.ChangeResource(new DriveFactory());
            plan.DisableDrive.PrintControl(BookmarkSite.DeleteAddin(108u, 111u, 99u, 108u), FileOptions.filterAvailable, 1u); // locl
            plan.DisableDrive.PrintControl(BookmarkSite.DeleteAddin(99u, 99u, 109u, 112u), FileOptions.filterAvailable, 1u);  // ccmp

            int i = 0;
            plan.DisableDrive.ChangeResource(new ActivityService());
            for (; i < 11; i++)
            {
                plan.DisableDrive.ExitGroup(categoryList[i].DisconnectForm, categoryList[i].ResolveServer, 1u);
                plan.DisableDrive.ChangeResource(null);
            }

            plan.DisableDrive.ChangeResource(new DialogHelper());
            for (; i < categoryList.Length; i++)
            {
                plan.DisableDrive.ExitGroup(categoryList[i].DisconnectForm, categoryList[i].ResolveServer, 1u);
            }
        }

        /// <summary>
        /// Adds the tag named in the comment with OrderForm, then sets a new CommandSet.MenuLayout
        /// through ChangeResource.
        /// </summary>
        internal override void CloneDatabase(GroupList plan)
        {
            plan.DisableDrive.OrderForm(BookmarkSite.DeleteAddin(108u, 105u, 103u, 97u)); // liga
            plan.DisableDrive.ChangeResource(new CommandSet.MenuLayout());
        }

        /// <summary>
        /// Each call returns a new DeviceLayout for the given face.
        /// </summary>
        internal override object UpdateVector(FileInfo face)
        {
            return new DeviceLayout(face);
        }

        internal override void ReplaceStore(FileInfo face, MenuResolver buffer, OtfFont font)
        {
            DeployStore(face, buffer, font);
        }

        /// <summary>
        /// The outputs are set to 0 first so the early false return still assigns them. The four
        /// listed codes are never split, and every other code goes to VectorService.PrintControl.
        /// </summary>
        internal override bool ExitWindow(LineEditor editor, int code, out int first, out int second)
        {
            first = second = 0;

            switch (code)
            {
                case 2353:
                case 2524:
                case 2525:
                case 2964:
                    return false;

                default:
                    return VectorService.PrintControl(editor, code, out first, out second);
            }
        }

        /// <summary>
        /// The TeltanexTree check runs before the fixed pair, so when it holds, the method returns
        /// false even for first 2479 and second 2492. That fixed pair composes to 2527 without
        /// consulting VectorService.
        /// </summary>
        internal override bool QuoteCondition(LineEditor editor, int first, int second, out int composed)
        {
            composed = 0;

            if (TeltanexTree.ReplaceStub(VectorService.UpdateOptions(first)))
                return false;

            if (first == 2479 && second == 2492)
            {
                composed = 2527;
                return true;
            }

            return VectorService.OrderForm(editor, first, second, out composed);
        }

        /// <summary>
        /// Reads only the first ReduceOutline entries of SortContext, so entries beyond that count
        /// keep whatever category bytes they had.
        /// </summary>
        internal override void NavigateOptions(FileInfo face, MenuResolver buffer, OtfFont font)
        {
            int count = buffer.ReduceOutline;
            SelectionTable[] infos = buffer.SortContext;
            for (int i = 0; i < count; i++)
            {
                DisposeTreeNode(infos[i]);
            }
        }

        #endregion // overrides

        #region methods

        /// <summary>
        /// Splits the value from ToolbarTree.FindContext into two bytes: bits 0 to 7 go to
        /// InsertWindow and bits 8 to 15 to ViewTreeNode. Example: 0x0305 gives InsertWindow 5 and
        /// ViewTreeNode 3.
        /// </summary>
        private void DisposeTreeNode(SelectionTable info)
        {
            int category = ToolbarTree.FindContext(info.ExitGroup);
            info.InsertWindow = (byte)(category & 255);
            info.ViewTreeNode = (byte)(category >> 8);
        }

        /// <summary>
        /// Returns false whenever info.JoinQueue() is true, whatever the mask. Otherwise it maps
        /// InsertWindow through ActivityQueue.EditAspect and tests the result against the mask
        /// bits.
        /// </summary>
        internal static bool DetachTeltanex(SelectionTable info, int mask)
        {
            if (info.JoinQueue())
                return false;

            return (ActivityQueue.EditAspect(info.InsertWindow) & mask) != 0;
        }

        internal static bool TestForm(SelectionTable info)
        {
            return DetachTeltanex(info, ActivityQueue.DeleteAddin(6) | ActivityQueue.DeleteAddin(5));
        }

        /// <summary>
        /// The mask combines seven ActivityQueue.DeleteAddin values: 1, 2, 10, 11, 15, 16 and 18,
        /// three of them written through the named constants.
        /// </summary>
        internal static bool DeployControl(SelectionTable info)
        {
            return DetachTeltanex(info,
                ActivityQueue.DeleteAddin(1) | ActivityQueue.DeleteAddin(18) |
                ActivityQueue.DeleteAddin(rootNode) | ActivityQueue.DeleteAddin(cancelDisposed) |
                ActivityQueue.DeleteAddin(2) | ActivityQueue.DeleteAddin(handlerInitialized) |
                ActivityQueue.DeleteAddin(11));
        }

        internal static bool TestBookmark(SelectionTable info)
        {
            return DetachTeltanex(info, ActivityQueue.DeleteAddin(4));
        }

        #endregion // methods

        #region nested types

        /// <summary>
        /// Compares only ViewTreeNode, which DisposeTreeNode fills, so it gives a meaningful order
        /// only after NavigateOptions has run on the buffer.
        /// </summary>
        internal class LineAttribute : IComparer<SelectionTable>
        {
            public LineAttribute()
            {
            }

            /// <summary>
            /// Orders by the position byte only. Equal position bytes compare as 0, and the
            /// framework sort is not stable for such glyphs.
            /// </summary>
            public int Compare(SelectionTable x, SelectionTable y)
            {
                if (x.ViewTreeNode > y.ViewTreeNode)
                    return 1;

                if (x.ViewTreeNode < y.ViewTreeNode)
                    return -1;

                return 0;
            }
        }

        #endregion // nested types
    }
}
