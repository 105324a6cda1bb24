/*
 * Represents one page of a document view as a tiled bitmap. SearchCondition works out the page's
 * pixel size and origin for a scale and zoom. UncheckGroup cuts that size into 512-pixel tiles,
 * keeps the ones EnableBuilder accepts against the client area, and asks the view's TileManager
 * for them. DetachPlugin and DisconnectStub handle tiles handed back to the page. The page's
 * AspectLoader children get the same scale, tile and clear calls. Helper methods convert between
 * page units and bitmap pixels, hit-test children, hold search results, and set child visibility
 * and cursors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Windows;
using MivaFen.Annotations;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Collections;
using MivaFen.View.Annotations;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
    internal class GroupDictionary : DomainInfo
    {
        /// <summary>
        /// Orders pages by their position in the owning view's Pages list. A page missing from that
        /// list gets index -1 and sorts first. Indices are non-negative list positions, so the
        /// subtraction cannot overflow.
        /// </summary>
        internal class TemplateLayout : IComparer<GroupDictionary>
        {
            public int Compare(GroupDictionary left, GroupDictionary right)
            {
                int iPage1 = left.DisconnectStream.Pages.IndexOf(left);
                int iPage2 = right.DisconnectStream.Pages.IndexOf(right);

                return iPage1 - iPage2;
            }
        }

        /// <summary>
        /// DisconnectView sets m_bFinishRender, and DisconnectStub or ChangePage clears it. Each
        /// DisconnectView is therefore followed by at most one ReduceActivity or UnregisterPlugin
        /// call on the view. Once bHandledExposed is true, it stays true until one of those two
        /// resets it.
        /// </summary>
        bool bHandledExposed, m_bNeedHandleExposed, m_bFinishRender;
        List<PdfVisualTextSearchResult> m_SearchResults;
        List<AspectLoader> m_Children;

        PdfVisualPage m_Page;
        int m_cloneStub;
        int m_disposeWindow;

        /// <summary>
        /// Wraps each of the page's visual annotations in an AspectLoader through GenerateAssembly,
        /// in the page's order. Each one is pointed at the same document view that is stored in
        /// lastColor.
        /// </summary>
        internal GroupDictionary(PdfVisualPage page, PdfDocumentView document)
        {
            this.m_Page = page;
            this.lastColor = document;
            this.m_bFinishRender = false;
            this.categoryHandle = true;

            this.bHandledExposed = false;
            this.m_bNeedHandleExposed = false;
            m_SearchResults = new List<PdfVisualTextSearchResult>();

            m_Children = new List<AspectLoader>();

            for (int i = 0; i < page.VisualAnnotations.Count; i++)
            {
                AspectLoader annotation = AspectLoader.GenerateAssembly(page.VisualAnnotations[i], this);
                annotation.DisconnectStream = document;
                m_Children.Add(annotation);
            }
        }

        internal List<PdfVisualTextSearchResult> IncreaseView { get { return this.m_SearchResults; } }
        internal List<AspectLoader> DisposeProject { get { return this.m_Children; } }
        internal PdfVisualPage DisposeOptions { get { return this.m_Page; } }

        internal int CloneStub
        {
            get { return this.m_cloneStub; }
            set { this.m_cloneStub = value; }
        }

        internal int DisposeWindow
        {
            get { return this.m_disposeWindow; }
            set { this.m_disposeWindow = value; }
        }

        internal int AttachFunction
        {
            get { return this.nodeCount + 2; }
        }

        internal int BatchBuildProject
        {
            get { return this.reasonCount + 2; }
        }     

        internal override PdfStandardRectangle UncheckClient
        {
            get { return this.m_Page.Page.VisibleBox; }
        }

        internal override int NavigateReference
        {
            get { return this.m_Page.Page.Rotation; }
        }

        /// <summary>
        /// Each tile is first passed through its UncheckClient. The page counts as current only if
        /// every tile was made for the current scale (sessionInitialized) and the current
        /// generation (BuildStub). One stale tile stops the TestReference call, while an empty set
        /// counts as current. DisconnectStub runs whenever loadThumbnail is set, whatever state the
        /// tiles are in.
        /// </summary>
        internal override void DetachPlugin(IEnumerable<ConditionScope> missingTiles, bool loadThumbnail, int iOrder, object obj)
        {
            bool bRenderPage = true;
            foreach (ConditionScope tile in missingTiles)
            {
                tile.UncheckClient();

                if (tile.ToggleBuilder == this.sessionInitialized)
                {
                    if (tile.UncheckGroup == this.BuildStub) continue;
                }

                bRenderPage = false;
            }

            if (this.idCollection != null && bRenderPage)
            {
                this.idCollection.TestReference(missingTiles);
            }

            if (loadThumbnail)
            {
                this.DisconnectStub(missingTiles, true, iOrder);
            }
        }
      
        /// <summary>
        /// Each call starts a new tile generation by incrementing BuildStub, so tiles built before
        /// the call fail DetachPlugin's check. bHandledExposed turns true when the scale changes
        /// while m_bNeedHandleExposed is set, and then stays true.
        /// </summary>
        internal override void SearchCondition(int scale, double dZoom)
        {
            this.BuildStub++;

            if (!this.bHandledExposed)
            {
                this.bHandledExposed = (this.sessionInitialized != scale && this.m_bNeedHandleExposed);
            }
            else
            {
                this.bHandledExposed = true;
            }

            this.sessionInitialized = scale;

            PdfPage page = this.m_Page.Page;

            // From the returned box, entries 0 and 1 become the page origin, entry 2 minus entry 0
            // the width, and entry 3 minus entry 1 the height. UserUnit is multiplied in, so
            // UserUnit 2 at zoom 1.5 gives a factor of 3 on both axes.
            int[] iRet = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * dZoom, page.UserUnit * dZoom);

            this.nodeCount = iRet[2] - iRet[0];
            this.reasonCount = iRet[3] - iRet[1];
            this.nameAvailable = iRet[0];
            this.sessionEnabled = iRet[1];            

            for (int i = 0; i < this.m_Children.Count; i++)
            {
                this.m_Children[i].SearchCondition(scale, dZoom);
            }
        }

        /// <summary>
        /// Cuts the page bitmap into a grid of tiles up to 512 by 512, rounding the counts up. For
        /// example, a 1300 by 700 bitmap gives 3 columns and 2 rows, with the last column 276 wide
        /// and the last row 188 high. Note that top holds x times 512 and left holds y times 512.
        /// Both are shifted by the page origin before EnableBuilder tests them against the client
        /// rectangle starting at 0,0.
        /// </summary>
        internal override void UncheckGroup(int scale, int iOrder, int clientWidth, int clientHeight)
        {
            Dictionary<long, ConditionScope> tiles = new Dictionary<long, ConditionScope>();

            // for big bitmap, align tile size at 512
            int iYCount = (this.reasonCount + 512 - 1) / 512;
            int iXCount = (this.nodeCount + 512 - 1) / 512;
            
            for (int y = 0; y < iYCount; y++)
            {
                for (int x = 0; x < iXCount; x++)
                {
                    int top = x * 512;
                    int left = y * 512;
                    
                    // tile width and height
                    int iTileWidth = Math.Min(this.nodeCount - top, 512);
                    int iTileHeight = Math.Min(this.reasonCount - left,512);

                    if (this.EnableBuilder(top + this.wrapperCollection, left + this.log,iTileWidth, iTileHeight, 0, 0, clientWidth,clientHeight))
                    {
                        ConditionScope tile = new ConditionScope(this, scale, iOrder, y, x, iTileWidth, iTileHeight);
                        // Tiles are keyed by ClearProject, and Dictionary.Add throws if two tiles
                        // share a key.
                        tiles.Add(tile.ClearProject, tile);
                    }
                }
            }

            if (this.idCollection != null) {
                this.idCollection.IncreaseCommand(tiles);
                this.idCollection.NavigateReference(tiles);
            }

            // get back all of the cached tiles.
            double dZoomProjected = (this.lastColor.Zoom / 100d) * this.lastColor.ActiveDpi / 72d;
            Dictionary<long, ConditionScope> cachedTiles = this.lastColor.TileManager.AddPackage(tiles, this.userDataID, 0, dZoomProjected, dZoomProjected);

            // Collects the returned tiles whose OrderAspect flag is clear. If every requested tile
            // is in that state, idCollection also gets AllocateStream.
            List<ConditionScope> missingTiles = new List<ConditionScope>();
            foreach (KeyValuePair<long, ConditionScope> kvp in cachedTiles)
            {
                if (!kvp.Value.OrderAspect) { missingTiles.Add(kvp.Value); }
            }

            if (this.idCollection != null) {
                this.idCollection.TestReference(missingTiles);

                if (missingTiles.Count == tiles.Count) {
                    this.idCollection.AllocateStream();
                }
            }           

            // Each child is called once for each index below its IncreaseProcess count, with that
            // index passed in the scale argument's place.
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                for (int j = 0; j < this.m_Children[i].IncreaseProcess; j++)
                {
                    this.m_Children[i].UncheckGroup(j, iOrder, clientWidth, clientHeight);
                }
            }
        }

        /// <summary>
        /// Clears the page's own state through the base class first, then each child's state, with
        /// the same scale.
        /// </summary>
        internal override void ClearProject(int scale)
        {
            base.ClearProject(scale);

            for (int i = 0; i < this.m_Children.Count; i++)
            {
                this.m_Children[i].ClearProject(scale);
            }
        }

        /// <summary>
        /// Returns the share of the page bitmap that lies inside a viewport of the given size, with
        /// the page placed at its origin (wrapperCollection, log). Example: a 1000 by 1000 page at
        /// origin -200,0 in an 800 by 600 viewport keeps x 0–800 and y 0–600, giving 480000 /
        /// 1000000 = 0.48.
        /// </summary>
        internal double OrderReference(Size size)
        {
            int iMinX1 = Math.Max(this.wrapperCollection, 0);
            int iMinY1 = Math.Max(this.log, 0);
            int iMaxX2 = Math.Min(this.wrapperCollection + this.nodeCount, (int)size.Width);
            int iMaxY2 = Math.Min(this.log + this.reasonCount, (int)size.Height);

            return ((double)((iMaxX2 - iMinX1) * (iMaxY2 - iMinY1))) / (double)(this.nodeCount * this.reasonCount);
        }

        /// <summary>
        /// Maps a rectangle from page units to bitmap pixels. The size is scaled and rounded on its
        /// own, not taken as the difference of two rounded corners.
        /// </summary>
        internal Rect DisableStore(PdfVisualRectangle rect)
        {
            Point p1 = ClearAspect(rect.Left, rect.Top);
            
            int iWidth = (int)((this.nodeCount * rect.Width / this.m_Page.Page.Width) + 0.5);
            int iHeight = (int)((this.reasonCount * rect.Height / this.m_Page.Page.Height) + 0.5);

            return new Rect(p1.X, p1.Y,iWidth, iHeight);
        }

        /// <summary>
        /// Scales page units to bitmap pixels by the ratio of bitmap size to page size. Adding 0.5
        /// before truncating rounds non-negative values to nearest. A 1224-pixel bitmap of a page
        /// 612 wide maps x 100 to 200. The result is relative to the bitmap's corner, and the page
        /// origin is not added.
        /// </summary>
        internal Point ClearAspect(double x, double y)
        {
            int iPX = (int)((this.nodeCount * x / this.m_Page.Page.Width) + 0.5);
            int iPY = (int)((this.reasonCount * y / this.m_Page.Page.Height) + 0.5);
            
            return new Point(iPX, iPY);
        }

        /// <summary>
        /// Works the other way for client coordinates: it subtracts the page origin first, then
        /// scales pixels back to page units without rounding. With origin x 100, bitmap width 1224
        /// and page width 612, mouse x 300 becomes 100.
        /// </summary>
        internal PdfPoint SearchNode(double mouseX, double mouseY)
        {
            double x = this.m_Page.Page.Width * (mouseX - this.wrapperCollection) / this.nodeCount;
            double y = this.m_Page.Page.Height * (mouseY - this.log) / this.reasonCount;

            return new PdfPoint(x, y);
        }

        /// <summary>
        /// Converts both corners of a client rectangle and rebuilds the width and height from them.
        /// </summary>
        internal PdfVisualRectangle LoadToolbox(Rect capture)
        {
            PdfPoint p1 = this.SearchNode(capture.X, capture.Y);
            PdfPoint p2 = this.SearchNode(capture.X + capture.Width, capture.Y + capture.Height);

            return new PdfVisualRectangle(p1.X, p1.Y, p2.X - p1.X, p2.Y - p1.Y);
        }

        /// <summary>
        /// While userDataID.RegisterTemplate is positive, the tiles go to its CloseDomain and
        /// nothing else happens. When it is zero and render is set, a page that DisconnectView
        /// marked as in progress has its flags reset. The view then gets ReduceActivity with the
        /// page's index, and idCollection gets AllocateStream.
        /// </summary>
        protected override void DisconnectStub(IEnumerable<ConditionScope> tiles, bool render, int iOrder)
        {
            if (this.userDataID.RegisterTemplate > 0) {
                this.userDataID.CloseDomain(tiles);
            }

            if (this.userDataID.RegisterTemplate == 0 && render)
            {
                if (this.lastColor != null && this.m_bFinishRender)
                {
                    this.m_bNeedHandleExposed = true;
                    this.m_bFinishRender = false;
                    this.bHandledExposed = false;

                    this.lastColor.ReduceActivity(this.lastColor.Pages.IndexOf(this));

                    if (this.idCollection != null)
                    {
                        this.idCollection.AllocateStream();
                    }
                }
            }
        }

        /// <summary>
        /// Marks the page as having a render in progress and tells the view through EditGroup,
        /// passing the page's index in Pages.
        /// </summary>
        internal void DisconnectView()
        {
            this.m_bNeedHandleExposed = false;
            this.m_bFinishRender = true;

            if (this.lastColor != null) {
                this.lastColor.EditGroup(this.lastColor.Pages.IndexOf(this));
            }
        }

        /// <summary>
        /// Closes an in-progress mark without going through DisconnectStub. Only if
        /// DisconnectView's mark is still set are the flags reset and UnregisterPlugin called, so a
        /// second call does nothing.
        /// </summary>
        internal void ChangePage()
        {           
            if (this.lastColor != null)
            {
                if (this.m_bFinishRender)
                {
                    this.m_bNeedHandleExposed = false;
                    this.bHandledExposed = false;
                    this.m_bFinishRender = false;

                    this.lastColor.UnregisterPlugin(this.lastColor.Pages.IndexOf(this));
                }
            }
        }

        /// <summary>
        /// Hit-tests children from the end of the list backwards, so the last child in the list
        /// that contains the point wins. The visibility filter applies after the search. If that
        /// child is a hidden form field or a hidden annotation, null is returned and the children
        /// below it are not tried.
        /// </summary>
        internal AspectLoader ResolveComponent(int px, int py)
        {
            AspectLoader annot = null;
            for (int i = this.m_Children.Count - 1; i >= 0; i--)
            {
                if (this.m_Children[i].SortMethod(px, py))
                {
                    annot = this.m_Children[i];
                    break;
                }
            }

            if (annot != null) {

                if (annot is PackageAttribute) {
                    if (!this.lastColor.ShowFormFields) {
                        annot = null;
                    }                
                }
                else if (!this.lastColor.ShowAnnotations) {
                    annot = null;
                }
            }

            return annot;
        }

        /// <summary>
        /// Collects, in list order, each child whose PrintMenuItem accepts the rectangle. Form
        /// fields (PackageAttribute) are skipped while ShowFormFields is off, and other children
        /// while ShowAnnotations is off.
        /// </summary>
        internal List<AspectLoader> SortAssistant(Rect rect)
        {
            List<AspectLoader> annots = new List<AspectLoader>();
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                if (this.m_Children[i].PrintMenuItem(rect))
                {
                    if (this.m_Children[i] is PackageAttribute) {
                        if (this.lastColor.ShowFormFields) {
                            annots.Add(this.m_Children[i]);
                        }                       
                    }
                    else {
                        if (this.lastColor.ShowAnnotations) {
                            annots.Add(this.m_Children[i]);
                        }
                    }
                }
            }

            return annots;
        }

        /// <summary>
        /// Returns the bounding box of the annotations, built from their FindDevice/SaveDomain
        /// positions and BuildStream/CleanFile sizes. It needs at least one annotation, and
        /// coordinates within ±999999, because the starting values are not real bounds.
        /// </summary>
        internal Rect ReduceBookmark(IEnumerable<AspectLoader> annots)
        {
            int iMinX = 999999;
            int iMaxX = -999999;
            int iMinY = 999999;
            int iMaxY = -999999;

            foreach (AspectLoader annot in annots) {

                if (annot.FindDevice < iMinX) 
                { 
                    iMinX = annot.FindDevice;
                }

                if (annot.SaveDomain < iMinY) 
                { 
                    iMinY = annot.SaveDomain; 
                }

                if ((annot.FindDevice + annot.BuildStream) > iMaxX) 
                { 
                    iMaxX = annot.FindDevice + annot.BuildStream;
                }

                if ((annot.SaveDomain + annot.CleanFile) > iMaxY) 
                { 
                    iMaxY = annot.SaveDomain + annot.CleanFile;
                }              
            }

            return new Rect(iMinX, iMinY, iMaxX - iMinX, iMaxY - iMinY);
        }

        /// <summary>
        /// Clears the child's DisableGroup before removing it from the list. A child that is not in
        /// the list still has its DisableGroup cleared.
        /// </summary>
        internal void ResolveContext(AspectLoader annot)
        {
            annot.DisableGroup = null;
            bool bRemoved = this.m_Children.Remove(annot);
        }

        internal void OrderDrive()
        {
            //delete all annotation and remove them from container
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                this.m_Children[i].DisableGroup = null;
            }

            this.m_Children.Clear();               
        }

        /// <summary>
        /// Shows or hides the controls of every child except form fields. Hidden keeps the
        /// control's layout space, unlike Collapsed. Children without a control are skipped.
        /// </summary>
        internal void UnregisterClient(bool visible)
        {
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                if (!(this.m_Children[i] is PackageAttribute)) {
                    if (this.m_Children[i].GenerateTextFile != null) {
                        this.m_Children[i].GenerateTextFile.Visibility = (visible ? Visibility.Visible : Visibility.Hidden);
                    }
                }
            }
        }

        /// <summary>
        /// Works like UnregisterClient, but only for form fields (PackageAttribute).
        /// </summary>
        internal void InsertTextFile(bool visible)
        {
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                if (this.m_Children[i] is PackageAttribute) {
                    if (this.m_Children[i].GenerateTextFile != null) {
                        this.m_Children[i].GenerateTextFile.Visibility = (visible ? Visibility.Visible : Visibility.Hidden);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the stored results with the single given result and passes the list to the
        /// ProjectFactory held in idCollection. It always returns false.
        /// </summary>
        internal bool ProcessWindow(PdfVisualTextSearchResult result)
        {
            this.m_SearchResults.Clear();
            this.m_SearchResults.Add(result);
            if (this.idCollection != null) {
                ((this.idCollection as ProjectFactory)).DisableStore(this.m_SearchResults);
            }
            return false;
        }

        /// <summary>
        /// Copies the given items into the page's own list, so later changes to the caller's list
        /// do not affect it.
        /// </summary>
        internal void HideReference(List<PdfVisualTextSearchResult> results)
        {
            this.m_SearchResults.Clear();
            this.m_SearchResults.AddRange(results);
            if (this.idCollection != null) {
                ((this.idCollection as ProjectFactory)).DisableStore(this.m_SearchResults);
            }
        }

        /// <summary>
        /// Empties the stored results and calls ClearAspect on the ProjectFactory held in
        /// idCollection.
        /// </summary>
        internal void PrintImage()
        {
            this.m_SearchResults.Clear();
            if (this.idCollection != null) {
                ((this.idCollection as ProjectFactory)).ClearAspect();
            }
        }

        /// <summary>
        /// Link annotations get the hand cursor only when replaceCursor is true. Every other child,
        /// and links when the flag is false, get the arrow.
        /// </summary>
        internal void BatchBuildCommand(bool replaceCursor)
        {
            for (int i = 0; i < this.m_Children.Count; i++)
            {
                if (this.m_Children[i].PrintBitmap.Annotation.Type == PdfAnnotationType.Link && replaceCursor)
                {
                    this.m_Children[i].GenerateTextFile.Cursor = Cursors.Hand;
                }
                else
                {
                    this.m_Children[i].GenerateTextFile.Cursor = Cursors.Arrow;
                }
            }
        }
    }
}
