/*
 * Shows tile images for one DomainScope visual as ControlQueue children of a canvas, tracking each
 * in messagePosition by its CloneLine key. ShowDisk adds new tiles or swaps the source of known
 * ones. AddProcess drops images that left the current zoom's tile set, and SearchProcess removes
 * already-shown keys from a request dictionary. DetachRegistry rescales images from another zoom
 * to ExtractAction; DisposeTreeNode removes them and hands their tiles to
 * TileManager.UnregisterBuilder.DisablePackage. Each operation has an overload taking a target
 * canvas, so a subclass can put images elsewhere while sharing messagePosition. versionSet holds
 * one tile dictionary per state, picked by FormatTextFile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class NodeProvider : Canvas
    {
        /// <summary>
        /// CloneLine key to the image shown for that tile, whichever canvas holds it.
        /// </summary>
        protected Dictionary<long, ControlQueue> messagePosition;
        /// <summary>
        /// One tile dictionary per state index from FormatTextFile; the base allocates a single
        /// slot.
        /// </summary>
        protected Dictionary<long, BookmarkHelper>[] versionSet;
        protected DomainScope optionsLength;

        /// <summary>
        /// Registers this canvas as the visual's FreeTreeNode. DisposeTextFile is virtual and
        /// called here, so overrides run before derived constructor bodies.
        /// </summary>
        internal NodeProvider(DomainScope visual)
        {
            this.optionsLength = visual;
            if (visual != null)
            {
                visual.FreeTreeNode = this;
            }
            this.messagePosition = new Dictionary<long, ControlQueue>();
            this.DisposeTextFile();
        }

        internal DomainScope ClearResource
        {
            get { return this.optionsLength; }
            // Acts only on a change; a non-null value gets the back-link and ShowBuilder, while
            // null just clears the field.
            set { if (this.optionsLength != value) { this.optionsLength = value; if (this.optionsLength != null) { this.optionsLength.FreeTreeNode = this; this.ShowBuilder(); } } }
        }

        /// <summary>
        /// True when no tile in the current state's dictionary has SearchPlugin set, including when
        /// that dictionary is empty.
        /// </summary>
        internal bool IncreaseCondition
        {
            get
            {
                bool result = true;
                int stateIndex = this.FormatTextFile();
                foreach (var tile in this.versionSet[stateIndex])
                {
                    result = result && !tile.Value.SearchPlugin;
                }
                return result;
            }
        }

        internal virtual void AttachAssistant()
        {

        }

        protected virtual void DisposeTextFile()
        {
            this.versionSet = new Dictionary<long, BookmarkHelper>[1];
            versionSet[0] = new Dictionary<long, BookmarkHelper>();
        }

        internal virtual int FormatTextFile()
        {
            return 0;
        }

        internal virtual void ShowBuilder()
        {

        }

        internal virtual void ShowDisk(IEnumerable<BookmarkHelper> tiles)
        {
            this.ShowDisk(this, tiles, 0);
        }

        /// <summary>
        /// Positions use tileSize = ProcessTeltanex(512); with tileSize 512, column 2 and row 1
        /// give (1024, 512). New images go in at consecutive indices from insertIndex, so they keep
        /// their order and sit below later children.
        /// </summary>
        internal void ShowDisk(Canvas canvas, IEnumerable<BookmarkHelper> tiles, int insertIndex)
        {
            int tileSize = this.optionsLength.DeleteXmlFile.ProcessTeltanex(512);
            foreach (BookmarkHelper tile in tiles)
            {
                if (this.messagePosition.ContainsKey(tile.CloneLine))
                {
                    this.messagePosition[tile.CloneLine].Source = tile.AddProcess;
                }
                else
                {
                    ControlQueue image = new ControlQueue(tile);
                    image.SnapsToDevicePixels = true;
                    image.Source = tile.AddProcess;
                    image.Width = tile.AddProcess.Width;
                    image.Height = tile.AddProcess.Height;
                    Canvas.SetLeft(image, tile.ExitTextFile * tileSize);
                    Canvas.SetTop(image, tile.ProcessTextFile * tileSize);
                    canvas.Children.Insert(insertIndex, image);
                    insertIndex++;
                    this.messagePosition[tile.CloneLine] = image;
                }
            }
        }

        internal virtual void AddProcess(Dictionary<long, BookmarkHelper> tiles)
        {
            this.AddProcess(this, tiles);
        }

        /// <summary>
        /// Zoom comes from whichever tile the dictionary enumerates first, or 0 when empty. Only
        /// images at that zoom missing from tiles are removed. The map is copied first because
        /// removing from it while enumerating would throw.
        /// </summary>
        internal void AddProcess(Canvas canvas, Dictionary<long, BookmarkHelper> tiles)
        {
            int zoom = 0;
            foreach (BookmarkHelper tile in tiles.Values)
            {
                zoom = tile.FreeOutline;
                break;
            }
            Dictionary<long, ControlQueue> images = new Dictionary<long, ControlQueue>(this.messagePosition);
            foreach (var image in images)
            {
                if (!tiles.ContainsKey(image.Key))
                {
                    if (image.Value.CloseTeltanex.FreeOutline == zoom)
                    {
                        canvas.Children.Remove(image.Value);
                        this.messagePosition.Remove(image.Key);
                    }
                }
            }
        }

        internal virtual void SearchProcess(Dictionary<long, BookmarkHelper> tiles)
        {
            this.SearchProcess(this, tiles);
        }

        /// <summary>
        /// Changes the caller's dictionary so it keeps only tiles that have no image yet.
        /// </summary>
        internal void SearchProcess(Canvas canvas, Dictionary<long, BookmarkHelper> tiles)
        {
            foreach (var image in this.messagePosition)
            {
                if (tiles.ContainsKey(image.Key))
                {
                    tiles.Remove(image.Key);
                }
            }
        }

        internal virtual void CopyDockingPane()
        {
            this.CopyDockingPane(this);
        }

        internal void CopyDockingPane(Canvas canvas)
        {
            // Walks backwards so RemoveAt does not shift indices still to be visited.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                if (canvas.Children[i] is ControlQueue)
                {
                    canvas.Children.RemoveAt(i);
                }
            }
            this.messagePosition.Clear();
            // Called after messagePosition is cleared and ControlQueue children are removed from
            // canvas.
            this.SaveLine(canvas);
        }

        internal virtual void CleanDirectory()
        {
            this.CleanDirectory(this);
        }

        internal void CleanDirectory(Canvas canvas)
        {

        }

        internal virtual void DetachRegistry()
        {
            this.DetachRegistry(this);
        }

        internal void DetachRegistry(Canvas canvas)
        {
            int i = 0;
            while (i < canvas.Children.Count)
            {
                ControlQueue image = canvas.Children[i] as ControlQueue;
                if (image != null)
                {
                    // Images at another zoom are moved and scaled by ExtractAction / FreeOutline;
                    // with 4 and 2 the scale is 2, so AttachOptions 100 gives left (int)200 + 1 =
                    // 201.
                    if (image.CloseTeltanex.FreeOutline != this.optionsLength.ExtractAction)
                    {
                        double scale = (double)this.optionsLength.ExtractAction / (double)image.CloseTeltanex.FreeOutline;
                        Canvas.SetLeft(image, (int)(image.CloseTeltanex.AttachOptions * scale) + 1);
                        Canvas.SetTop(image, (int)(image.CloseTeltanex.ResolveNetwork * scale) + 1);
                        image.RenderTransform = new ScaleTransform(scale, scale);
                    }
                }
                i++;
            }
        }

        internal virtual void DisposeTreeNode()
        {
            this.DisposeTreeNode(this);
        }

        internal void DisposeTreeNode(Canvas canvas)
        {
            // Backwards for the same reason as CopyDockingPane; only images at a zoom other than
            // ExtractAction are unmapped, released and removed.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                ControlQueue image = canvas.Children[i] as ControlQueue;
                if (image != null)
                {
                    if (image.CloseTeltanex.FreeOutline != this.optionsLength.ExtractAction)
                    {
                        this.messagePosition.Remove(image.CloseTeltanex.CloneLine);
                        this.optionsLength.DeleteXmlFile.TileManager.UnregisterBuilder.DisablePackage(image.CloseTeltanex);
                        canvas.Children.RemoveAt(i);
                    }
                }
            }
        }

        internal virtual void SaveLine()
        {
            this.SaveLine(this);
        }

        /// <summary>
        /// Releases every image's tile through DisablePackage but leaves the images and map as they
        /// are.
        /// </summary>
        internal void SaveLine(Canvas canvas)
        {
            for (int i = 0; i < canvas.Children.Count; i++)
            {
                ControlQueue image = canvas.Children[i] as ControlQueue;
                if (image != null)
                {
                    this.optionsLength.DeleteXmlFile.TileManager.UnregisterBuilder.DisablePackage(image.CloseTeltanex);
                }
            }
        }

        internal virtual void AttachFunction()
        {
            // Clears every child, not just tile images, and does not call DisablePackage.
            this.Children.Clear();
            this.messagePosition.Clear();
        }

        /// <summary>
        /// The base maps every point to the origin; MemoryResolver overrides this.
        /// </summary>
        internal virtual Point PrintMemory(double x, double y)
        {
            return new Point(0, 0);
        }
    }
}
