/*
 * Keeps a selection of annotation items on one page and changes them: it moves them as a group,
 * aligns, centres and spaces them, sets their sizes, and resizes the active item by its edges. A
 * move starts when HideDrive fills queryCollection. It asks firstSyncObject which axes each item
 * may move on and stores the answer in each item's ResolvePackage as a two-element bool array
 * {horizontal, vertical}. EditTextFile then shifts canvas positions, and IncreaseImage writes the
 * new rectangles back to the annotations and drops the dictionary. Resizes follow the same
 * pattern: ResolvePackage() stores the starting rectangle in timerSet and the allowed axes, the
 * edge methods change the canvas element, and ChangePane commits the result and clears timerSet.
 * Committed changes are recorded in an XmlFileFactory that holds the earlier rectangles and is
 * handed to firstSyncObject.Document.TestEmulator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.View.Annotations;

using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Works only on items of the page held in parentId; adding an item from another page first
    /// empties the selection (see AddImage). optionsList is the active item, the one that edge
    /// resizes act on.
    /// </summary>
    internal class SymbolOptions : DiskStack
    {
        /// <summary>
        /// Helper built from the view's AnnotationSelectionRectangleAppearance; mouse-button calls
        /// are forwarded to it, and after BuildConnection the items it reports as matched become
        /// the new selection.
        /// </summary>
        private MenuItemContext activeVariable;
        /// <summary>
        /// Fixed at construction: when true, BuildConnection selects only Link annotations, and
        /// when false only annotations of other types.
        /// </summary>
        private bool lockCount;
        /// <summary>
        /// Selected items in the order they were added; the last added becomes active, and when the
        /// active one is removed the last remaining item takes over.
        /// </summary>
        private List<ActivityResolver> lockID;
        /// <summary>
        /// Running total of the horizontal offsets given to EditTextFile during one drag, taken
        /// before clamping; IncreaseImage compares it with 0.1 and resets it to zero.
        /// </summary>
        private double valuesHandle;
        /// <summary>
        /// Running total of the vertical offsets, kept and reset the same way as valuesHandle.
        /// </summary>
        private double address;
        /// <summary>
        /// Rectangle of the active item when a resize began; null means no resize is in progress,
        /// which is how ResolvePackage() knows to start one. AddReference also overwrites it with
        /// each item's rectangle in turn.
        /// </summary>
        private PdfVisualRectangle timerSet;
        /// <summary>
        /// Items allowed to move in the current move or align operation, each mapped to its
        /// annotation rectangle at the start; null between operations so the next HideDrive call
        /// builds it again.
        /// </summary>
        private Dictionary<ActivityResolver, PdfVisualRectangle> queryCollection;
        /// <summary>
        /// Items allowed to resize in the current size operation, with their rectangles at the
        /// start; built by AddReference and set back to null by the method that uses it.
        /// </summary>
        private Dictionary<ActivityResolver, PdfVisualRectangle> nameSet;
        
        /// <summary>
        /// Orders items by the Top of their visual rectangle, smaller first; equal tops compare as
        /// 0, and List.Sort is not stable, so such items may end up in either order.
        /// </summary>
        class FormQueue : IComparer<ActivityResolver>
        {
            public int Compare(ActivityResolver x, ActivityResolver y)
            {
                if (x.HideDrive.VisualRectangle.Top < y.HideDrive.VisualRectangle.Top)
                {
                    return -1;
                }
                else if (x.HideDrive.VisualRectangle.Top > y.HideDrive.VisualRectangle.Top)
                {
                    return 1;
                }
                return 0;
            }
        }

        /// <summary>
        /// Orders items by the Left of their visual rectangle, smaller first; as with FormQueue,
        /// ties return 0 and may come out in either order.
        /// </summary>
        class DirectorySettings : IComparer<ActivityResolver>
        {
            public int Compare(ActivityResolver x, ActivityResolver y)
            {
                if (x.HideDrive.VisualRectangle.Left < y.HideDrive.VisualRectangle.Left)
                {
                    return -1;
                }
                else if (x.HideDrive.VisualRectangle.Left > y.HideDrive.VisualRectangle.Left)
                {
                    return 1;
                }
                return 0;
            }
        }
        
        /// <summary>
        /// keywordsDisposed becomes lockCount, the Link-only switch used when BuildConnection picks
        /// items from a rectangle selection.
        /// </summary>
        internal SymbolOptions(PdfDocumentView activeName, bool keywordsDisposed): base(activeName)
        {
            lockID = new List<ActivityResolver>();
            activeVariable = new MenuItemContext(activeName, activeName.AnnotationSelectionRectangleAppearance, false);
            activeVariable.CloneActivator = false;
            // Drag totals start at zero; IncreaseImage returns them to zero after each drag.
            valuesHandle = 0;
            address = 0;
            lockCount = keywordsDisposed;
        }

        /// <summary>
        /// Aligns left edges: every horizontally movable item gets Left = activeName. HideDrive
        /// with the default point builds queryCollection if needed and returns false when no item
        /// may move, so then nothing changes. At the end the dictionary is cleared and set to null,
        /// so the next operation asks again which items may move.
        /// </summary>
        internal void FindLine(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    // Element 0 of the flag array is the horizontal permission stored by
                    // HideDrive; element 1 is the vertical one.
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        // A new rectangle built from the current one is changed and assigned back
                        // as a whole, instead of editing the item's rectangle in place.
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Left = activeName;
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Centres items horizontally on activeName: Left = activeName - Width / 2, so an item 40
        /// wide aligned at 100 gets Left 80.
        /// </summary>
        internal void AttachTemplate(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Left = activeName - (systemFontFamilyCache.Width / 2);
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Aligns right edges on activeName: Left = activeName - Width, so an item 40 wide aligned
        /// at 100 gets Left 60.
        /// </summary>
        internal void IncreaseDeployment(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Left = activeName - (systemFontFamilyCache.Width);
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Aligns top edges on activeName, using flag element 1, so only vertically movable items
        /// change.
        /// </summary>
        internal void OpenLine(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Top = activeName;
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Centres items vertically on activeName: Top = activeName - Height / 2, so an item 30
        /// high at 100 gets Top 85.
        /// </summary>
        internal void UnregisterTextFile(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Top = activeName - (systemFontFamilyCache.Height / 2);
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Aligns bottom edges on activeName: Top = activeName - Height, so an item 30 high at 100
        /// gets Top 70.
        /// </summary>
        internal void CloseXmlFile(double activeName)
        {
            if (HideDrive(new Point()))
            {
                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Top = activeName - (systemFontFamilyCache.Height);
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }
                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Centres the vertically movable items as one block on the page. It unions their
        /// rectangles, then shifts each item so the union's centre lands at half the page height,
        /// and the items keep their spacing. Example: page height 800, union Top 100 and Height 200
        /// give a new union Top of 300, so an item at Top 150 moves to 300 + 50 = 350.
        /// </summary>
        internal void FreePlugin()
        {
            if (HideDrive(new Point()))
            {
                var sendBytes = parentId.UncheckComponent.Page.Height / 2;
                PdfVisualRectangle fileStem = null;

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        if (fileStem == null)
                        {
                            fileStem = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        }
                        else
                        {
                            // Union grows fileStem in place so it covers each further rectangle.
                            fileStem.Union(dashPattern.HideDrive.VisualRectangle);
                        }
                    }
                }

                // fileStem stays null when no item may move vertically; the loop below then moves
                // nothing.
                var configOrder = fileStem == null ? 0 : sendBytes - (fileStem.Height / 2);

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        // Keeps each item's distance from the union's top, so the block moves as a
                        // whole.
                        systemFontFamilyCache.Top = configOrder + (systemFontFamilyCache.Top - fileStem.Top);

                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }

                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Centres the horizontally movable items as one block at half the page width. Example:
        /// page width 600, union Left 50 and Width 100 give a new Left of 250, so an item at Left
        /// 120 moves to 250 + 70 = 320.
        /// </summary>
        internal void ExitDomain()
        {
            if (HideDrive(new Point()))
            {
                var showCategory = parentId.UncheckComponent.Page.Width / 2;
                PdfVisualRectangle sideWidth = null;

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        if (sideWidth == null)
                        {
                            sideWidth = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        }
                        else
                        {
                            sideWidth.Union(dashPattern.HideDrive.VisualRectangle);
                        }
                    }
                }

                // sideWidth stays null when no item may move horizontally, and the second loop
                // then changes nothing.
                var lastOption = sideWidth == null ? 0 : showCategory - (sideWidth.Width / 2);

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Left = lastOption + (systemFontFamilyCache.Left - sideWidth.Left);

                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }

                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Centres the block on both axes at once, but only items allowed to move both ways take
        /// part; items allowed on one axis only are left where they are.
        /// </summary>
        internal void SortBitmap()
        {
            if (HideDrive(new Point()))
            {
                var sendBytes = parentId.UncheckComponent.Page.Height / 2;
                var showCategory = parentId.UncheckComponent.Page.Width / 2;
                PdfVisualRectangle target = null;

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    var maximum = (bool[])dashPattern.ResolvePackage;
                    if (maximum[0] && maximum[1])
                    {
                        if (target == null)
                        {
                            target = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        }
                        else
                        {
                            target.Union(dashPattern.HideDrive.VisualRectangle);
                        }
                    }
                }

                var lastOption = target == null ? 0 : showCategory - (target.Width / 2);
                var configOrder = target == null ? 0 : sendBytes - (target.Height / 2);

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    var maximum = (bool[])dashPattern.ResolvePackage;
                    if (maximum[0] && maximum[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Left = lastOption + (systemFontFamilyCache.Left - target.Left);
                        systemFontFamilyCache.Top = configOrder + (systemFontFamilyCache.Top - target.Top);

                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }

                queryCollection.Clear();
                queryCollection = null;
            }
        }
        /// <summary>
        /// Spaces the vertically movable items evenly between the topmost and the lowest. Nothing
        /// moves unless more than two items qualify. After sorting by Top, the first item stays put
        /// and each later one is placed one equal gap below the one before. Example: heights 10, 20
        /// and 10, first Top 0, last Top 90: gap = (100 - 0 - 40) / 2 = 30, so the middle item goes
        /// to Top 40 and the last to 90.
        /// </summary>
        internal void LoadControl()
        {
            if (HideDrive(new Point()))
            {
                double executionTime = 0;
                var logFilePath = new List<ActivityResolver>();

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        logFilePath.Add(dashPattern);
                        // Heights are summed from the rectangles stored when queryCollection was
                        // built, while positions come from the current rectangles.
                        executionTime += filterID.Value.Height;
                    }
                }

                if (logFilePath.Count > 2)
                {
                    logFilePath.Sort(new FormQueue());

                    var lockAccount = logFilePath[0];
                    var execType = logFilePath[logFilePath.Count - 1];
                    // Free space is the span from the first item's top to the last item's bottom
                    // minus all heights, divided among Count - 1 gaps.
                    var mostRecent = (execType.HideDrive.VisualRectangle.Top + execType.HideDrive.VisualRectangle.Height - lockAccount.HideDrive.VisualRectangle.Top - executionTime) / (logFilePath.Count - 1);

                    var configOrder = lockAccount.HideDrive.VisualRectangle.Top + lockAccount.HideDrive.VisualRectangle.Height + mostRecent;

                    // Starts at the second item; configOrder then advances by each placed item's
                    // height plus the gap.
                    for (var dashPattern = 1; dashPattern < logFilePath.Count; dashPattern++)
                    {
                        var document = new PdfVisualRectangle(logFilePath[dashPattern].HideDrive.VisualRectangle);
                        document.Top = configOrder;
                        logFilePath[dashPattern].HideDrive.VisualRectangle = document;

                        configOrder = configOrder + document.Height + mostRecent;
                    }
                }
            }
        }
        /// <summary>
        /// Spaces the horizontally movable items evenly, as LoadControl does vertically: more than
        /// two are needed, they are sorted by Left, and the first keeps its place. Example: widths
        /// 10, 20 and 10, first Left 0, last Left 90 give a gap of (100 - 40) / 2 = 30, so the
        /// middle item goes to Left 40.
        /// </summary>
        internal void UpdateConfig()
        {
            if (HideDrive(new Point()))
            {
                double executionTime = 0;
                var logFilePath = new List<ActivityResolver>();

                foreach (var filterID in queryCollection)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        logFilePath.Add(dashPattern);
                        executionTime += filterID.Value.Width;
                    }
                }

                if (logFilePath.Count > 2)
                {
                    logFilePath.Sort(new DirectorySettings());

                    var lockAccount = logFilePath[0];
                    var execType = logFilePath[logFilePath.Count - 1];
                    var mostRecent = (execType.HideDrive.VisualRectangle.Left + execType.HideDrive.VisualRectangle.Width - lockAccount.HideDrive.VisualRectangle.Left - executionTime) / (logFilePath.Count - 1);

                    var optionsList = lockAccount.HideDrive.VisualRectangle.Left + lockAccount.HideDrive.VisualRectangle.Width + mostRecent;

                    for (var dashPattern = 1; dashPattern < logFilePath.Count; dashPattern++)
                    {
                        var document = new PdfVisualRectangle(logFilePath[dashPattern].HideDrive.VisualRectangle);
                        document.Left = optionsList;
                        logFilePath[dashPattern].HideDrive.VisualRectangle = document;

                        optionsList = optionsList + document.Width + mostRecent;
                    }
                }
            }
        }
        /// <summary>
        /// Sets the width to activeName for each selected item the handler allows to resize
        /// horizontally. AddReference(true, false) decides which items take part; nameSet is then
        /// cleared and set to null so the next size operation asks again.
        /// </summary>
        internal void BuildDomain(double activeName)
        {
            if (AddReference(true, false))
            {
                foreach (var filterID in nameSet)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[0])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Width = activeName;
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }

                nameSet.Clear();
                nameSet = null;
            }
        }
        /// <summary>
        /// Sets the height to activeName for each item allowed to resize vertically, using element
        /// 1 of the flags that AddReference stored.
        /// </summary>
        internal void SplitTreeNode(double activeName)
        {
            if (AddReference(false, true))
            {
                foreach (var filterID in nameSet)
                {
                    var dashPattern = filterID.Key;
                    if (((bool[])dashPattern.ResolvePackage)[1])
                    {
                        var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                        systemFontFamilyCache.Height = activeName;
                        dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                    }
                }

                nameSet.Clear();
                nameSet = null;
            }
        }
        /// <summary>
        /// Sets the width and height together. AddReference(true, true) admits items allowed on
        /// either axis; each item then gets only the dimensions its flags allow, and a rectangle is
        /// written back even when only one of them changed.
        /// </summary>
        internal void AttachContext(double activeName, double keywordsDisposed)
        {
            if (AddReference(true, true))
            {
                foreach (var filterID in nameSet)
                {
                    var dashPattern = filterID.Key;
                    var maximum = (bool[])dashPattern.ResolvePackage;
                    var systemFontFamilyCache = new PdfVisualRectangle(dashPattern.HideDrive.VisualRectangle);
                    if (maximum[0])
                    {
                        systemFontFamilyCache.Width = activeName;
                    }
                    if (maximum[1])
                    {
                        systemFontFamilyCache.Height = keywordsDisposed;
                    }
                    dashPattern.HideDrive.VisualRectangle = systemFontFamilyCache;
                }

                nameSet.Clear();
                nameSet = null;
            }
        }
        /// <summary>
        /// Returns lockID itself, not a copy, so the caller sees later changes to the selection.
        /// </summary>
        internal List<ActivityResolver> CheckProject
        {
            get
            {
                return lockID;
            }
        }
        /// <summary>
        /// True when at least one item is selected.
        /// </summary>
        internal bool RebuildEmulator
        {
            get
            {
                return (lockID.Count > 0);
            }
        }
        /// <summary>
        /// Selection test using List.Contains, which compares items with Equals.
        /// </summary>
        internal bool RegisterAssistant(ActivityResolver activeName)
        {
            return lockID.Contains(activeName);
        }
        /// <summary>
        /// Handles the Delete key by passing each selected item's HideDrive to
        /// firstSyncObject.AddImage. The list is copied to an array first, so the loop still visits
        /// every item that was selected when it began, even if those calls change lockID.
        /// </summary>
        private void ClearComponent()
        {
            var execType = new ActivityResolver[lockID.Count];
            lockID.CopyTo(execType, 0);
            foreach (var minorVersion in execType)
            {
                firstSyncObject.AddImage(minorVersion.HideDrive);
            }
        }
        /// <summary>
        /// Adds activeName to the selection when keywordsDisposed is true and removes it otherwise.
        /// An item from a page other than parentId empties the selection first, so every selected
        /// item is on one page. parentId is set on first use and is not reset when the selection
        /// becomes empty.
        /// </summary>
        internal void AddImage(ActivityResolver activeName, bool keywordsDisposed)
        {
            if (parentId == null)
            {
                parentId = activeName.HideOutline;
            }
            else if (parentId != activeName.HideOutline)
            {
                HideOutline();
                parentId = activeName.HideOutline;
            }
            var selectionStack = activeName.SortBitmap as PartitionStack;
            if (keywordsDisposed)
            {
                // Only the first item of a selection gets its own ViewMemory() value passed to
                // InsertProcess; later items get 0.
                var increaseReference = lockID.Count > 0 ? 0 : activeName.ViewMemory();
                selectionStack.InsertProcess(increaseReference, true);
                // Once a second item joins, the item that was active is reset with
                // InsertProcess(0, false) if its ViewMemory() is above zero.
                if (optionsList != null)
                {
                    if (optionsList.ViewMemory() > 0)
                    {
                        (optionsList.SortBitmap as PartitionStack).DisableRegistry();
                        (optionsList.SortBitmap as PartitionStack).InsertProcess(0, false);
                    }
                }
                // The new item goes to the end of the list, becomes active, and its HideDrive is
                // passed to firstSyncObject.AddReference.
                lockID.Add(activeName);
                this.optionsList = activeName;
                firstSyncObject.AddReference(activeName.HideDrive);
            }
            else
            {
                // DisableRegistry runs even when the item was not selected, but firstSyncObject is
                // only told about items that were in the list.
                selectionStack.DisableRegistry();
                if (lockID.Remove(activeName))
                {
                    firstSyncObject.ResolvePackage(activeName.HideDrive);
                }
                if (lockID.Count == 0)
                {
                    this.optionsList = null;
                }
                else
                {
                    // If the removed item was active, the last remaining item takes over.
                    if (this.optionsList == activeName)
                    {
                        this.optionsList = lockID[lockID.Count - 1];
                    }
                    // With one item left, it gets back its own ViewMemory() value, as a lone item
                    // does when added.
                    if (lockID.Count == 1)
                    {
                        (this.optionsList.SortBitmap as PartitionStack).DisableRegistry();
                        (this.optionsList.SortBitmap as PartitionStack).InsertProcess(this.optionsList.ViewMemory(), false);
                    }
                }
            }
        }
        /// <summary>
        /// Empties the selection: each item gets DisableRegistry and is passed to
        /// firstSyncObject.ResolvePackage, then the list is cleared and no item is active. Page
        /// changes, BuildConnection and SaveXmlFile all start with this.
        /// </summary>
        internal void HideOutline()
        {
            for (var dashPattern = 0; dashPattern < lockID.Count; dashPattern++)
            {
                (lockID[dashPattern].SortBitmap as PartitionStack).DisableRegistry();
                firstSyncObject.ResolvePackage(lockID[dashPattern].HideDrive);
            }

            lockID.Clear();
            this.optionsList = null;
        }
        /// <summary>
        /// Builds queryCollection on first use and reports whether any selected item may move.
        /// activeName is converted by parentId.EditForm and then to standard page coordinates for
        /// the event arguments; the align methods pass the default Point (0, 0). Once the
        /// dictionary is built, later calls return the cached answer without asking again, until
        /// some method sets it back to null.
        /// </summary>
        internal bool HideDrive(Point activeName)
        {
            if (queryCollection == null)
            {
                queryCollection = new Dictionary<ActivityResolver, PdfVisualRectangle>();
                foreach (var filterID in lockID)
                {
                    var configControl = parentId.UncheckComponent.Page;
                    var connectSelection = parentId.EditForm(activeName.X, activeName.Y);
                    var configPath = configControl.ConvertVisualPointToStandardPoint(connectSelection);
                    var customSource = new PdfVisualAnnotationMoveEventArgs(filterID.HideDrive, activeName, connectSelection, configPath, filterID.HideDrive.Annotation.VisualRectangle, filterID.HideDrive.Annotation.VisualRectangle);

                    // The handler of this event sets AllowHorizontalMove and AllowVerticalMove for
                    // the item.
                    firstSyncObject.DisableDatabase(customSource);

                    // Items allowed neither way are left out, and their ResolvePackage keeps
                    // whatever it held before.
                    if (customSource.AllowHorizontalMove || customSource.AllowVerticalMove)
                    {
                        // Flags are stored as {horizontal, vertical}; every reader takes index 0
                        // and 1 in that order.
                        filterID.ResolvePackage = new bool[] { customSource.AllowHorizontalMove, customSource.AllowVerticalMove };
                        // The stored rectangle is the annotation's rectangle before the operation;
                        // IncreaseImage later passes it on as the old rectangle.
                        queryCollection.Add(filterID, filterID.HideDrive.Annotation.VisualRectangle);
                    }
                }
            }

            return (queryCollection.Count != 0);
        }

        /// <summary>
        /// Shifts every item in queryCollection on the canvas by (activeName, keywordsDisposed)
        /// during a drag. The dictionary is not built here, so HideDrive must have run since the
        /// last IncreaseImage.
        /// </summary>
        internal void EditTextFile(double activeName, double keywordsDisposed)
        {
            valuesHandle += activeName;
            address += keywordsDisposed;

            if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
            {
                // Clamping narrows the shared offset item by item, so the final offset keeps every
                // item inside the parent's actual size. Example: an item at Left 5 with an offset
                // of -10 makes the offset -5 for all items.
                foreach (var filterID in queryCollection)
                {
                    var lockPackage = (double)filterID.Key.SortBitmap.GetValue(Canvas.LeftProperty);

                    if (lockPackage + activeName < 0d)
                    {
                        activeName = -1d * lockPackage;
                    }
                    else if (lockPackage + filterID.Key.SortBitmap.ActualWidth + activeName > parentId.SortBitmap.ActualWidth)
                    {
                        // An offset that would push an item's right edge past the parent's width
                        // is cut to the space left on the right.
                        activeName = parentId.SortBitmap.ActualWidth - lockPackage - filterID.Key.SortBitmap.ActualWidth;
                    }

                    var lockFileCount = (double)filterID.Key.SortBitmap.GetValue(Canvas.TopProperty);

                    if (lockFileCount + keywordsDisposed < 0d)
                    {
                        keywordsDisposed = -1d * lockFileCount;
                    }
                    else if (lockFileCount + filterID.Key.SortBitmap.ActualHeight + keywordsDisposed > parentId.SortBitmap.ActualHeight)
                    {
                        // The same cut applies at the bottom against the parent's actual height.
                        keywordsDisposed = parentId.SortBitmap.ActualHeight - lockFileCount - filterID.Key.SortBitmap.ActualHeight;
                    }
                }
            }

            foreach (var filterID in queryCollection)
            {
                var OptionsPane = (bool[])filterID.Key.ResolvePackage;

                // Each axis moves only if that item's flag allows it, so items with different
                // permissions can drift apart.
                if (OptionsPane[0])
                {
                    filterID.Key.SortBitmap.SetValue(Canvas.LeftProperty, ((double)filterID.Key.SortBitmap.GetValue(Canvas.LeftProperty) + activeName));
                }
                if (OptionsPane[1])
                {
                    filterID.Key.SortBitmap.SetValue(Canvas.TopProperty, ((double)filterID.Key.SortBitmap.GetValue(Canvas.TopProperty) + keywordsDisposed));
                }
            }
        }
        /// <summary>
        /// Ends a drag: writes each moved item's new position back to its annotation, raises the
        /// end-of-move event and records the change. A drag totalling no more than 0.1 in both
        /// directions writes and records nothing, but the dictionary and totals are still reset at
        /// the end.
        /// </summary>
        internal void IncreaseImage(Point activeName)
        {
            if (queryCollection != null)
            {
                if (Math.Abs(valuesHandle) > 0.1d || Math.Abs(address) > 0.1d)
                {
                    foreach (var filterID in queryCollection)
                    {
                        var characters = filterID.Key.HideDrive.Annotation.VisualRectangle;
                        var saveReference = (double)filterID.Key.SortBitmap.GetValue(Canvas.LeftProperty);
                        var executable = (double)filterID.Key.SortBitmap.GetValue(Canvas.TopProperty);
                        // The canvas position is converted by parentId.SortBitmap.ExtractForm into
                        // visual page coordinates; the new rectangle keeps the old width and
                        // height.
                        var argumentList = parentId.SortBitmap.ExtractForm(saveReference, executable);
                        var minimum = new PdfVisualRectangle(argumentList.X, argumentList.Y, characters.Width, characters.Height);
                        filterID.Key.UpdateConfig = firstSyncObject.InsertEmulator(saveReference);
                        filterID.Key.BuildDomain = firstSyncObject.InsertEmulator(executable);
                        var sendResponse = filterID.Key.HideDrive.Annotation.Page.ConvertVisualRectangleToStandardRectangle(minimum);
                        // The annotation's Rect entry is replaced with the converted rectangle as
                        // lower-left x, lower-left y, upper-right x, upper-right y.
                        filterID.Key.HideDrive.Annotation.CosDictionary[Core.PdfNames.Rect] = new Core.Cos.PdfCosArray(new double[] { sendResponse.LLX, sendResponse.LLY, sendResponse.URX, sendResponse.URY });
                        filterID.Key.HideDrive.TestEmulator(characters, minimum);

                        var configControl = parentId.UncheckComponent.Page;
                        var connectSelection = parentId.EditForm(activeName.X, activeName.Y);
                        var configPath = configControl.ConvertVisualPointToStandardPoint(connectSelection);
                        // The end-of-move event gets the rectangle stored at the start as the old
                        // value and the annotation's current rectangle as the new one.
                        var customSource = new PdfVisualAnnotationMoveEventArgs(filterID.Key.HideDrive, activeName, connectSelection, configPath, filterID.Value, filterID.Key.HideDrive.Annotation.VisualRectangle);

                        firstSyncObject.CleanForm(customSource);
                        // Flags are cleared once the item is done, so no stale permission stays on
                        // it.
                        filterID.Key.ResolvePackage = null;
                    }
                    // The record holds each annotation's index in the page's VisualAnnotations and
                    // its rectangle from before the drag.
                    var focusReference = new Dictionary<Annotations.PdfVisualAnnotation, int>();
                    var dashPattern = new Dictionary<Annotations.PdfVisualAnnotation, PdfVisualRectangle>();
                    foreach (var filterID in queryCollection)
                    {
                        var driveSelection = parentId.UncheckComponent.VisualAnnotations.IndexOf(filterID.Key.HideDrive);
                        focusReference.Add(filterID.Key.HideDrive, driveSelection);
                        dashPattern.Add(filterID.Key.HideDrive, filterID.Value);
                    }

                    // The page's index within its document's Pages is passed as well, along with
                    // ActionManager.valuesHandle.
                    var connectControl = new XmlFileFactory(ActionManager.valuesHandle, focusReference, parentId.UncheckComponent, parentId.UncheckComponent.ExtractReference.Pages.IndexOf(parentId.UncheckComponent));
                    connectControl.ProcessMemory = dashPattern;

                    firstSyncObject.Document.TestEmulator(connectControl, firstSyncObject);
                }
            }

            queryCollection.Clear();
            queryCollection = null;
            valuesHandle = 0d;
            address = 0d;
        }
        /// <summary>
        /// Records a finished resize of the active item: its index in parentId.ConnectSelection and
        /// its rectangle before the resize, taken from timerSet. It uses ActionManager.address,
        /// where the move record uses ActionManager.valuesHandle.
        /// </summary>
        void IncreaseReference()
        {
            var services = new Dictionary<Annotations.PdfVisualAnnotation, int>() { { optionsList.HideDrive, parentId.ConnectSelection.IndexOf(optionsList) } };
            var createObject = new Dictionary<Annotations.PdfVisualAnnotation, PdfVisualRectangle>() { { optionsList.HideDrive, timerSet } };
            var buildContext = new XmlFileFactory(ActionManager.address, services, parentId.UncheckComponent, parentId.UncheckComponent.ExtractReference.Pages.IndexOf(parentId.UncheckComponent));
            buildContext.ProcessMemory = createObject;

            firstSyncObject.Document.TestEmulator(buildContext, firstSyncObject);
        }

        /// <summary>
        /// When the active item's FreeTemplate is set, keeps its proportions during a corner
        /// resize. The larger offset wins and the other is derived from the ratio in EditTextFile,
        /// x = y * ratio. Example: offsets (10, 4), ratio 2, same signs required: 10 &gt; 4, so y
        /// becomes 5 and the result is (10, 5).
        /// </summary>
        private void RebuildActivator(ref double activeName, ref double keywordsDisposed, bool filterID)
        {
            if (optionsList.HideDrive.FreeTemplate)
            {
                var cancelCollection = optionsList.EditTextFile;
                var mostRecent = Math.Sign(activeName);
                var lockTimeout = Math.Sign(keywordsDisposed);
                var signature = Math.Abs(activeName);
                var optionalParameters = Math.Abs(keywordsDisposed);

                // Both offsets are zeroed first, so a move with a zero offset on one axis, or with
                // the wrong sign pattern, leaves the corner where it is.
                activeName = keywordsDisposed = 0;
                // filterID true requires equal signs and false requires opposite signs.
                // BuildMemory and JoinDatabase pass true; InsertBitmap and OrderLine pass false.
                var copyComponent = filterID ? mostRecent == lockTimeout : mostRecent != lockTimeout;
                if (signature != 0 && optionalParameters != 0 && copyComponent)
                {
                    if (signature > optionalParameters)
                    {
                        optionalParameters = signature / cancelCollection;
                    }
                    else
                    {
                        signature = optionalParameters * cancelCollection;
                    }
                    activeName = mostRecent * signature;
                    keywordsDisposed = lockTimeout * optionalParameters;
                }
            }
        }
        /// <summary>
        /// Builds nameSet on first use from the selected items that the handler lets resize on a
        /// requested axis, and reports whether there are any. The two flags matter only when the
        /// dictionary is built; a cached nameSet is returned as it stands.
        /// </summary>
        private bool AddReference(bool activeName, bool keywordsDisposed)
        {
            if (nameSet == null)
            {
                nameSet = new Dictionary<ActivityResolver, PdfVisualRectangle>();
                foreach (var filterID in lockID)
                {
                    // timerSet is overwritten with each item's rectangle, and the arguments name
                    // the active item optionsList with that rectangle as both old and new.
                    timerSet = filterID.HideDrive.VisualRectangle;
                    var elapsedTime = new PdfVisualAnnotationResizeEventArgs(optionsList.HideDrive, timerSet, timerSet);
                    firstSyncObject.BuildMemory(elapsedTime);
                    if ((activeName && elapsedTime.AllowHorizontalResize) || (keywordsDisposed && elapsedTime.AllowVerticalResize))
                    {
                        filterID.ResolvePackage = new bool[] { elapsedTime.AllowHorizontalResize, elapsedTime.AllowVerticalResize };
                        nameSet.Add(filterID, filterID.HideDrive.Annotation.VisualRectangle);
                    }
                }
            }

            return (nameSet.Count != 0);
        }
        /// <summary>
        /// Starts a resize of the active item: stores its rectangle in timerSet, raises the
        /// resize-start event and keeps the allowed axes in its ResolvePackage. It returns false
        /// only when this first call finds neither axis allowed; while timerSet is set, later calls
        /// just return true.
        /// </summary>
        private bool ResolvePackage()
        {
            var configControl = true;
            if (timerSet == null)
            {
                timerSet = optionsList.HideDrive.VisualRectangle;
                var elapsedTime = new PdfVisualAnnotationResizeEventArgs(optionsList.HideDrive, timerSet, timerSet);
                firstSyncObject.BuildMemory(elapsedTime);
                optionsList.ResolvePackage = new bool[] { elapsedTime.AllowHorizontalResize, elapsedTime.AllowVerticalResize };

                configControl = (elapsedTime.AllowHorizontalResize || elapsedTime.AllowVerticalResize);
            }
            return configControl;
        }
        /// <summary>
        /// Ends a resize: applies the canvas position through EnableAssembly, calls ClonePane and
        /// RebuildNode for each index below Increase, raises the end event with timerSet as the old
        /// rectangle, records the change and clears timerSet.
        /// </summary>
        private void ChangePane(Point activeName, AspectTree keywordsDisposed)
        {
            var lexicalScope = (double)optionsList.SortBitmap.GetValue(Canvas.LeftProperty);
            var maxFileSize = (double)optionsList.SortBitmap.GetValue(Canvas.TopProperty);
            optionsList.EnableAssembly(lexicalScope, maxFileSize);
            optionsList.SortBitmap.ClonePane();
            for (var dashPattern = 0; dashPattern < optionsList.Increase; dashPattern++)
            {
                optionsList.RebuildNode(dashPattern);
            }
            var elapsedTime = new PdfVisualAnnotationResizeEventArgs(optionsList.HideDrive, timerSet, optionsList.HideDrive.Annotation.VisualRectangle);
            firstSyncObject.PublishActivity(elapsedTime);
            // This is cleared only after IncreaseReference has read timerSet, or the recorded old
            // rectangle would be null, because createObject is built from timerSet.
            IncreaseReference();
            timerSet = null;
        }
        /// <summary>
        /// Drags the left edge by activeName: Left grows by the offset and Width shrinks by it, so
        /// the right edge stays put. Example with clamping: Left 20, width 50 and offset 60 become
        /// offset 49, giving Left 69 and width 1.
        /// </summary>
        private void AttachConfig(double activeName)
        {
            var actions = (double)optionsList.SortBitmap.GetValue(Canvas.LeftProperty);

            if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
            {
                // Keeps the left edge from going past the canvas origin.
                if (actions + activeName < 0)
                {
                    activeName = -1 * actions;
                }
                else if (activeName > optionsList.SortBitmap.ActualWidth - 1)
                {
                    activeName = optionsList.SortBitmap.ActualWidth - 1;
                }
            }

            optionsList.SortBitmap.SetValue(Canvas.LeftProperty, (actions + activeName));
            optionsList.SortBitmap.Width -= activeName;
        }
        /// <summary>
        /// Drags the right edge by activeName. With clamping, the width stays at least 1 and the
        /// right edge stays inside the parent; for example width 10 and offset -20 become offset
        /// -9, giving width 1.
        /// </summary>
        private void ResolveView(double activeName)
        {
            var provides = (double)optionsList.SortBitmap.GetValue(Canvas.LeftProperty);

            if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
            {
                if (optionsList.SortBitmap.ActualWidth + activeName < 1)
                {
                    activeName = 1 - optionsList.SortBitmap.ActualWidth;
                }
                else if (provides + optionsList.SortBitmap.ActualWidth + activeName > parentId.SortBitmap.ActualWidth)
                {
                    activeName = parentId.SortBitmap.ActualWidth - provides - optionsList.SortBitmap.ActualWidth;
                }
            }

            optionsList.SortBitmap.Width += activeName;
        }
        /// <summary>
        /// Drags the top edge by activeName: Top grows by the offset and Height shrinks by it,
        /// keeping the bottom edge fixed, with the same limits as AttachConfig applied vertically.
        /// </summary>
        private void RebuildNode(double activeName)
        {
            var compile = (double)optionsList.SortBitmap.GetValue(Canvas.TopProperty);

            if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
            {
                if (compile + activeName < 0)
                {
                    activeName = -1 * compile;
                }
                else if (activeName > optionsList.SortBitmap.ActualHeight - 1)
                {
                    activeName = optionsList.SortBitmap.ActualHeight - 1;
                }
            }

            optionsList.SortBitmap.SetValue(Canvas.TopProperty, (compile + activeName));
            optionsList.SortBitmap.Height -= activeName;
        }
        /// <summary>
        /// Drags the bottom edge by activeName, keeping the height at least 1 and the bottom inside
        /// the parent's height when clamping is on.
        /// </summary>
        private void DisableDatabase(double activeName)
        {
            var elapsedTime = (double)optionsList.SortBitmap.GetValue(Canvas.TopProperty);

            if (firstSyncObject.RestrictAnnotationsToVisiblePageArea)
            {
                if (optionsList.SortBitmap.ActualHeight + activeName < 1)
                {
                    activeName = 1 - optionsList.SortBitmap.ActualHeight;
                }
                else if (elapsedTime + optionsList.SortBitmap.ActualHeight + activeName > parentId.SortBitmap.ActualHeight)
                {
                    activeName = parentId.SortBitmap.ActualHeight - elapsedTime - optionsList.SortBitmap.ActualHeight;
                }
            }

            optionsList.SortBitmap.Height += activeName;
        }

        /// <summary>
        /// Begins a resize that moves the left and top edges; the result of ResolvePackage() is not
        /// checked here.
        /// </summary>
        internal void CleanForm(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves the left and top edges. Aspect locking needs offsets of the same sign, such as
        /// both negative to grow up and left. ResolvePackage() must have run first, because the
        /// flags are read from the active item.
        /// </summary>
        internal void BuildMemory(double activeName, double keywordsDisposed)
        {
            RebuildActivator(ref activeName, ref keywordsDisposed, true);
            var focusReference = (bool[])optionsList.ResolvePackage;
            if (focusReference[0])
            {
                AttachConfig(activeName);
            }
            if (focusReference[1])
            {
                RebuildNode(keywordsDisposed);
            }
        }
        /// <summary>
        /// Ends a resize of the left and top edges; each edge pair has its own AspectTree value
        /// when it ends.
        /// </summary>
        internal void PublishActivity(Point activeName)
        {
            ChangePane(activeName, AspectTree.lockID);
        }
        internal void EditDockingPane(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves only the top edge, with no aspect locking; the horizontal offset is ignored.
        /// </summary>
        internal void AllocatePath(double activeName, double keywordsDisposed)
        {
            var maxDocuments = (bool[])optionsList.ResolvePackage;
            if (maxDocuments[1])
            {
                RebuildNode(keywordsDisposed);
            }
        }
        internal void ChangeAddin(Point activeName)
        {
            ChangePane(activeName, AspectTree.activeVariable);
        }
        internal void ReduceCommand(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves the right and top edges; aspect locking needs opposite signs, such as right
        /// positive and up negative.
        /// </summary>
        internal void InsertBitmap(double activeName, double keywordsDisposed)
        {
            RebuildActivator(ref activeName, ref keywordsDisposed, false);
            var maxDocuments = (bool[])optionsList.ResolvePackage;
            if (maxDocuments[0])
            {
                ResolveView(activeName);
            }
            if (maxDocuments[1])
            {
                RebuildNode(keywordsDisposed);
            }
        }
        internal void FindPackage(Point activeName)
        {
            ChangePane(activeName, AspectTree.valuesHandle);
        }
        internal void DisposeOutline(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves only the right edge; the vertical offset is ignored.
        /// </summary>
        internal void CopyView(double activeName, double keywordsDisposed)
        {
            var focusReference = (bool[])optionsList.ResolvePackage;
            if (focusReference[0])
            {
                ResolveView(activeName);
            }
        }
        internal void ListStub(Point activeName)
        {
            ChangePane(activeName, AspectTree.handlerCollection);
        }
        internal void NavigateDatabase(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves the right and bottom edges; aspect locking needs offsets of the same sign.
        /// </summary>
        internal void JoinDatabase(double activeName, double keywordsDisposed)
        {
            RebuildActivator(ref activeName, ref keywordsDisposed, true);
            var maxDocuments = (bool[])optionsList.ResolvePackage;
            if (maxDocuments[0])
            {
                ResolveView(activeName);
            }
            if (maxDocuments[1])
            {
                DisableDatabase(keywordsDisposed);
            }
        }
        internal void SaveOptions(Point activeName)
        {
            ChangePane(activeName, AspectTree.timerSet);
        }
        internal void FormatQueue(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves only the bottom edge; the horizontal offset is ignored.
        /// </summary>
        internal void ShowIcon(double activeName, double keywordsDisposed)
        {
            var focusReference = (bool[])optionsList.ResolvePackage;
            if (focusReference[1])
            {
                DisableDatabase(keywordsDisposed);
            }
        }
        internal void LoadSolution(Point activeName)
        {
            ChangePane(activeName, AspectTree.lockCount);
        }
        internal void CloneResource(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves the left and bottom edges; aspect locking needs opposite signs.
        /// </summary>
        internal void OrderLine(double activeName, double keywordsDisposed)
        {
            RebuildActivator(ref activeName, ref keywordsDisposed, false);
            var maxDocuments = (bool[])optionsList.ResolvePackage;
            if (maxDocuments[0])
            {
                AttachConfig(activeName);
            }
            if (maxDocuments[1])
            {
                DisableDatabase(keywordsDisposed);
            }
        }
        internal void AttachBuilder(Point activeName)
        {
            ChangePane(activeName, AspectTree.address);
        }
        internal void ExtractControl(Point activeName)
        {
            ResolvePackage();
        }
        /// <summary>
        /// Moves only the left edge; the vertical offset is ignored.
        /// </summary>
        internal void SavePath(double activeName, double keywordsDisposed)
        {
            var focusReference = (bool[])optionsList.ResolvePackage;
            if (focusReference[0])
            {
                AttachConfig(activeName);
            }
        }
        internal void ReducePlugin(Point activeName)
        {
            ChangePane(activeName, AspectTree.cancelCollection);
        }
        /// <summary>
        /// Begins a resize and, when some axis is allowed, hides every child of the active item's
        /// PartitionStack.
        /// </summary>
        internal void CloneDrive(Point activeName)
        {
            if (ResolvePackage())
            {
                var lockTimeout = optionsList.SortBitmap as PartitionStack;
                for (var dashPattern = 0; dashPattern < lockTimeout.Children.Count; dashPattern++)
                {
                    lockTimeout.Children[dashPattern].Visibility = Visibility.Hidden;
                }
            }
        }
        /// <summary>
        /// Zeroes the offset of each axis the active item may not resize on. Example: (5, 7) with
        /// flags {true, false} becomes (5, 0).
        /// </summary>
        internal void InsertTemplate(ref double activeName, ref double keywordsDisposed)
        {
            var focusReference = (bool[])optionsList.ResolvePackage;

            if (!focusReference[0])
            {
                activeName = 0;
            }
            if (!focusReference[1])
            {
                keywordsDisposed = 0;
            }
        }
        internal void ProcessFile(Point activeName)
        {
            ChangePane(activeName, AspectTree.filterID);
        }
        /// <summary>
        /// Same as CloneDrive: begins a resize and hides the PartitionStack children when some axis
        /// is allowed.
        /// </summary>
        internal void TestControl(Point activeName)
        {
            if (ResolvePackage())
            {
                var lockTimeout = optionsList.SortBitmap as PartitionStack;
                for (var dashPattern = 0; dashPattern < lockTimeout.Children.Count; dashPattern++)
                {
                    lockTimeout.Children[dashPattern].Visibility = Visibility.Hidden;
                }
            }
        }
        internal void RegisterDisk(Point activeName)
        {
            ChangePane(activeName, AspectTree.filterID);
        }

        /// <summary>
        /// Returns true only for PageUp, PageDown, End and Home. Delete passes the selection to
        /// ClearComponent and, like any other key, returns false.
        /// </summary>
        internal override bool ConnectSelection(KeyEventArgs activeName)
        {
            var providePrimaryBitmap = false;

            switch (activeName.Key)
            {
                case Key.PageUp:
                case Key.PageDown:
                case Key.End:
                case Key.Home:
                    providePrimaryBitmap = true;
                    break;
                case Key.Delete:
                    ClearComponent();
                    break;
            }

            return providePrimaryBitmap;
        }
        /// <summary>
        /// Delegates entirely to activeVariable.
        /// </summary>
        internal override bool UncheckComponent(Point activeName, MouseButton keywordsDisposed)
        {
            return activeVariable.UncheckComponent(activeName, keywordsDisposed);
        }
        /// <summary>
        /// Runs the base handling first, then lets activeVariable follow the same pointer input.
        /// </summary>
        internal override void FindWindow(DeploymentProvider activeName, Point keywordsDisposed, Point filterID, MouseButton cancelCollection)
        {
            base.FindWindow(activeName, keywordsDisposed, filterID, cancelCollection);
            activeVariable.FindWindow(activeName, keywordsDisposed, filterID, cancelCollection);
        }
        internal override void ListTemplate(DeploymentProvider activeName, Point keywordsDisposed, Point filterID, MouseButton cancelCollection)
        {
            base.ListTemplate(activeName, keywordsDisposed, filterID, cancelCollection);
            activeVariable.ListTemplate(activeName, keywordsDisposed, filterID, cancelCollection);
        }
        /// <summary>
        /// Finishes a rectangle selection: the old selection is emptied, then items from
        /// activeVariable's SortCommand that match its CleanLine are added. SortCommand is read
        /// before activeVariable.BuildConnection runs, and CleanLine after it.
        /// </summary>
        internal override void BuildConnection(DeploymentProvider activeName, Point keywordsDisposed, Point filterID, MouseButton cancelCollection)
        {
            base.BuildConnection(activeName, keywordsDisposed, filterID, cancelCollection);
            HideOutline();
            var checkErrors = activeVariable.SortCommand;
            activeVariable.BuildConnection(activeName, keywordsDisposed, filterID, cancelCollection);
            if (checkErrors != null)
            {
                var attachConfig = activeVariable.CleanLine;
                // Each item for which CopyForm returns true is a candidate; AddImage then makes
                // the last one added active.
                for (var dashPattern = 0; dashPattern < checkErrors.ConnectSelection.Count; dashPattern++)
                {
                    if (checkErrors.ConnectSelection[dashPattern].CopyForm(attachConfig))
                    {
                        // lockCount picks the kind: true keeps only Link annotations, false only
                        // annotations of other types.
                        if (((checkErrors.ConnectSelection[dashPattern].HideDrive.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.Link) && (lockCount == true)) ||
                        ((checkErrors.ConnectSelection[dashPattern].HideDrive.Annotation.Type != MivaFen.Annotations.PdfAnnotationType.Link) && (lockCount == false)))
                        {
                            this.AddImage(checkErrors.ConnectSelection[dashPattern], true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the base step, then empties the selection.
        /// </summary>
        internal override void SaveXmlFile()
        {
            base.SaveXmlFile();
            HideOutline();
        }
    }
}
