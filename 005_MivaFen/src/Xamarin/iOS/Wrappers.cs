/*
 * Holds several internal helpers that work on text layout data. EmulatorScope builds a list of
 * entries once and then answers whether any entry matches a glyph sequence. ConnectionType reuses
 * or creates a TextFileManager before handing it the font. PackageConverter and ProcessSettings
 * scan a ReferenceInvoker's items backwards for a target item, look up a pair of anchor points,
 * and through the shared static JoinToolbar append a record that holds the rounded anchor
 * difference and a backwards index offset. SolutionFactory orders PdfFormattedBlock entries so
 * that right-to-left blocks come first while runs of left-to-right blocks keep their own order.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.FormattedContent;
using MivaFen.Graphics.Text;

namespace MivaFen.Xamarin.iOS
{
    /// <summary>
    /// AttachDevice must run before LoadConfig, because LoadConfig enumerates the list that
    /// AttachDevice stores and throws a NullReferenceException while that list is still null.
    /// </summary>
    internal class EmulatorScope
    {
        private bool wrapperHeader;

        private List<ResourceDictionary.DeviceFactory> syncObjectCollection;

        public EmulatorScope()
        {
        }

        internal void AttachDevice(ResourceDictionary wrapperHeader, BuilderConverter syncObjectCollection, bool urlCount)
        {
            this.wrapperHeader = urlCount;
            // The list comes from two chained calls on the same ResourceDictionary: ClearClient(0,
            // builder) feeds DeployToolbar(0, ...), and the result replaces any earlier list.
            this.syncObjectCollection = wrapperHeader.DeployToolbar(0, wrapperHeader.ClearClient(0, syncObjectCollection));
        }

        /// <summary>
        /// Returns true at the first entry for which ServerStack.FormatPackage accepts the
        /// arguments together with the flag saved by AttachDevice; an empty list gives false.
        /// </summary>
        internal bool LoadConfig(int[] wrapperHeader, int syncObjectCollection, int urlCount, OtfFont rootQuery)
        {
            using (List<ResourceDictionary.DeviceFactory>.Enumerator trialmemoempt = this.syncObjectCollection.GetEnumerator())
            {
                while (trialmemoempt.MoveNext())
                {
                    ResourceDictionary.DeviceFactory trialglyphcustom = trialmemoempt.Current;
                    if (ServerStack.FormatPackage(rootQuery, trialglyphcustom.wrapperHeader, wrapperHeader, syncObjectCollection, urlCount, this.wrapperHeader))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    internal class ConnectionType : ReferenceLoader
    {
        public ConnectionType()
        {
        }

        public bool AttachDevice(IconResolver wrapperHeader, OtfFont syncObjectCollection, ReferenceInvoker urlCount)
        {
            // The direct cast throws InvalidCastException if CopyForm holds any other type.
            DiskInvoker updateTreeNode = (DiskInvoker) wrapperHeader.CopyForm;
            if (!updateTreeNode.OrderPage)
                return false;

            bool urlCount1 = true;
            TextFileManager urlCount2 = null;
            // The loop body runs once, since the flag is cleared on entry and never set again; it
            // takes the cached TestPage, or builds a new manager when none is cached.
            while (urlCount1)
            {
                urlCount1 = false;
                urlCount2 = updateTreeNode.TestPage;
                if (urlCount2 == null)
                {
                    urlCount2 = TextFileManager.ClearDockingPane(wrapperHeader, syncObjectCollection);
                    if (urlCount2 == null)
                        return false;
                }
            }

            // This is reached only with a non-null manager, so the font and invoker are passed on
            // only after a manager was found or built.
            urlCount2.ClearClient(syncObjectCollection, urlCount);

            return true;
        }
    }

    internal class PackageConverter : ControlStack
    {
        private TeltanexEventArgs wrapperHeader;

        internal PackageConverter(TeltanexEventArgs wrapperHeader)
            : base(ActivatorInfo.CheckClient(82560))
        {
            this.wrapperHeader = wrapperHeader;
        }

        /// <summary>
        /// Succeeds only when the current item, the backwards search and both index lookups all
        /// succeed, and then defers to the static JoinToolbar to append the record.
        /// </summary>
        public override bool LoadConfig(BuilderOptions wrapperHeader)
        {
            ReferenceInvoker rootQuery = wrapperHeader.RegisterActivity;
            int syncObjectCollection = this.wrapperHeader.NavigateDrive.DetachPath(rootQuery.RegisterTreeNode().BatchBuildVector);

            // A negative index means the current item is not covered, so nothing is scanned or
            // changed.
            if (syncObjectCollection < 0)
                return false;

            AspectDesigner urlCount = wrapperHeader.SelectDevice;
            urlCount.AddMemory(8);
            // A saved scan bound above the current item count is out of date, so the search
            // restarts from zero with no target.
            if (wrapperHeader.ListEditor > rootQuery.AddMenuItem)
            {
                wrapperHeader.ListEditor = 0;
                wrapperHeader.ChangeView = -1;
            }

            int address = rootQuery.AddMenuItem;
            // Scans from the newest item down to the saved bound. With count 5 and bound 2 it
            // checks indexes 4, 3 and 2, and stops at the first accepted one.
            while (address > wrapperHeader.ListEditor)
            {
                AspectDesigner.ViewInfo viewInfo = urlCount.ClearClient(rootQuery.ListEditor[address - 1]);
                // An accepted item is rejected again when SplitControl says it continues the
                // previous item's sequence and UncheckToolbar does not list it; the scan then goes
                // on to older items.
                if (viewInfo == AspectDesigner.ViewInfo.syncObjectCollection)
                    if (!SplitControl(rootQuery, address - 1)
                        && -1 == this.wrapperHeader.UncheckToolbar.DetachPath(rootQuery.ListEditor[address - 1].BatchBuildVector))
                        viewInfo = AspectDesigner.ViewInfo.urlCount;

                if (viewInfo == AspectDesigner.ViewInfo.syncObjectCollection)
                {
                    wrapperHeader.ChangeView = address - 1;
                    break;
                }

                address--;
            }

            // Moving the bound to the current count means a later call scans only items added
            // after this one, while a target found earlier stays in ChangeView.
            wrapperHeader.ListEditor = rootQuery.AddMenuItem;
            if (wrapperHeader.ChangeView == -1)
            {
                // With no target, DisposeForm is called over the whole range from 0 to count + 1
                // before failing.
                rootQuery.DisposeForm(0, rootQuery.AddMenuItem + 1);
                return false;
            }

            int methodQuery = wrapperHeader.ChangeView;
            int methodQuery1 = this.wrapperHeader.UncheckToolbar.DetachPath(rootQuery.ListEditor[methodQuery].BatchBuildVector);
            if (methodQuery1 == -1)
            {
                rootQuery.DisposeForm(methodQuery, rootQuery.AddMenuItem + 1);
                return false;
            }

            ResourceEditor methodQuery2 = this.wrapperHeader.SaveCommand[syncObjectCollection];
            int methodQuery3 = methodQuery2.TestPartition;
            CommandEventArgs toolProperty = this.wrapperHeader.SortToolbox(methodQuery1, methodQuery3);
            return JoinToolbar(wrapperHeader, methodQuery2, toolProperty, this.wrapperHeader.UpdateTemplate, methodQuery);
        }

        /// <summary>
        /// Returns false only when the item at the index and the one before it both pass
        /// BatchBuildOptions, the earlier one does not pass HideDatabase, both share a TogglePane
        /// value, and the item's nonzero ExitPackage is exactly one more than the earlier one's.
        /// For example, values 2 after 1 give false, and 3 after 1 give true. Index 0 always gives
        /// true.
        /// </summary>
        private bool SplitControl(ReferenceInvoker wrapperHeader, int syncObjectCollection)
        {
            if (wrapperHeader.ListEditor[syncObjectCollection].BatchBuildOptions() && wrapperHeader.ListEditor[syncObjectCollection].ExitPackage() != 0
                && syncObjectCollection != 0 && !wrapperHeader.ListEditor[syncObjectCollection - 1].HideDatabase()
                && wrapperHeader.ListEditor[syncObjectCollection - 1].BatchBuildOptions()
                && wrapperHeader.ListEditor[syncObjectCollection].TogglePane() == wrapperHeader.ListEditor[syncObjectCollection - 1].TogglePane()
                && wrapperHeader.ListEditor[syncObjectCollection].ExitPackage() == wrapperHeader.ListEditor[syncObjectCollection - 1].ExitPackage() + 1)
                return false;
            return true;
        }

        private bool JoinToolbar(BuilderOptions wrapperHeader, int syncObjectCollection, int urlCount, int rootQuery, int address)
        {
            ReferenceInvoker rootQuery1 = wrapperHeader.RegisterActivity;
            ResourceEditor toolProperty = this.wrapperHeader.SaveCommand[syncObjectCollection];
            int methodQuery4 = toolProperty.TestPartition;
            CommandEventArgs methodQuery1 = toolProperty.UnregisterMenuItem;
            CommandEventArgs methodQuery2 = this.wrapperHeader.SortToolbox(urlCount, methodQuery4);
            if (methodQuery2 == null)
                return false;

            rootQuery1.FreeXmlFile(address, rootQuery1.AddMenuItem + 1);
            double methodQuery3, methodQuery5;
            methodQuery1.ResolveResource(wrapperHeader.DisconnectClient, out methodQuery3, out methodQuery5);
            double methodQuery6, methodQuery7;
            methodQuery2.ResolveResource(wrapperHeader.DisconnectClient, out methodQuery6, out methodQuery7);
            TextFileFactory methodQuery8 = rootQuery1.FreeTreeNode();
            methodQuery8.ExtractTreeNode = (int) Math.Round(methodQuery6 - methodQuery3);
            methodQuery8.SplitControl = (int) Math.Round(methodQuery7 - methodQuery5);
            methodQuery8.FormatPackage = 1;
            methodQuery8.JoinToolbar = (short) (address - rootQuery1.AddMenuItem);
            rootQuery1.nextFont |= 8;
            rootQuery1.AddMenuItem++;
            return true;
        }

        /// <summary>
        /// Shared by PackageConverter and ProcessSettings. It fails before changing anything when
        /// the second anchor is null.
        /// </summary>
        internal static bool JoinToolbar(BuilderOptions wrapperHeader, ResourceEditor syncObjectCollection, CommandEventArgs urlCount, int rootQuery, int address)
        {
            ReferenceInvoker methodQuery = wrapperHeader.RegisterActivity;
            int methodQuery3 = syncObjectCollection.TestPartition;
            CommandEventArgs methodQuery1 = syncObjectCollection.UnregisterMenuItem;
            if (urlCount == null)
                return false;

            // The range runs from the target index to count + 1, the same upper bound that the
            // failure paths pass to DisposeForm.
            methodQuery.FreeXmlFile(address, methodQuery.AddMenuItem + 1);
            double methodQuery2, methodQuery4;
            methodQuery1.ResolveResource(wrapperHeader.DisconnectClient, out methodQuery2, out methodQuery4);
            double methodQuery5, methodQuery6;
            urlCount.ResolveResource(wrapperHeader.DisconnectClient, out methodQuery5, out methodQuery6);
            TextFileFactory methodQuery7 = methodQuery.FreeTreeNode();
            // The offsets are the second anchor minus the first, rounded with Math.Round's default
            // to-even rule. Anchors (100.4, 20) and (350.6, 520) give 250 and 500; a difference of
            // 2.5 gives 2.
            methodQuery7.ExtractTreeNode = (int) Math.Round(methodQuery5 - methodQuery2);
            methodQuery7.SplitControl = (int) Math.Round(methodQuery6 - methodQuery4);
            methodQuery7.FormatPackage = 1;
            // This is computed before AddMenuItem is incremented, so it is the negative distance
            // from the count back to the target. A target at 3 with count 5 gives -2.
            methodQuery7.JoinToolbar = (short) (address - methodQuery.AddMenuItem);
            // Bit 8 is set on the invoker and the count is raised only after the record is filled
            // in, so a failed call leaves both untouched.
            methodQuery.nextFont |= 8;
            methodQuery.AddMenuItem++;
            return true;
        }
    }

    internal class ProcessSettings : ControlStack
    {
        private GroupService wrapperHeader;

        internal ProcessSettings(GroupService wrapperHeader)
            : base(ActivatorInfo.CheckClient(82704))
        {
            this.wrapperHeader = wrapperHeader;
        }

        /// <summary>
        /// Follows the same scan and bound rules as PackageConverter.LoadConfig, but the first item
        /// that ClearClient accepts is taken with no extra sequence check. Lookups go through
        /// BatchBuildAspect and ToggleLine.
        /// </summary>
        public override bool LoadConfig(BuilderOptions wrapperHeader)
        {
            ReferenceInvoker methodQuery = wrapperHeader.RegisterActivity;
            int methodQuery1 = this.wrapperHeader.NavigateDrive.DetachPath(methodQuery.RegisterTreeNode().BatchBuildVector);
            if (methodQuery1 < 0)
                return false;

            AspectDesigner methodQuery2 = wrapperHeader.SelectDevice;
            methodQuery2.AddMemory(8);
            if (wrapperHeader.ListEditor > methodQuery.AddMenuItem)
            {
                wrapperHeader.ListEditor = 0;
                wrapperHeader.ChangeView = -1;
            }

            int methodQuery3 = methodQuery.AddMenuItem;
            while (methodQuery3 > wrapperHeader.ListEditor)
            {
                if (methodQuery2.ClearClient(methodQuery.ListEditor[methodQuery3 - 1]) == AspectDesigner.ViewInfo.syncObjectCollection)
                {
                    wrapperHeader.ChangeView = methodQuery3 - 1;
                    break;
                }

                methodQuery3--;
            }

            wrapperHeader.ListEditor = methodQuery.AddMenuItem;

            if (wrapperHeader.ChangeView == -1)
            {
                methodQuery.DisposeForm(0, methodQuery.AddMenuItem + 1);
                return false;
            }

            int methodQuery4 = wrapperHeader.ChangeView;
            int methodQuery5 = this.wrapperHeader.BatchBuildAspect.DetachPath(methodQuery.ListEditor[methodQuery4].BatchBuildVector);
            if (methodQuery5 == -1)
            {
                methodQuery.DisposeForm(methodQuery4, methodQuery.AddMenuItem + 1);
                return false;
            }

            int methodQuery6 = this.wrapperHeader.ToggleLine[methodQuery5].Length;
            // A target with zero entries in ToggleLine has no component to pick, so the range is
            // disposed and the call fails.
            if (methodQuery6 == 0)
            {
                methodQuery.DisposeForm(methodQuery4, methodQuery.AddMenuItem + 1);
                return false;
            }

            int methodQuery7;
            int basePane = methodQuery.ListEditor[methodQuery4].TogglePane();
            int lastPane = methodQuery.RegisterTreeNode().TogglePane();
            int lastPackage = methodQuery.RegisterTreeNode().ExitPackage();
            // When the target and the current item share a nonzero TogglePane and the current
            // ExitPackage is positive, that value picks the component, capped at the entry count.
            // With 3 entries, ExitPackage 2 gives index 1 and ExitPackage 5 gives index 2. In
            // every other case the last component is used.
            if (basePane != 0 && basePane == lastPane && lastPackage > 0)
                methodQuery7 = Math.Min(methodQuery6, methodQuery.RegisterTreeNode().ExitPackage()) - 1;
            else
                methodQuery7 = methodQuery6 - 1;

            ResourceEditor methodQuery8 = this.wrapperHeader.SaveCommand[methodQuery1];
            int methodQuery10 = methodQuery8.TestPartition;
            CommandEventArgs toolProperty = this.wrapperHeader.EnableProject(methodQuery5, methodQuery7, methodQuery10);

            return PackageConverter.JoinToolbar(wrapperHeader, methodQuery8, toolProperty, this.wrapperHeader.UpdateTemplate, methodQuery4);
        }
    }

    internal class DeviceLoader : DialogAttribute
    {
        public DeviceLoader()
        {
        }
    }

    internal class StreamHelper
    {
        protected PartitionTree syncObjectCollection;

        public StreamHelper()
        {
        }

        /// <summary>
        /// Returns the protected field as it stands; this class never assigns it.
        /// </summary>
        internal PartitionTree TestPage
        {
            get { return syncObjectCollection; }
        }
    }

    internal class SolutionFactory : ResourceOptions
    {
        internal SolutionFactory()
        {
        }

        /// <summary>
        /// Text blocks with at least one EnableDatabase entry are placed by the direction of that
        /// first entry; other blocks are appended at the end. A right-to-left block goes to the
        /// front. A left-to-right block starts a new run at the front when there is no previous
        /// text block or that block was right-to-left, and otherwise goes just after the run's last
        /// block. Adding A and B (both left to right), then C (right to left), then D (left to
        /// right) gives D, C, A, B.
        /// </summary>
        internal override void ExtractTreeNode(PdfFormattedBlock wrapperHeader)
        {
            PdfFormattedTextBlock methodQuery = wrapperHeader as PdfFormattedTextBlock;
            if (methodQuery != null)
                if (methodQuery.EnableDatabase.Count > 0)
                {
                    if (methodQuery.EnableDatabase[0].DeployToolbar == PdfTextDirection.RightToLeft)
                        this.wrapperHeader.Insert(0, (PdfFormattedBlock) methodQuery);
                    else if (userDataCount == null || userDataCount.EnableDatabase[0].DeployToolbar == PdfTextDirection.RightToLeft)
                    {
                        this.wrapperHeader.Insert(0, (PdfFormattedBlock) methodQuery);
                        cancelMap = 1;
                    }
                    else
                    {
                        this.wrapperHeader.Insert(cancelMap, (PdfFormattedBlock) methodQuery);
                        cancelMap++;
                    }

                    // Only text blocks that were placed by direction become the previous block, so
                    // the appended blocks do not affect run detection.
                    userDataCount = methodQuery;
                    return;
                }

            this.wrapperHeader.Add(wrapperHeader);
        }

        internal override void SplitControl()
        {
            {
                // Walks the blocks from the start until a text block whose Text is non-empty after
                // CopyForm with space, CR, LF and tab. Empty text blocks before it are removed,
                // except the one at index 0, and the index steps back after each removal so the
                // next block is not skipped. Non-text blocks are passed over and do not stop the
                // walk.
                for (int methodQuery0 = 0; methodQuery0 < wrapperHeader.Count; methodQuery0++)
                {
                    PdfFormattedTextBlock methodQuery = wrapperHeader[methodQuery0] as PdfFormattedTextBlock;
                    if (methodQuery != null)
                    {
                        methodQuery.CopyForm(new[] {' ', '\r', '\n', '\t'});
                        if (methodQuery.Text != "")
                            break;

                        if (methodQuery0 > 0)
                        {
                            wrapperHeader.RemoveAt(methodQuery0);
                            methodQuery0--;
                        }
                    }
                }
            }
        }

        internal override ResourceOptions JoinToolbar()
        {
            return new SolutionFactory();
        }

        /// <summary>
        /// Builds a new collection in reverse block order, but a run of left-to-right text blocks
        /// keeps its forward order. Each block of such a run is inserted at the run's start
        /// position. For A, B (left to right) and C (right to left), the result is C, A, B.
        /// </summary>
        internal override PdfFormattedBlockCollection ClearDockingPane()
        {
            PdfFormattedBlockCollection methodQuery = new PdfFormattedBlockCollection();
            PdfFormattedTextBlock toolProperty = null;
            int syncObjectCollection = 0;
            for (int urlCount = wrapperHeader.Count - 1; urlCount >= 0; urlCount--)
            {
                PdfFormattedTextBlock methodQuery1 = wrapperHeader[urlCount] as PdfFormattedTextBlock;

                if (methodQuery1 != null && methodQuery1.EnableDatabase.Count > 0)
                {
                    if (methodQuery1.EnableDatabase[0].DeployToolbar == PdfTextDirection.RightToLeft)
                        methodQuery.Add(methodQuery1);
                    else if (toolProperty == null || toolProperty.EnableDatabase[0].DeployToolbar == PdfTextDirection.RightToLeft)
                    {
                        methodQuery.Add(methodQuery1);
                        syncObjectCollection = methodQuery.Count - 1;
                    }
                    else
                    {
                        methodQuery.Insert(syncObjectCollection, methodQuery1);
                    }

                    toolProperty = methodQuery1;
                }
                else
                {
                    // Non-text blocks, and text blocks with an empty EnableDatabase, keep their
                    // reversed position and do not break or start a left-to-right run.
                    methodQuery.Add(wrapperHeader[urlCount]);
                }
            }

            return methodQuery;
        }
    }
}
