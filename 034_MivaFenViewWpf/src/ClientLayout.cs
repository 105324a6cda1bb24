/*
 * A WPF Canvas that keeps one PackageToken visual per ConfigEventArgs item and indexes it in
 * namesID by the item's HideServer key, so later calls can refresh, prune, rescale or remove it.
 * BuildBuilder creates or refreshes visuals. InsertAction and DeployTreeNode compare an incoming
 * item dictionary against namesID. CloneNetwork and SortTextFile act on tokens whose
 * DeleteBookmark differs from the owner's FreeNode, and UncheckAddin, TestPackage and FormatQueue
 * tear visuals down. Most operations pair a virtual overload on this canvas with a worker that
 * takes any Canvas, and both share the same namesID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;

namespace MivaFen.View.Wpf
{
    internal class ClientLayout : Canvas
    {
        /// <summary>
        /// Maps HideServer to the token drawn for it. Every path here that adds tokens to a canvas
        /// or removes them also updates this map, so the two stay in step.
        /// </summary>
        protected Dictionary<long, PackageToken> namesID;
        /// <summary>
        /// One dictionary per index that SortAction can return. The base class allocates a single
        /// slot, and BatchBuildStore reads only the slot chosen by SortAction.
        /// </summary>
        protected Dictionary<long, ConfigEventArgs>[] activeName;
        protected MethodToken categoryLength;
        /// <summary>
        /// categoryLength is assigned before the virtual PrintToolbar runs, so an override can read
        /// it. A derived constructor body has not run yet at that point, so its own fields still
        /// hold their defaults.
        /// </summary>
        internal ClientLayout(MethodToken ownerItem)
        {
            categoryLength = ownerItem;
            if (ownerItem != null)
            {
                ownerItem.ShowAssistant = this;
            }
            namesID = new Dictionary<long, PackageToken>();
            PrintToolbar();
        }

        internal MethodToken DisconnectSelection
        {
            get
            {
                return categoryLength;
            }
            // Reassigning the same instance does nothing. A null value is stored but neither
            // linked back through ShowAssistant nor followed by IncreaseFunction.
            set
            {
                if (!ReferenceEquals(categoryLength, value))
                {
                    categoryLength = value;
                    if (categoryLength != null)
                    {
                        categoryLength.ShowAssistant = this;
                        IncreaseFunction();
                    }
                }
            }
        }

        /// <summary>
        /// True only when no entry in the active slot has EditSolution set. An empty slot also
        /// yields true, because v starts true and the loop never runs.
        /// </summary>
        internal bool BatchBuildStore {
            get {
                bool v = true;
                var z = SortAction();
                foreach (var x in activeName[z])
                {
                    v = v && !x.Value.EditSolution;
                }
                return v;
            }
        }

        internal virtual void ReplaceBuilder()
        {
        }

        protected virtual void PrintToolbar()
        {
            activeName = new Dictionary<long, ConfigEventArgs>[1];
            activeName[0] = new Dictionary<long, ConfigEventArgs>();
        }

        internal virtual int SortAction()
        {
            return 0;
        }

        internal virtual void IncreaseFunction()
        {
        }

        internal virtual void BuildBuilder(IEnumerable<ConfigEventArgs> items)
        {
            BuildBuilder(this, items, 0);
        }

        internal void BuildBuilder(Canvas canvas, IEnumerable<ConfigEventArgs> items, int insertIndex)
        {
            // The scale factor is the owner's CheckSolution of 512, truncated to int. For example,
            // 256 with RemoveResource 2 and OrderEmulator 3 places a new token at (512, 768).
            int dpi = categoryLength.ChangeToolbar.CheckSolution(512d);
            foreach (var annotationAppearance in items)
            {
                ConfigEventArgs annotationAppearance_ = annotationAppearance;
                // A known key only gets its Source swapped. Position and size keep their first
                // values, and insertIndex does not advance.
                if (namesID.ContainsKey(annotationAppearance_.HideServer))
                {
                    namesID[annotationAppearance_.HideServer].Source = annotationAppearance_.BuildBuilder;
                }
                else
                {
                    var annotationVisual = new PackageToken(annotationAppearance_)
                    {
                        SnapsToDevicePixels = true,
                        Source = annotationAppearance_.BuildBuilder,
                        Width = annotationAppearance_.BuildBuilder.Width,
                        Height = annotationAppearance_.BuildBuilder.Height
                    };
                    SetLeft(annotationVisual, annotationAppearance_.RemoveResource * dpi);
                    SetTop(annotationVisual, annotationAppearance_.OrderEmulator * dpi);
                    // New tokens go in at consecutive indices, so they keep the order of items
                    // starting at insertIndex.
                    canvas.Children.Insert(insertIndex, annotationVisual);
                    insertIndex++;
                    namesID[annotationAppearance_.HideServer] = annotationVisual;
                }
            }
        }

        internal virtual void InsertAction(Dictionary<long, ConfigEventArgs> items) {
            InsertAction(this, items);
        }

        internal void InsertAction(Canvas canvas, Dictionary<long, ConfigEventArgs> items) {
            // The bookmark comes from whichever value the dictionary enumerates first. An empty
            // items leaves 0, so only tokens with DeleteBookmark 0 can be pruned.
            int bookmark = 0;
            foreach (var annotationAppearance_ in items.Values)
            {
                bookmark = annotationAppearance_.DeleteBookmark;
                break;
            }
            // Enumerates a copy because removing from namesID while enumerating it would throw
            // InvalidOperationException.
            var tempStored = new Dictionary<long, PackageToken>(namesID);
            foreach (var annotationVisual in tempStored)
            {
                if (!items.ContainsKey(annotationVisual.Key))
                {
                    // Tokens belonging to another bookmark survive even when absent from items.
                    if (annotationVisual.Value.CloneMenu.DeleteBookmark == bookmark)
                    {
                        canvas.Children.Remove(annotationVisual.Value);
                        var splitLast = namesID.Remove(annotationVisual.Key);
                    }
                }
                
            }
        }

        internal virtual void DeployTreeNode(Dictionary<long, ConfigEventArgs> items)
        {
            DeployTreeNode(this, items);
        }

        /// <summary>
        /// Mutates the caller's dictionary: after the call it holds only items that have no token
        /// yet.
        /// </summary>
        internal void DeployTreeNode(Canvas canvas, Dictionary<long, ConfigEventArgs> items)
        {
            foreach (var annotationVisual in namesID)
            {
                if (items.ContainsKey(annotationVisual.Key))
                {
                    var splitLast = items.Remove(annotationVisual.Key);
                }
            }
        }

        internal virtual void UncheckAddin()
        { 
            UncheckAddin(this);
        }

        internal void UncheckAddin(Canvas canvas)
        {
            // Walks backwards so RemoveAt does not shift children that are still to be visited.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                if (canvas.Children[i] is PackageToken)
                {
                    canvas.Children.RemoveAt(i);
                }
            }
            // Cleared after the loop, so entries whose token sits on a different canvas are
            // dropped from the map as well.
            namesID.Clear();
            TestPackage(canvas);
        }

        internal virtual void RebuildPartition()
        {
            RebuildPartition(this);
        }

        internal void RebuildPartition(Canvas canvas)
        {
        }

        internal virtual void CloneNetwork()
        {
            CloneNetwork(this);
        }

        internal void CloneNetwork(Canvas canvas)
        {
            int queueVersion = 0;
            while (queueVersion < canvas.Children.Count)
            {
                PackageToken annotationVisual = canvas.Children[queueVersion] as PackageToken;
                if (annotationVisual != null)
                {
                    if (annotationVisual.CloneMenu.DeleteBookmark != categoryLength.FreeNode)
                    {
                        // The cast makes the division floating-point. For example, FreeNode 200
                        // over DeleteBookmark 100 gives 2.0, so QuoteBitmap 15 becomes left 31 and
                        // the token is drawn at twice its size.
                        double scale = (double)categoryLength.FreeNode / annotationVisual.CloneMenu.DeleteBookmark;
                        SetLeft(annotationVisual, (int)(annotationVisual.CloneMenu.QuoteBitmap * scale) + 1);
                        SetTop(annotationVisual, (int)(annotationVisual.CloneMenu.LoadView * scale) + 1);
                        // Neither DeleteBookmark nor the stored coordinates change, so repeated
                        // calls compute the same placement.
                        annotationVisual.RenderTransform = new ScaleTransform(scale, scale);
                    }
                }
                queueVersion++;
            }
        }

        internal virtual void SortTextFile()
        {
            SortTextFile(this);
        }

        internal void SortTextFile(Canvas canvas)
        {
            // Same backward walk as UncheckAddin, for the same index-shift reason.
            for (int i = canvas.Children.Count - 1; i >= 0; i--)
            {
                PackageToken annotationVisual = canvas.Children[i] as PackageToken;
                if (annotationVisual != null)
                {
                    // The same mismatch test that CloneNetwork uses to rescale. Here such tokens
                    // are removed from the map and the canvas instead, and each CloneMenu is
                    // passed to LoadDomain.
                    if (annotationVisual.CloneMenu.DeleteBookmark != categoryLength.FreeNode)
                    {
                        var splitLast = namesID.Remove(annotationVisual.CloneMenu.HideServer);
                        categoryLength.ChangeToolbar.TileManager.TestAssembly.LoadDomain(annotationVisual.CloneMenu);
                        canvas.Children.RemoveAt(i);
                    }
                }
            }
        }

        internal virtual void TestPackage()
        {
            TestPackage(this);
        }

        /// <summary>
        /// Passes every token's CloneMenu to LoadDomain and leaves the canvas and namesID
        /// unchanged.
        /// </summary>
        internal void TestPackage(Canvas canvas)
        {
            int queueVersion = 0;
            while (queueVersion < canvas.Children.Count)
            {
                var annotationVisual = canvas.Children[queueVersion] as PackageToken;
                if (annotationVisual != null)
                {
                    categoryLength.ChangeToolbar.TileManager.TestAssembly.LoadDomain(annotationVisual.CloneMenu);
                }
                queueVersion++;
            }
        }

        /// <summary>
        /// Removes every child, not only tokens, and skips the LoadDomain calls that UncheckAddin
        /// makes.
        /// </summary>
        internal virtual void FormatQueue()
        {
            Children.Clear();
            namesID.Clear();
        }

        /// <summary>
        /// The base mapping always yields the origin. ComponentDesigner overrides it with a
        /// proportional mapping.
        /// </summary>
        internal virtual Point SortPackage(double x, double y)
        {
            return new Point(0, 0);
        }
    }
}
