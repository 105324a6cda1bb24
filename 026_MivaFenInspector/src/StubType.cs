/*
 * Stores a markup shape's quad points, color and subtype in the BatchBuildQueue dictionary and
 * rebuilds its drawn appearance from those entries. The property setters write new values into the
 * dictionary and then call SortRegistry, either directly or through SelectAddin. SortRegistry
 * reads the values back and emits PDF content-stream operators (q, cm, m, l, re, h, S, Q) for one
 * of four shapes. It stores the result under lastWindow. Quad points come from three sources:
 * UnregisterTreeNode builds them from a rectangle, SelectAddin transforms an ActionList array, and
 * ResolveXmlFile parses them from XML. SelectMenu and ResolveXmlFile write and read the color and
 * the flat point list as XML attributes.
 */
using System;
using System.Text;
using System.Globalization;
using MivaFen.Core.Xml;

namespace MivaFen.Inspector
{
    public class StubType : ToolbarTree
    {
        /// <summary>
        /// Raw points from the DeployDialog setter, kept so that SaveMemory can run them through
        /// SelectAddin again later.
        /// </summary>
        private ActionList[] parentSession;		
		/// <summary>
		/// Seeds the subtype entry, a unit bounding box {0,0,1,1} and the color {1,1,0}, then
		/// builds the appearance right away, so a new instance draws something before any setter
		/// runs.
		/// </summary>
		public StubType()
            : base()
        {           

            #region Default Values

            this.BatchBuildQueue[SelectionLoader.messageID] = SelectionLoader.cancelToken;
            this.BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[] { 0, 0, 1, 1 });
            this.BatchBuildQueue[SelectionLoader.valuesSet] = new SolutionList(new double[] { 1, 1, 0 });

            #endregion

            this.sessionDisposed = StoreContext.currentName;
            this.SortRegistry(false);
        }		
		/// <summary>
		/// Unlike the default constructor, this one sets no defaults and does not call
		/// SortRegistry, so the entries come from whatever the base constructor took from
		/// idAvailable.
		/// </summary>
		internal StubType(AddinHelper idAvailable)
            : base(idAvailable)
        {
            this.sessionDisposed = StoreContext.currentName;            
        }		
		public WindowService DeleteTemplate
        {
            // Compares the stored subtype string against four CleanDevice names, and any other
            // string keeps the fallback value.
            get
            {
                WindowService allBlocked = WindowService.lineAvailable;
                // An unknown or missing subtype falls back to WindowService.lineAvailable.
                string ids = this.BatchBuildQueue.CleanPackage(CleanDevice.subtype,string.Empty);
                if (ids == CleanDevice.square)
                {
                    allBlocked = WindowService.lineAvailable;
                }
                else if (ids == CleanDevice.widget)
                {
                    allBlocked = WindowService.managerInitialized;
                }
                else if (ids == CleanDevice.link)
                {
                    allBlocked = WindowService.lastPropStore;
                }
                else if (ids == CleanDevice.line)
                {
                    allBlocked = WindowService.activeMessage;
                }
                return allBlocked;
            }
            set
            {                
                // The comparison goes through the getter, so setting the current value again skips
                // the rewrite and the rebuild.
                if (value != this.DeleteTemplate)
                {
                    // The stored name is the annotation prefix, a dot and the enum name.
                    this.BatchBuildQueue[SelectionLoader.messageID] = new DriveLoader(CleanDevice.annotation + "." + value.ToString());
                     this.SortRegistry(false);
                }
            }
        }		
		/// <summary>
		/// Also regenerates the eight quad-point numbers from the new rectangle, with a point order
		/// that depends on FindPartition.
		/// </summary>
		internal override ResourceTree UnregisterTreeNode
        {
            get { return base.UnregisterTreeNode; }
            set
            {
                base.UnregisterTreeNode = value;
                // Any FindPartition outside 0–3 leaves the previous quad points in place, but the
                // appearance is still rebuilt.
                switch(this.FindPartition)
                {
                    case 0:
                        // Case 0 yields the corners (SaveLine,ToggleDatabase),
                        // (AttachDrive,ToggleDatabase), (SaveLine,RebuildAddin),
                        // (AttachDrive,RebuildAddin), and the other cases list the same four
                        // corners in rotated orders.
                        this.BatchBuildQueue[SelectionLoader.urlDisposed] = new SolutionList(new double[] { value.SaveLine, value.ToggleDatabase, value.AttachDrive, value.ToggleDatabase, value.SaveLine, value.RebuildAddin, value.AttachDrive, value.RebuildAddin });
                        break;
                    case 1:
                        this.BatchBuildQueue[SelectionLoader.urlDisposed] = new SolutionList(new double[] { value.SaveLine, value.RebuildAddin, value.SaveLine, value.ToggleDatabase, value.AttachDrive, value.RebuildAddin, value.AttachDrive, value.ToggleDatabase });
                        break;
                    case 2:
                        this.BatchBuildQueue[SelectionLoader.urlDisposed] = new SolutionList(new double[] { value.AttachDrive, value.RebuildAddin, value.SaveLine, value.RebuildAddin, value.AttachDrive, value.ToggleDatabase, value.SaveLine, value.ToggleDatabase });
                        break;
                    case 3:
                        this.BatchBuildQueue[SelectionLoader.urlDisposed] = new SolutionList(new double[] { value.AttachDrive, value.ToggleDatabase, value.AttachDrive, value.RebuildAddin, value.SaveLine, value.ToggleDatabase, value.SaveLine, value.RebuildAddin });
                        break;
                }

                this.SortRegistry(false);
            }
        }		
		/// <summary>
		/// The getter pairs the flat number list into points, and the setter only checks and stores
		/// raw points.
		/// </summary>
		public ActionList[] DeployDialog
        {
            get
            {
                ActionList[] result = null;
                SolutionList list = this.BatchBuildQueue[SelectionLoader.urlDisposed] as SolutionList;
                if (list != null)
                {
                    // Integer division drops a trailing odd number, so a list of 9 numbers gives 4
                    // points.
                    result = new ActionList[list.OpenQueue / 2];
                    for (int i = 0; i < result.Length; i += 1)
                    {
                        result[i] = new ActionList(list.BatchBuildNetwork(2 * i), list.BatchBuildNetwork(2 * i + 1));
                    }
                }
                // When keywordsLength is present, each point is mapped with NavigateActivity, so
                // callers see the points in that space rather than as stored.
                if(result != null && this.keywordsLength!=null)
                {
                    for (var i = 0; i < result.Length; i += 1)
                    {
                        result[i] = this.keywordsLength.NavigateActivity(result[i]);
                    }
                }
                return result;
            }
            set
            {
                if(value== null)
                {
                    throw new ArgumentNullException("value");
                }
                else if(value.Length % 4 != 0)
                {
                    throw new ArgumentException("The number of points must be a multiple of 4.");
                }
                this.parentSession = value;
                // Without keywordsLength the points are only kept in parentSession, and the stored
                // quad points and bounding box stay unchanged until SaveMemory runs.
                if (this.keywordsLength != null)
                {
                    this.SelectAddin(this.parentSession);
                }
            }
        }		
		/// <summary>
		/// The component count chooses the color kind: 1 gives ReferenceFactory, 3 gives
		/// PackageSerializer, 4 gives SolutionDictionary, and any other count returns null.
		/// </summary>
		public MenuType ViewOptions
        {
            get
            {
                MenuType result = null;
                SolutionList list = this.BatchBuildQueue[SelectionLoader.valuesSet] as SolutionList;
                if (list != null)
                {
                    var values = list.SavePage();
                    var valuesLength = values.Length;
                    switch (valuesLength)
                    {
                        case 1:
                            result = new ReferenceFactory(values[0]);
                            break;
                        case 3:
                            // Each 0–1 component is scaled to a byte with rounding, for example
                            // 0.5 → 127.5 + 0.5 = 128, and the default {1,1,0} becomes 255,255,0.
                            result = new PackageSerializer((byte)(255 * values[0] + 0.5), (byte)(255 * values[1] + 0.5), (byte)(255 * values[2] + 0.5));
                            break;
                        case 4:
                            result = new SolutionDictionary(values[0], values[1], values[2], values[3]);
                            break;
                    }
                }
                return result;
            }
         
            set
            {
                if (value != null)
                {
                    // Colors whose EditBuilder.ResolveNetwork is one of these three PaneLoader
                    // values are rejected before anything is stored.
                    if (value.EditBuilder.ResolveNetwork == PaneLoader.lastPropStore || value.EditBuilder.ResolveNetwork == PaneLoader.managerInitialized || value.EditBuilder.ResolveNetwork == PaneLoader.activeMessage)
                    {
                        throw new ArgumentOutOfRangeException("value", ""); 
                    }
                    var values = value.FreeView;
                    this.BatchBuildQueue[SelectionLoader.valuesSet] =new SolutionList(values);
                }
                else
                {
                    // A null color removes the entry, and SortRegistry then skips all drawing
                    // because ViewOptions returns null.
                    this.BatchBuildQueue[SelectionLoader.valuesSet]=  null;
                }
                this.SortRegistry(false);
            }
        }		
		/// <summary>
		/// Reapplies the points kept by the DeployDialog setter, which covers the case where
		/// keywordsLength was null when they were set.
		/// </summary>
		protected override void SaveMemory(PaneInvoker idAvailable)
        {
            if (this.parentSession != null)
            {
                this.SelectAddin(this.parentSession);
            }
        }
		/// <summary>
		/// Maps each point through keywordsLength.ReduceOptions and stores the results as a flat
		/// x,y list together with their bounding box {minX,minY,maxX,maxY}. With an empty array the
		/// box stays at MaxValue/MinValue, so it comes out inverted.
		/// </summary>
		private void SelectAddin(ActionList[] idAvailable)
        {
            var minX = double.MaxValue;
            var maxX = double.MinValue;
            var minY = double.MaxValue;
            var maxY = double.MinValue;

            var points = new SolutionList();
            for (int i = 0; i < idAvailable.Length; i += 1)
            {
                var xform = this.keywordsLength.ReduceOptions(idAvailable[i]);
                if (xform.SaveLine < minX)
                {
                    minX = xform.SaveLine;
                }
                if (xform.SaveLine > maxX)
                {
                    maxX = xform.SaveLine;
                }
                if (xform.RebuildAddin < minY)
                {
                    minY = xform.RebuildAddin;
                }
                if (xform.RebuildAddin > maxY)
                {
                    maxY = xform.RebuildAddin;
                }
                points.ExtractOutline(new Component(xform.SaveLine));
                points.ExtractOutline(new Component(xform.RebuildAddin));
            }
            // Both entries are replaced together, so the quad points and the bounding box always
            // describe the same transformed set.
            this.BatchBuildQueue[SelectionLoader.urlDisposed] = points;
            this.BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[] { minX, minY, maxX, maxY });
            this.SortRegistry(false);

        }		
		/// <summary>
		/// Rebuilds the appearance object from the current rectangle, color, subtype and quad
		/// points, and stores it under lastWindow and in managerHandle.
		/// </summary>
		internal override void SortRegistry(bool idAvailable)
        {
            // When rootWindow is set, nothing is rebuilt and the previous appearance stays in
            // place.
            if (this.rootWindow)
            {
                return;
            }
            WindowType provider = new WindowType();
            provider[SelectionLoader.categoryHandle] = SelectionLoader.valuesCollection;            
            provider[SelectionLoader.messageID] = SelectionLoader.categoryInitialized;
            provider[SelectionLoader.nameInstance] = new Component(3);


            SolutionList circle = new SolutionList();
            circle.ExtractOutline(SelectionLoader.filterInstance);

            AddinHelper brd = new AddinHelper();
            brd[SelectionLoader.previousVariable] = circle;                    


            AspectStack da = new AspectStack();
            da[SelectionLoader.categoryHandle] = SelectionLoader.namesDisposed;

            // The two CleanSolution entries are written only when the value is below 1, so a value
            // of 1 or more adds neither.
            if (this.CleanSolution < 1)
            {
                da[SelectionLoader.logInitialized] = new Component(CleanSolution);
                da[SelectionLoader.outputDisposed] = new Component(CleanSolution);
            }

            da[SelectionLoader.wrapperHandle] = SelectionLoader.parentReason;
            AddinHelper d = new AddinHelper();
            d[Constant.Fill] = da;
            brd[SelectionLoader.namesDisposed] = d;

            string entry = Constant.BoundingBox;
            provider[SelectionLoader.previousKeywords] = brd;


            ResourceTree temp = this.UnregisterTreeNode;
            // The rectangle's four coordinates are stored under namesCache.
            var points = new double[] { temp.SaveLine, temp.RebuildAddin, temp.AttachDrive, temp.ToggleDatabase };
            provider[SelectionLoader.namesCache] = new SolutionList(points);
            // This is a PDF matrix [a b c d e f] that translates by (-SaveLine, -RebuildAddin), so
            // that page-space quad points map into the appearance's own coordinates.
            var negatives = new double[]{
                        1,0,0,1, -temp.SaveLine,-temp.RebuildAddin
                    };
            provider[SelectionLoader.cancelEnabled] = new SolutionList(negatives);
            provider.RemoveImage = new DirectoryContext();
            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, entry);

            var col = this.ViewOptions;
            var temp2 = this.BatchBuildQueue[SelectionLoader.urlDisposed] as SolutionList;
            double[] values = null;
            var count = 0;
            // Without a quad list, count stays 0 and every subtype below takes its single-shape
            // fallback.
            if (temp2 != null)
            {
                values = temp2.SavePage();
                // There are eight numbers per quad and count is length/4, so count is two per
                // quad. Stepping i by 2 with idx = i*4 reaches each quad's start: 16 numbers give
                // count 4, so idx takes the values 0 and 8.
                count = values.Length / 4;
            }
            // Without a color, none of the drawing operators are written, but the appearance is
            // still wrapped and stored below.
            if (col != null)
            {
                var mode = col.PublishReference(this.idAvailable, 1);
                switch (this.DeleteTemplate)
                {                    
                    // This subtype fills each quad and passes true to OrderPartition, unlike the
                    // three stroked cases, which pass false.
                    case WindowService.lineAvailable:
                        BookmarkLoader.OrderPartition(provider.RemoveImage, this.idAvailable, 0, mode, true);
                        // The test needs at least one whole quad (8 numbers), because fewer would
                        // make the reads at idx+6 and idx+7 go out of range.
                        if (count > 1)
                        {
                            for (int i = 0; i < count; i += 2)
                            {
                                var idx = i * 4;
                                // The rectangle is traced from point 1 (idx, idx+1) to point 4
                                // (idx+6, idx+7) and back, and h closes the path. Points 2 and 3
                                // are never read.
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx], values[idx + 1] });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx + 6], values[idx + 1] });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx + 6], values[idx + 7] });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx], values[idx + 7] });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "h");
                            }
                        }
                        else
                        {
                            // In PDF, re takes x, y, width and height, so RemoveProcess and
                            // DisposeMethod act as the width and height here.
                            BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { temp.SaveLine, temp.RebuildAddin, temp.RemoveProcess, temp.DisposeMethod });
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "re");
                        }
                        break;

                    // This case strokes one line per quad along its third-to-fourth point edge.
                    case WindowService.managerInitialized:
                        BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "q");
                        BookmarkLoader.OrderPartition(provider.RemoveImage, this.idAvailable, 1, mode, false);                        
                        if (count > 1)
                        {
                            for (int i = 0; i < count; i += 2)
                            {
                                var idx = i * 4;
                                // Each endpoint is raised by one unit in y, for example point 3 at
                                // (10,20) becomes (10,21).
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx + 4], values[idx + 5] + 1 });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { values[idx + 6], values[idx + 7] + 1 });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "S");
                            }
                        }
                        else
                        {
                            // The fallback draws a single segment that ends at (RemoveProcess, 0).
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "m");
                            BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { temp.RemoveProcess, 0 });
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                        }
                        break;

                    // The fallback strokes a horizontal line at half of DisposeMethod, from x = 0
                    // to x = RemoveProcess.
                    case WindowService.lastPropStore:
                        BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "q");
                        BookmarkLoader.OrderPartition(provider.RemoveImage, this.idAvailable, 2, mode, false);
                        if (count > 1)
                        {
                            for (int i = 0; i < count; i += 2)
                            {
                                var idx = i * 4;
                                // The strike-out runs from the midpoint of points 1 and 3 to the
                                // midpoint of points 2 and 4, which puts it through the middle of
                                // the region.
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { (values[idx] + values[idx + 4]) / 2, (values[idx + 1] + values[idx + 5]) / 2 });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { (values[idx + 2] + values[idx + 6]) / 2, (values[idx + 3] + values[idx + 7]) / 2 });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "S");
                            }
                        }
                        else
                        {
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "m");
                            BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { 0, temp.DisposeMethod / 2 });
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");

                            BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { temp.RemoveProcess, temp.DisposeMethod / 2 });
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "S");
                        }
                        break;

                    // For each quad this case draws a zigzag inside its own q…Q pair, after moving
                    // the origin to point 3 and rotating it toward point 4.
                    case WindowService.activeMessage:
                        BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "q");
                        BookmarkLoader.OrderPartition(provider.RemoveImage, this.idAvailable, 3, mode, false);                        
                        
                        if (count > 1)
                        {
                            for (int i = 0; i < count; i += 2)
                            {
                                var idx = i * 4;
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "q");

                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { 1, 0, 0, 1, 
                                    values[idx + 4], values[idx + 5] });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "cm");

                                // The edge angle is in degrees, so point 3 at (0,0) and point 4 at
                                // (10,10) give 45.
                                var angle = Math.Atan2(values[idx + 7] - values[idx + 5], values[idx + 6] - values[idx + 4]) * 180 / Math.PI;
                                var xform = ActionEventArgs.RemoveGroup(angle);
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] {
                            xform.ToggleDatabase,xform.EditConfig,xform.RemoveProcess,xform.DisposeMethod,xform.ExitAssistant,xform.EditSymbol });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "cm");
                                // The edge length sets how far the zigzag runs along the rotated x
                                // axis.
                                var distance = Math.Sqrt((values[idx + 4] - values[idx + 6]) * (values[idx + 4] - values[idx + 6]) + (values[idx + 5] - values[idx + 7]) * (values[idx + 5] - values[idx + 7]));
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[2]);
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                bool colored = true;
                                // Both the step and the amplitude are 2π (about 6.28). A distance
                                // of 20 gives vertices at t ≈ 6.28, 12.57 and 18.85, with y
                                // alternating +6.28, −6.28, +6.28.
                                double step = 2 * Math.PI;
                                for (double t = step; t < distance; t += step)
                                {
                                    BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { t, colored ? step : -step });
                                    BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                    colored = colored != true;
                                }

                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "S");
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "Q");
                            }
                        }
                        else
                        {
                            // The same zigzag runs unrotated along x up to RemoveProcess, and it
                            // starts without any m or l operator.
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "q");
                            var colored = true;
                            var step = 2 * Math.PI;
                            for (double t = step; t < temp.RemoveProcess; t += step)
                            {
                                BookmarkLoader.SaveLine(provider.RemoveImage, new double[] { t, colored ? step : -step });
                                BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "l");
                                colored = colored != true;
                            }
                            BookmarkLoader.NavigateXmlFile(provider.RemoveImage, "S");
                        }                        
                        break;
                }
            }
            // The assembled stream is passed through StubService.DisposeMethod, and its result
            // replaces the stream before the object is stored.
            provider.RemoveImage = StubService.DisposeMethod(provider.RemoveImage);
            provider[SelectionLoader.queryHandle] = SelectionLoader.activeOutput;
            AddinHelper xobject = new AddinHelper();
            xobject[SelectionLoader.parentSyncObject] = provider;
            this.BatchBuildQueue[SelectionLoader.lastWindow] = xobject;

            this.managerHandle = new ContextSettings(provider);
        }		
		/// <summary>
		/// The element name is the subtype's enum name in lower case.
		/// </summary>
		protected override bool CleanAssistant(System.Xml.XmlWriter idAvailable)
        {
            idAvailable.WriteStartElement(this.DeleteTemplate.ToString().ToLower());
            return true;
        }		
		/// <summary>
		/// Writes the color and all stored quad-point numbers as attributes after the base
		/// attributes, and ResolveXmlFile reads both of them back.
		/// </summary>
		protected override void SelectMenu(System.Xml.XmlWriter idAvailable)
        {
            base.SelectMenu(idAvailable);            
			MenuType col = this.ViewOptions;
            if (col != null)
            {
                idAvailable.WriteAttributeString(Constant.color, col.ProcessMenu().IncreaseDrive());
            }

            SolutionList temp2 = this.BatchBuildQueue[SelectionLoader.urlDisposed] as SolutionList;
            if (temp2 != null)
            {
                var values = temp2.SavePage();
                StringBuilder items = new StringBuilder();
                for (int i = 0; i < values.Length; i += 1)
                {
                    // Every number ends with a semicolon and uses invariant formatting, so {10,
                    // 20.5} is written as "10;20.5;".
                    items.AppendFormat(CultureInfo.InvariantCulture, "{0};", values[i]);
                }
                idAvailable.WriteAttributeString(Constant.View_Option, items.ToString());
            }


        }		
		/// <summary>
		/// Restores the color and the quad points from the attributes written by SelectMenu, and
		/// also recomputes the bounding box.
		/// </summary>
		internal override void ResolveXmlFile(XmlNode nodePartition, XmlNameCache managerCache)
        {
            base.ResolveXmlFile(nodePartition, managerCache);

            string color;
            if (nodePartition.Attributes.TryGetValue(managerCache.GetName(Constant.color), out color))
            {
                // Assigning to the property runs the ViewOptions setter, so it can throw for
                // rejected colors and it triggers a rebuild.
                this.ViewOptions = PackageSerializer.QuoteStore(color);
            }
            string points;
            if (nodePartition.Attributes.TryGetValue(managerCache.GetName(Constant.View_Option), out points))
            {
                // RemoveEmptyEntries drops the empty piece after the trailing semicolon.
                var tmp2= points.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                var tmp3 = new double[tmp2.Length];
               for(var i=0;i<tmp2.Length;i+=1)
                {
                    // The result of TryParse is ignored, so an entry that fails to parse is stored
                    // as 0.
                    var isOk = double.TryParse(tmp2[i], NumberStyles.Number, CultureInfo.InvariantCulture, out tmp3[i]);
                }
                var minX = double.MaxValue;
                var maxX = double.MinValue;
                var minY = double.MaxValue;
                var maxY = double.MinValue;
                var list = new SolutionList();
                for (var i = 0; i < tmp3.Length; i += 1)
                {
                    // The numbers alternate x and y, so even indexes update the x range and odd
                    // indexes update the y range.
                    if (i % 2 == 0)
                    {
                        if (tmp3[i] < minX)
                        {
                            minX = tmp3[i];

                        }
                        if (tmp3[i] > maxX)
                        {
                            maxX = tmp3[i];
                        }
                    }
                    else
                    {
                        if (tmp3[i] < minY)
                        {
                            minY = tmp3[i];
                        }
                        if (tmp3[i] > maxY)
                        {
                            maxY = tmp3[i];
                        }
                    }
                    list.ExtractOutline(new Component(tmp3[i]));
                }
                // No rebuild follows these assignments, so the appearance is only updated by a
                // later SortRegistry call.
                this.BatchBuildQueue[SelectionLoader.urlDisposed] = list;
                this.BatchBuildQueue[SelectionLoader.activePropStore] = new SolutionList(new double[] { minX, minY, maxX, maxY });

            }
        }
    }
}
