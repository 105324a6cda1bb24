/*
 * Holds the tree of named entries that StoreSet reads from XML. Each ActivityDesigner carries a
 * name in EditAspect, a single value in DeleteAddin or several values in BuildPage, and children
 * in SplitBookmark; PackageCollection is the list type for them.
 */
using System.Collections.Generic;
using System.IO.Compression;
using MivaFen.Core.Xml;

namespace MivaFen.Xamarin.iOS
{
    internal class ActivityDesigner
    {
        internal ActivityDesigner(string nodeInitialized, string nextData, string[] childId)
        {
            this.nodeInitialized = nodeInitialized;
            this.nextData = nextData;
            this.childId = childId;
        }

        internal string EditAspect
        {
            get { return nodeInitialized; }
            set { nodeInitialized = value; }
        }

        internal string DeleteAddin
        {
            get { return nextData; }
            set { nextData = value; }
        }

        internal string[] BuildPage
        {
            get { return childId; }
            set { childId = value; }
        }

        internal PackageCollection SplitBookmark
        {
            get { return sessionLength; }
            set { sessionLength = value; }
        }

        private string nodeInitialized;
        private string nextData;
        private string[] childId;
        private PackageCollection sessionLength;
    }

    internal sealed class PackageCollection : List<ActivityDesigner>
    {
        /// <summary>
        /// The argument is not stored; StoreSet passes null.
        /// </summary>
        internal PackageCollection(RegistryProvider nodeInitialized)
        {
        }
    }
}
