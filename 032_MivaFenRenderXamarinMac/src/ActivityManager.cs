/*
 * Holds the state loaded for one source: an AddinCollection read from a stream, four flags, a
 * coordinate array, a BoundingBox array and an int array. ClearMenu is the factory that fills it.
 * TemplateQueue reaches NavigateGroup through its OpenTreeNode to translate codes, and CheckDomain
 * maps the stored coordinates through a PdfMatrix.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ActivityManager
    {
        private AddinCollection activeOptions;

        private bool parentFilter;

        private bool messageCount;

        private bool cancelID;

        /// <summary>
        /// Flat coordinate array that CheckDomain copies before transforming it; it must be
        /// assigned before CheckDomain is called.
        /// </summary>
        private double[] versionPosition;

        private bool pathSet;

        private BoundingBox[] namesInstance;

        private int[] pathInitialized;

        public ActivityManager() 
        {
            
        }

        internal AddinCollection NavigateGroup
        {
            get { return activeOptions; }
            set { activeOptions = value; }
        }

        internal bool FindPane
        {
            get { return parentFilter; }
            set { parentFilter = value; }
        }

        internal bool RebuildSolution
        {
            get { return messageCount; }
            set { messageCount = value; }
        }

        internal bool DisableComponent
        {
            get { return cancelID; }
            set { cancelID = value; }
        }

        internal double[] InsertXmlFile
        {
            get { return versionPosition; }
            set { versionPosition = value; }
        }

        internal bool PrintXmlFile
        {
            get { return pathSet; }
            set { pathSet = value; }
        }

        internal BoundingBox[] ClearBookmark
        {
            get { return namesInstance; }
            set { namesInstance = value; }
        }

        internal int[] OrderProcess
        {
            get { return pathInitialized; }
            set { pathInitialized = value; }
        }

        /// <summary>
        /// Returns a transformed clone of InsertXmlFile, so the stored array keeps its values; the
        /// incoming array argument is replaced by that clone, and a null InsertXmlFile makes the
        /// call throw.
        /// </summary>
        internal double[] CheckDomain(int activeOptions, PdfMatrix parentFilter, double[] messageCount)
        {
            messageCount = (double[])versionPosition.Clone();
            parentFilter.TransformPoints(messageCount);
            return messageCount;
        }

        /// <summary>
        /// Builds an instance from a stream; if AddinCollection.TestOptions throws, the exception
        /// is swallowed and NavigateGroup stays null, which FindRegistry in TemplateQueue treats as
        /// having no mapping to apply.
        /// </summary>
        internal static ActivityManager ClearMenu(Stream activeOptions, string parentFilter, string messageCount, int cancelID, bool versionPosition, bool pathSet, bool namesInstance)
        {
            ActivityManager info = new ActivityManager();

            try
            {
                info.NavigateGroup = AddinCollection.TestOptions(activeOptions, parentFilter, messageCount, cancelID, pathSet, namesInstance);
            }
            catch (Exception)
            {
            }
            // Assigned whether or not loading the collection succeeded.
            info.PrintXmlFile = versionPosition;
            return info;
        }
    }
}
