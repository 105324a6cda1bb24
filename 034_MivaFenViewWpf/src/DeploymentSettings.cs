using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Collections.Generic;


namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents base class for all thumbnail panels.
    /// </summary>
    class DeploymentSettings : System.Windows.Controls.Canvas
    {
        /// <summary>
        /// Cache of the tile images on this panel, keyed by the tile key, so that a repeated tile
        /// reuses its image instead of adding a new one.
        /// </summary>
        protected Dictionary<long, DeploymentAttribute> parentCancel;
        protected Dictionary<long, SolutionStack>[] childFilter;
        protected QueueSettings valuesDisposed = null;

        /// <summary>
        /// Initialies new instance of the <see cref=" DeploymentSettings"/> class.
        /// </summary>
        /// <param name="container"><see cref="QueueSettings"/> object.</param>
        internal DeploymentSettings(QueueSettings container)
            : base()
        {
            valuesDisposed = container;
            // Registers this panel back on the container, so that the container and the panel
            // refer to each other.
            if (container != null)
                container.ReplaceGroup = this;

            parentCancel = new Dictionary<long, DeploymentAttribute>();

            CleanPath();
        }

        #region internal properties

        /// <summary>
        /// Gets <see cref="QueueSettings"/> object from which panel
        /// is loading thumbnails views.
        /// </summary>
        internal QueueSettings SaveView
        {
            get { return valuesDisposed; }
            set
            {
                // if container has been changed 
                // it is mostly called when changing 
                // view from horizontal to vertical 
                // and vice-versa
                if (valuesDisposed != value)
                {
                    valuesDisposed = value;

                    if (valuesDisposed != null)
                    {
                        valuesDisposed.ReplaceGroup = this;
                        // and build new thumbnail settings. if container is set to null, settings will not 
                        // be rebuilt, because they might be recalled to restore back recently used container
                        // (to avoid unnecessary recalulations)
                        DisableGroup();
                    }
                }
            }
        }



        /// <summary>
        /// Gets the <see cref="Boolean"/> value indicating if all 
        /// thumbnail settings are selected.
        /// </summary>
        internal bool ProcessMenuItem
        {
            // True only when no entry has ViewBookmark set. Once one is found, the result stays
            // false for the rest of the loop. An empty dictionary gives true.
            get
            {
                bool result = true;

                int index = ListBitmap();
                foreach (KeyValuePair<long, SolutionStack> entry in childFilter[index])
                {
                    if (result == true){ 
                        result = !entry.Value.ViewBookmark;
                    }
                }

                return result;
            }
        }

        #endregion


        #region internal methods

        /// <summary>
        /// Unregisters/clears internal stores.
        /// </summary>
        internal virtual void UnregisterStore()
        {
        }

        
        /// <summary>
        /// When overridden, throught this method all internal 
        /// stores are cleared/unregistered. That means that 
        /// as internal child thumbnail panels and other objects
        /// that are depending on <see cref="QueueSettings"/>
        /// object, everything is cleared, so that this pages
        /// view is not influenced by old thumbnails views.
        /// </summary>
        protected virtual void CleanPath()
        {
            // one per page manager, but for future uses is here is array
            // which can be increased with more pages managers 
            // (for example, to manage page columns in one pages view)
            childFilter = new Dictionary<long, SolutionStack>[1];
            // Only index 0 exists, which matches the default ListBitmap result. An override
            // returning any other index needs CleanPath to allocate more dictionaries.
            childFilter[0] = new Dictionary<long, SolutionStack>();
        }

        
        /// <summary>
        /// When overridden, through this method index of 
        /// selected settings dictionary is returned.
        /// </summary>
        /// <returns><see cref="Int32"/> value representing 
        /// index of selected settings dictionary.</returns>
        internal virtual int ListBitmap()
        {
            return 0;
        }


        /// <summary>
        /// When overriden builds thumbnails views control.
        /// </summary>
        internal virtual void DisableGroup()
        {
        }


        /// <summary>
        /// When overridden saves thumbnail settings.
        /// </summary>
        /// <param name="tiles"><see cref="IEnumerable{T}"/> collection
        /// of <see cref="SolutionStack"/> settings to be saved.</param>
        internal virtual void SaveConfig(IEnumerable<SolutionStack> tiles)
        {
            SaveConfig(this, tiles, 0);
        }



        /// <summary>
        /// Displays thumbnails settings for each <see cref="SolutionStack"/> setting
        /// of inserted thumbnail settings collection.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which settings
        /// will be rendered.</param>
        /// <param name="tiles"><see cref="IEnumerable{T}"/> collection of <see cref="SolutionStack"/> 
        /// settings.</param>
        /// <param name="index"><see cref="Int32"/> index of the child on which
        /// settings element will be rendered.</param>
        internal void SaveConfig(Canvas canvas, IEnumerable<SolutionStack> tiles, int index)
        {
            // since thumbnail settings are always same,
            // they are saved in advance
            int tileSize = valuesDisposed.CloseSymbol.AdjustSizeWithScreenDpi(512);

            foreach (SolutionStack item in tiles)
            {
                // A tile that is already shown only gets its bitmap replaced. Its position and
                // size stay as first set.
                if (parentCancel.ContainsKey(item.SaveConfig))
                {
                    parentCancel[item.SaveConfig].Source = item.SelectVector;
                    continue;
                }

                DeploymentAttribute image = new DeploymentAttribute(item);
                image.SnapsToDevicePixels = true;

                image.Source = item.SelectVector;

                image.Width = item.SelectVector.Width;
                image.Height = item.SelectVector.Height;
                SetLeft(image, item.SaveBuilder * tileSize);
                SetTop(image, item.SelectServer * tileSize);

                // Tiles are inserted from index onward and not appended, so that they stay ahead
                // of page views in z-order.
                canvas.Children.Insert(index, image);
                index++;

                parentCancel[item.SaveConfig] = image;
            }
        }


        /// <summary>
        /// When overridden disposes unused thumbnail settings.
        /// </summary>
        /// <param name="tiles"><see cref="Dictionary{TKey,TValue}"/> collection of 
        /// thumbnail settings which must be updated.</param>
        internal virtual void JoinDisk(Dictionary<long, SolutionStack> tiles)
        {
            JoinDisk(this, tiles);
        }


        /// <summary>
        /// Disposes unused thumbnail settings.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which settings
        /// are rendered.</param>
        /// <param name="tiles"><see cref="Dictionary{TKey,TValue}"/> collection of 
        /// thumbnail settings which must be updated.</param>
        internal void JoinDisk(Canvas canvas, Dictionary<long, SolutionStack> tiles)
        {
            // The revision of the first tile stands for the whole set. With an empty set it stays
            // 0.
            int tempSaveRevision = 0;

            // get save revision (reference to current save revision
            // never changes, so only one time it will be taken)
            foreach (SolutionStack item in tiles.Values)
            {
                tempSaveRevision = item.AttachBuilder;
                break;
            }

            // Iterates over a copy because entries are removed from parentCancel inside the loop.
            Dictionary<long, DeploymentAttribute> tempImages = new Dictionary<long, DeploymentAttribute>(parentCancel);
            foreach (KeyValuePair<long, DeploymentAttribute> entry in tempImages)
            {
                // if source settings collection doesn't contain thumbnail 
                // from key value pair in current thumbnails collection
                if (tiles.ContainsKey(entry.Key) == false)
                {
                    // and if thumbnail is from current operation (save revision value number
                    // is same as saved revision value number of thumbnail as it is now) and 
                    // therefore it should be removed from current thumbnails collection.
                    if (entry.Value.ShowStub.AttachBuilder == tempSaveRevision)
                    {
                        canvas.Children.Remove(entry.Value);
                        parentCancel.Remove(entry.Key);
                    }
                }
            }
        }


        /// <summary>
        /// Selects visible thumbnail settings.
        /// </summary>
        /// <param name="tiles"><see cref="Dictionary{TKey,TValue}"/> collection of 
        /// thumbnail settings which must be updated.</param>
        internal virtual void SelectServer(Dictionary<long, SolutionStack> tiles)
        {
            SelectServer(this, tiles);
        }


        /// <summary>
        /// Selects visible thumbnail settings.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which settings
        /// are rendered.</param>
        /// <param name="tiles"><see cref="Dictionary{TKey,TValue}"/> collection of 
        /// thumbnail settings which must be updated.</param>
        internal void SelectServer(Canvas canvas, Dictionary<long, SolutionStack> tiles)
        {
            // Trims the caller's dictionary in place, so only tiles that are not yet shown remain
            // for rendering. The canvas argument is not used.
            foreach (KeyValuePair<long, DeploymentAttribute> entry in parentCancel)
            {
                if (tiles.ContainsKey(entry.Key))
                {
                    // remove thumbnail position which is already visible, because it doesn't 
                    // have to be rendered (it is already rendered)
                    tiles.Remove(entry.Key);
                }
            }
        }

        /// <summary>
        /// Removes and clears stores.
        /// </summary>
        internal virtual void CloneXmlFile()
        {
            CloneXmlFile(this);
        }

        
        /// <summary>
        ///  Removes and clears stores.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which are
        /// thumbnail settings rendered.</param>
        internal void CloneXmlFile(Canvas canvas)
        {
            // clear all children
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                if (canvas.Children[i] is DeploymentAttribute)
                {
                    canvas.Children.RemoveAt(i);
                }
            }

            // clear thumbnail settings cache
            parentCancel.Clear();

            // remove events
            AttachBuilder(canvas);
        }


        /// <summary>
        /// When overridden rebuilds panel for new size.
        /// </summary>
        internal virtual void SaveBuilder()
        {
            SaveBuilder(this);
        }

        
        /// <summary>
        /// Rebuilds panel for new size.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element which will be rebuilded 
        /// for new size.</param>
        internal void SaveBuilder(Canvas canvas)
        {
        }


        /// <summary>
        /// When overridden resizes panel.
        /// </summary>
        internal virtual void SearchToolbox()
        {
            SearchToolbox(this);
        }

        
        /// <summary>
        /// Resizes panel.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element which will be resized.</param>
        internal void SearchToolbox(Canvas canvas)
        {
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                DeploymentAttribute image = canvas.Children[i] as DeploymentAttribute;

                if (image != null)
                {
                    // Tiles rendered at another revision are scaled and not re-rendered. A tile
                    // made at revision 4 and shown at revision 6 gets a factor of 1.5. Its
                    // position is truncated to whole units and shifted by one for the border.
                    if (image.ShowStub.AttachBuilder != valuesDisposed.SaveResource)
                    {
                        double tempZoomFactor = (double)valuesDisposed.SaveResource / (double)image.ShowStub.AttachBuilder;

                        Canvas.SetLeft(image, (int)(image.ShowStub.CloneXmlFile * tempZoomFactor) + 1);
                        Canvas.SetTop(image, (int)(image.ShowStub.ExitDevice * tempZoomFactor) + 1);

                        image.RenderTransform = new ScaleTransform(tempZoomFactor, tempZoomFactor);
                    }
                }
            }
        }



        /// <summary>
        /// When overrided hides thumbnail settings which 
        /// are not visible - performs vertial virtualization.
        /// </summary>
        internal virtual void ToggleAssistant()
        {
            ToggleAssistant(this);
        }

        
        /// <summary>
        ///  Hides thumbnail settings which 
        /// are not visible - performs vertical virtualization.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which are 
        /// thumbnail settings rendered.</param>
        internal void ToggleAssistant(Canvas canvas)
        {
            // Iterates backwards because children are removed during the loop.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                DeploymentAttribute image = canvas.Children[i] as DeploymentAttribute;

                if (image != null)
                {
                    // if saved revision doesn't match with 
                    // current save revision, it means that 
                    // thumbnail settings needs to be hidden
                    if (image.ShowStub.AttachBuilder != valuesDisposed.SaveResource)
                    {
                        // remove thumbnail from thumbnails dictionary
                        bool removed = parentCancel.Remove(image.ShowStub.SaveConfig);

                        //remove thumbnail from global cache
                        ((TreeNodeOptions)valuesDisposed.CloseSymbol.TileManager).RegisterSymbol.RemoveStream(image.ShowStub);

                        // remove setting from children
                        canvas.Children.RemoveAt(i);
                    }
                }
            }
        }



        /// <summary>
        /// When overridden resets/cleares thumbnail color.
        /// </summary>
        internal virtual void AttachBuilder()
        {
            AttachBuilder(this);
        }

        
        /// <summary>
        /// Resets/cleares thumbnail color.
        /// </summary>
        /// <param name="canvas"><see cref="Canvas"/> element on which are 
        /// thumbnail settings rendered.</param>
        internal void AttachBuilder(Canvas canvas)
        {
            // clear color for all thumbnails (reset it to empty bitmap color)
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                DeploymentAttribute image = canvas.Children[i] as DeploymentAttribute;

                if (image != null)
                {
                    ((TreeNodeOptions)valuesDisposed.CloseSymbol.TileManager).RegisterSymbol.RemoveStream(image.ShowStub);
                }
            }
        }


        /// <summary>
        /// When overridden unloads all thumbnails.
        /// </summary>
        internal virtual void DetachDrive()
        {
            // Clears every child of the panel, not only tile images.
            Children.Clear();
            parentCancel.Clear();
        }


        /// <summary>
        /// When overridden determines coordinates of the thumbnail 
        /// according to mouse position in the pages view.
        /// </summary>
        /// <param name="x"><see cref="Double"/> value representing first
        /// coordinate</param>
        /// <param name="y"><see cref="Double"/> value representing second 
        /// coordinate.</param>
        /// <returns><see cref="Point"/> structure.</returns>
        internal virtual Point ReduceDirectory(double x, double y)
        {
            return new Point(0, 0);
        }
        #endregion
    }
}
