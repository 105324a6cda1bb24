/*
 * Describes a page's rectangle on the viewer canvas and holds the rendered tiles kept for it.
 * TestTreeNode and BuildMenuItem act as the position and BuildGroup and TestTeltanex as the size
 * in the overlap and hit tests. Tiles sit in one dictionary per index that SelectView returns.
 * Derived classes can add dictionaries through AddControl and fill the empty virtual hooks.
 * Dispose disposes every stored tile once.
 */
using System.Collections.Generic;

using System;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
    internal class ProjectSet : IDisposable
    {
        protected bool disposed;

        protected bool selected;

        protected int formatVersion;

        protected bool modified;

        protected OutlineEditor designer;


        /// <summary>
        /// One tile dictionary per index; the base class creates only index 0, which matches the
        /// base SelectView.
        /// </summary>
        protected global::System.Collections.Generic.Dictionary<long, DriveList>[] viewValue;

        protected MenuTree outlineTree;

        protected int canvasWidth;
        protected int canvasHeight;

        protected int overdrawTop;
        protected int overdrawWidth;
        protected int overdrawHeight;

        protected int tileIndex;

        protected int copyGenerator;

        internal ProjectSet()
        {
            copyGenerator = 0;

            selected = false;
            outlineTree = new MenuTree();

            modified = true;

            // Virtual call from the constructor: an override runs before the derived constructor
            // body has run.
            AddControl();
        }

        internal bool SelectNode
        {
            get { return selected; }
        }

        internal int DisableStub
        {
            get { return formatVersion; }
        }

        internal bool SaveBuilder
        {
            get { return modified; }
            set { modified = value; }
        }

        internal OutlineEditor SplitStore
        {
            get { return designer; }
            set { designer = value; }
        }

        internal MenuTree ProcessOutline
        {
            get { return outlineTree; }
        }

        /// <summary>
        /// True only when no tile in the current dictionary has UnregisterConnection set; an empty
        /// dictionary gives true.
        /// </summary>
        internal bool ConnectPath
        {
            get
            {
                bool cacheable = true;

                int rot = SelectView();

                foreach (var t in viewValue[rot])
                {
                    if (t.Value.UnregisterConnection)
                    {
                        cacheable = false;
                        break;
                    }
                }

                return cacheable;
            }
        }

        internal int TestTreeNode
        {
            get { return canvasWidth; }
            set { canvasWidth = value; }
        }

        internal int BuildMenuItem
        {
            get { return canvasHeight; }
            set { canvasHeight = value; }
        }

        internal int BuildGroup
        {
            get { return overdrawTop; }
            set { overdrawTop = value; }
        }

        internal int TestTeltanex
        {
            get { return overdrawWidth; }
            set { overdrawWidth = value; }
        }

        internal int CopyRegistry
        {
            get { return overdrawHeight; }
        }

        internal int CloneMemory
        {
            get { return tileIndex; }
        }

        internal virtual MivaFen.Graphics.PdfStandardRectangle UnregisterConnection
        {
            get { return null; }
        }

        internal virtual int ViewMethod
        {
            get { return 0; }
        }

        internal int UpdateXmlFile
        {
            get { return copyGenerator; }
            set { copyGenerator = value; }
        }

        internal virtual int UpdateAspect
        {
            get { return 1; }
        }

        /// <summary>
        /// Returns false only when the rectangles are clearly apart. Touching edges count
        /// differently on each side: x=0 with width 10 overlaps an area at left=10 (0+10 is not
        /// below 10), but x=20 does not overlap left=10 with width=10 (20 ≥ 20).
        /// </summary>
        internal static bool HideIcon(int overdrawX, int overdrawY, int overdrawWidth, int overdrawHeight
                                        , int left, int top, int width, int height)
        {
            if (overdrawX + overdrawWidth < left ||
                overdrawY + overdrawHeight < top ||
                overdrawX >= left + width ||
                overdrawY >= top + height)
                return false;

            return true;
        }

        /// <summary>
        /// Tests the page rectangle against an area at the origin, using left and top as that
        /// area's width and height.
        /// </summary>
        internal virtual bool HideIcon(int left, int top)
        {
            return HideIcon(canvasWidth, canvasHeight, overdrawTop,
                            overdrawWidth, 0, 0, left, top);
        }

        internal virtual void QuoteStore(System.Drawing.Graphics graphics)
        {

        }

        internal virtual void ResolveStub(global::System.Collections.Generic.IEnumerable<DriveList> newTiles, bool changed, int v, object userData)
        {
        }

        /// <summary>
        /// Marks every tile before handing the list to ExtractSymbol with changed set to false.
        /// </summary>
        internal void EditAspect(List<DriveList> newTileQuery, int rot)
        {
            int i;
            for (i = 0; i < newTileQuery.Count; i++)
            {
                newTileQuery[i].UnregisterConnection = true;
            }

            ExtractSymbol(newTileQuery, false, rot);
        }

        protected virtual void AddControl()
        {
            viewValue = new System.Collections.Generic.Dictionary<long, DriveList>[1];
            viewValue[0] = new System.Collections.Generic.Dictionary<long, DriveList>();
        }

        internal virtual int SelectView()
        {
            return 0;
        }

        internal virtual void SelectBuilder(int rot, double zoom)
        {
        }

        internal virtual void OrderTemplate(int rot, int width, int height, int ph)
        {
        }

        /// <summary>
        /// designer must be set and its TileManager must be a ProjectStream, or the cast throws.
        /// Each tile is passed on before the dictionary is cleared.
        /// </summary>
        internal virtual void FindWindow(int rot)
        {
            foreach (var t in viewValue[rot])
            {
                ((ProjectStream)designer.TileManager).OrderStub.HideBuilder(t.Value);
            }

            viewValue[rot].Clear();

            outlineTree.GenerateTreeNode(rot);
        }

        /// <summary>
        /// Shifts the tile by the page position, then tests it against a width×height area at the
        /// origin.
        /// </summary>
        internal virtual bool ToggleTemplate(DriveList pageTile, int width, int height)
        {
            return HideIcon(pageTile.DeleteDrive + canvasWidth, pageTile.CleanBuilder + canvasHeight,
                     pageTile.PrintPage, pageTile.ResolveProject, 0, 0, width, height);
        }

        /// <summary>
        /// Half-open hit test: x must lie in [TestTreeNode, TestTreeNode+BuildGroup), and likewise
        /// for y.
        /// </summary>
        internal virtual bool CheckForm(int x, int y)
        {
            return (x >= canvasWidth && x < canvasWidth + overdrawTop &&
                y >= canvasHeight && y < canvasHeight + overdrawWidth);
        }

        protected virtual void ExtractSymbol(global::System.Collections.Generic.IEnumerable<DriveList> newTiles, bool changed, int v)
        {
        }

        /// <summary>
        /// The disposed guard makes repeat calls do nothing. Tiles in every dictionary are disposed
        /// whatever the value of disposing.
        /// </summary>
        protected virtual void ToggleDeployment(bool disposing)
        {
            if (!disposed)
            {
                foreach (var rot in viewValue)
                {
                    foreach (var tile in rot)
                    {
                        tile.Value.Dispose();
                    }
                    rot.Clear();
                }

                disposed = true;
            }
        }

        #region IDisposable Members

        public void Dispose()
        {
            this.ToggleDeployment(true);
            global::System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
