namespace MivaFen.View.Wpf
{
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Content;
    using MivaFen.Graphics;
    using MivaFen.View.Content;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    /// <summary>
    /// Represents collection of text glyphs.
    /// </summary>
    internal class WindowStack : Canvas
    {
        #region Fields

        /// <summary>
        /// Glyph presenters.
        /// </summary>
        protected Dictionary<long, SelectionService> previousPath;

        /// <summary>
        /// Glyphs.
        /// </summary>
        protected Dictionary<long, TreeNodeScope>[] currentCategory;

        #endregion Fields

        #region Fields

        #region Core

        /// <summary>
        /// Document renderer.
        /// </summary>
        protected LineDictionary lockInitialized;
        #endregion Core

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes new instance of the <see cref="WindowStack"/> class.
        /// </summary>
        /// <param name="documentRenderer">Document renderer.</param>
        internal WindowStack(LineDictionary documentRenderer)
        {
            this.lockInitialized = documentRenderer;

            if (documentRenderer != null)
            {
                // The renderer is given a back reference to this canvas, which TeltanexSettings
                // follows through SortBitmap to reach the page container.
                documentRenderer.SortBitmap = this;
            }
            
            this.previousPath = new Dictionary<long, SelectionService>();

            // Runs a virtual method from the constructor, so a subclass override runs before that
            // subclass's own constructor body.
            this.DeletePlugin();
        } // End of the WindowStack method

        #endregion Constructors

        #region Properties

        #region Model

        /// <summary>
        /// Gets or sets document renderer.
        /// </summary>
        internal LineDictionary HideStore
        {
            get
            {
                return this.lockInitialized;
            }
            set
            {
                if (this.lockInitialized != value)
                {
                    this.lockInitialized = value;

                    if (this.lockInitialized != null)
                    {
                        this.lockInitialized.SortBitmap = this;
                        // FreeTemplate is called only when a different, non-null renderer is set;
                        // setting the same renderer again does nothing.
                        this.FreeTemplate();
                    }
                }
            }
        } // End of the HideStore

        #endregion Model

        /// <summary>
        /// Gets if text glyphs selection is complete.
        /// </summary>
        internal bool EditForm
        {
            get
            {
                bool haveSelection = true;

                // The result is true when the chosen dictionary is empty, and false as soon as any
                // entry has DetachLine set.
                int visualIndex = this.GenerateXmlFile();
                foreach (KeyValuePair<long, TreeNodeScope> kvp in this.currentCategory[visualIndex])
                {
                    haveSelection = haveSelection && !kvp.Value.DetachLine;
                }

                return haveSelection;
            }
        }

        #endregion Properties

        #region Methods

        #region General

        /// <summary>
        /// Joins glyph presenters to text.
        /// </summary>
        internal virtual void JoinPage()
        {
        } // End of the JoinPage method

        #region Helper methods

        /// <summary>
        /// Inits collections to store glyphs and glyph presenters.
        /// </summary>
        protected virtual void DeletePlugin()
        {
            this.currentCategory = new Dictionary<long, TreeNodeScope>[1];
            this.currentCategory[0] = new Dictionary<long, TreeNodeScope>();
        } // End of the DeletePlugin method

        /// <summary>
        /// Index between links where to get modifications.
        /// </summary>
        internal virtual int GenerateXmlFile()
        {
            return 0;
        } // End of the GenerateXmlFile method

        #endregion Helper methods

        /// <summary>
        /// Removes delimiters.
        /// </summary>
        internal virtual void FreeTemplate()
        {
        } // End of the FreeTemplate method

        #endregion General

        #region Operational

        #region Update models

        #region Update ranges

        #region Update glyphs


        /// <summary>
        /// Processes new text glyphs.
        /// </summary>
        /// <param name="indexes">Indexes.</param>
        internal virtual void UncheckVector(IEnumerable<TreeNodeScope> indexes)
        {
            this.UncheckVector(this, indexes, 0);
        } // End of the UncheckVector method

        /// <summary>
        /// Processes new text glyphs.
        /// </summary>
        /// <param name="container">Container.</param>
        /// <param name="indexes">Indexes.</param>
        /// <param name="updateIndex">Index to insert new presenters at.</param>
        internal void UncheckVector(Canvas container, IEnumerable<TreeNodeScope> indexes, int updateIndex)
        {
            // This multiplier turns the tile grid coordinates ViewDevice and RegisterControl into
            // canvas positions for newly created tiles.
            int sizeModifier = this.lockInitialized.ExitDomain.InsertEmulator(512);

            foreach (TreeNodeScope textRenderingStats in indexes)
            {
                // A tile key that is already present only has its image swapped; its position and
                // size stay as they were when it was created.
                if (this.previousPath.ContainsKey(textRenderingStats.RebuildMemory))
                {
                    this.previousPath[textRenderingStats.RebuildMemory].Source = textRenderingStats.UncheckVector;
                }
                else
                {
                    SelectionService gp = new SelectionService(textRenderingStats);
                    gp.SnapsToDevicePixels = true;
                    gp.Source = textRenderingStats.UncheckVector;
                    gp.Width = textRenderingStats.UncheckVector.Width;
                    gp.Height = textRenderingStats.UncheckVector.Height;
                    Canvas.SetLeft(gp, textRenderingStats.ViewDevice * sizeModifier);
                    Canvas.SetTop(gp, textRenderingStats.RegisterControl * sizeModifier);

                    // New tiles go in at consecutive indexes starting at updateIndex, so a batch
                    // keeps the order in which it was enumerated.
                    container.Children.Insert(updateIndex, gp);
                    updateIndex++;

                    // Add throws if a key repeats within indexes, but the ContainsKey check above
                    // sends a key already present to the update branch.
                    this.previousPath.Add(textRenderingStats.RebuildMemory, gp);
                }
            }
        } // End of the UncheckVector method

        #endregion Update glyphs

        #endregion Update ranges

        /// <summary>
        /// Processes removed text glyphs.
        /// </summary>
        internal virtual void ChangeNode(Dictionary<long, TreeNodeScope> indexList)
        {
            this.ChangeNode(this, indexList);
        } // End of the ChangeNode method

        /// <summary>
        /// Processes removed text glyphs.
        /// </summary>
        internal void ChangeNode(Canvas container, Dictionary<long, TreeNodeScope> indexList)
        {
            // The Increase value of the first entry marks which generation is being pruned. With
            // an empty indexList it stays zero.
            int signature = 0;
            foreach (TreeNodeScope textRenderingStats in indexList.Values)
            {
                signature = textRenderingStats.Increase;
                break;
            }
            // A copy is iterated because removing from previousPath while enumerating it would
            // throw.
            Dictionary<long, SelectionService> prevPresenters = new Dictionary<long, SelectionService>(this.previousPath);
            foreach (KeyValuePair<long, SelectionService> gpKvp in prevPresenters)
            {
                if (!indexList.ContainsKey(gpKvp.Key))
                {
                    // Only tiles of the same generation that are missing from indexList are
                    // removed; tiles of other generations are left for ResolvePath.
                    if (gpKvp.Value.EnableMenuItem.Increase == signature)
                    {
                        container.Children.Remove(gpKvp.Value);
                        bool value = this.previousPath.Remove(gpKvp.Key);
                    }
                }
            }
        } // End of the ChangeNode method

        /// <summary>
        /// Processes user data.
        /// </summary>
        internal virtual void AttachPartition(Dictionary<long, TreeNodeScope> memory)
        {
            this.AttachPartition(this, memory);
        } // End of the AttachPartition method

        /// <summary>
        /// Processes user data.
        /// </summary>
        internal void AttachPartition(Canvas container, Dictionary<long, TreeNodeScope> memory)
        {
            // Entries that already have a tile are removed from the caller's dictionary, so memory
            // then holds only keys with no tile yet.
            foreach (KeyValuePair<long, SelectionService> gPresenterKvp in this.previousPath)
            {
                if (memory.ContainsKey(gPresenterKvp.Key))
                {

                    // Removing from memory while enumerating previousPath is allowed, because only
                    // the other dictionary changes.
                    bool value = memory.Remove(gPresenterKvp.Key);
                }
            }
        } // End of the AttachPartition method

        #region Undraw

        /// <summary>
        /// Undraws all glyphs.
        /// </summary>
        internal virtual void ClonePane()
        {
            this.ClonePane(this);
        } // End of the ClonePane method

        /// <summary>
        /// Undraws glyphs.
        /// </summary>
        internal void ClonePane(Canvas container)
        {
            for (int i = container.Children.Count - 1; i >= 0; i--)
            {
                if (container.Children[i] is SelectionService)
                {
                    container.Children.RemoveAt(i);
                }
            }
            this.previousPath.Clear();

            // The tiles have already been detached above, so this loop finds none in container and
            // releases no cache.
            this.RemoveSolution(container);
        } // End of the ClonePane method

        #endregion Undraw

        #region Redraw

        /// <summary>
        /// Redraws all glyphs.
        /// </summary>
        internal virtual void SelectMethod()
        {
            this.SelectMethod(this);
        } // End of the SelectMethod method

        /// <summary>
        /// Redraws glyphs.
        /// </summary>
        internal void SelectMethod(Canvas container)
        {
        } // End of the SelectMethod method

        #endregion Redraw

        #region Redraw

        /// <summary>
        /// Redraws all glyphs.
        /// </summary>
        internal virtual void DisconnectBookmark()
        {
            this.DisconnectBookmark(this);
        } // End of the DisconnectBookmark method

        /// <summary>
        /// Redraws glyphs.
        /// </summary>
        internal void DisconnectBookmark(Canvas container)
        {
            for (int i = 0; i < container.Children.Count; i++)
            {
                SelectionService gp = container.Children[i] as SelectionService;
                if (gp != null)
                {
                    // Tiles whose Increase matches CloseXmlFile are left alone; only tiles from
                    // other generations are rescaled.
                    if (gp.EnableMenuItem.Increase != this.lockInitialized.CloseXmlFile)
                    {
                        // For example, a tile made at 100 and shown now at 150 gets a factor of
                        // 1.5, so a BuildMethod of 40 puts it at left 61.
                        double scaleFactor = (double)this.lockInitialized.CloseXmlFile / (double)gp.EnableMenuItem.Increase;

                        // The added unit matches the one-unit border offset of the page container,
                        // and the int cast drops the fraction.
                        Canvas.SetLeft(gp, (int)(gp.EnableMenuItem.BuildMethod * scaleFactor) + 1);
                        Canvas.SetTop(gp, (int)(gp.EnableMenuItem.ViewMemory * scaleFactor) + 1);
                        gp.RenderTransform = new ScaleTransform(scaleFactor, scaleFactor);
                    }
                }
            }
        } // End of the DisconnectBookmark method

        #endregion Redraw

        /// <summary>
        /// Removes glyphs.
        /// </summary>
        internal virtual void ResolvePath()
        {
            this.ResolvePath(this);
        } // End of the ResolvePath method

        /// <summary>
        /// Removes glyphs.
        /// </summary>
        internal void ResolvePath(Canvas container)
        {
            // The loop runs backwards because children are removed by index while iterating.
            for (int i = container.Children.Count - 1; i >= 0; i--)
            {
                SelectionService gp = container.Children[i] as SelectionService;

                if (gp != null)
                {
                    // A tile from an older generation is dropped from the map, the cache and the
                    // container in one step, so the three stay in agreement.
                    if (gp.EnableMenuItem.Increase != this.lockInitialized.CloseXmlFile)
                    {
                        // Get glyph index.
                        long glyphIndex = gp.EnableMenuItem.RebuildMemory;

                        // Remove presenter.
                        this.previousPath.Remove(glyphIndex);

                        // Frees cache space.
                        this.lockInitialized.ExitDomain.TileManager.ExtractReference.ExtractReference(gp.EnableMenuItem);

                        // Remove glyph visual from container.
                        container.Children.RemoveAt(i);
                    }
                }
            }
        } // End of the ResolvePath method

        /// <summary>
        /// Removes glyph layout in cache.
        /// </summary>
        internal virtual void RemoveSolution()
        {
            this.RemoveSolution(this);
        } // End of the RemoveSolution method

        /// <summary>
        /// Removes glyph layout in cache.
        /// </summary>
        internal void RemoveSolution(Canvas container)
        {
            // Tiles stay in the container; only their cache entries are released.
            for (int i = 0; i < container.Children.Count; i++)
            {
                SelectionService gp = container.Children[i] as SelectionService;

                if (gp != null)
                {
                    this.lockInitialized.ExitDomain.TileManager.ExtractReference.ExtractReference(gp.EnableMenuItem);
                }
            }
        } // End of the RemoveSolution method

        /// <summary>
        /// Removes presenters.
        /// </summary>
        internal virtual void ListPane()
        {
            this.Children.Clear();
            this.previousPath.Clear();
        } // End of the ListPane method

        #endregion Update models

        /// <summary>
        /// Gets point with project coordinates from given point with coordinates system related to content container.
        /// </summary>
        /// <param name="left">Left coordinate.</param>
        /// <param name="top">Top coordinate.</param>
        /// <returns>Point with PDF coordinates.</returns>
        internal virtual Point ExtractForm(double left, double top)
        {
            return new Point(0, 0);
        } // End of the ExtractForm method

        #endregion Operational

        #endregion Methods
    } // End of the WindowStack class
} // End of the namespace
