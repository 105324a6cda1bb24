/*
 * Wraps another COS object so that it is written as its own numbered object, at most once per save
 * pass. A pass is identified by the FindCommand value of the ToolbarCollection it is given. Three
 * separate fields remember the last pass in which a number was assigned, the object was written,
 * and ProcessObject was asked. AssignObjectNumber and PublishForm hand out a number once per pass,
 * while the NoCheck variant assigns one on every call. ListControl records the object's offset
 * under that number and writes the wrapped object between two fixed byte sequences.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents an embeddable object.
    /// </summary>
    internal class DiskEventArgs : PdfCosObject, Aspect
    {
        private PdfCosObject versionCache;
        private long currentHandler;
        private long activeTimer;
        /// <summary>
        /// Last pass in which a number was assigned. This field, sessionSet and nodeCache all start
        /// at 0, so a pass whose FindCommand is 0 counts as already handled.
        /// </summary>
        private int optionsCount;
        private int sessionSet;
        private int nodeCache;

        internal DiskEventArgs(PdfCosObject versionCache)
            : base()
        {
            childMessage = PdfCosObjectType.CosContainer;
            this.versionCache = versionCache;
        }

        internal PdfCosObject EnableVector { get { return this.versionCache; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number 
        { 
            get { return ReplaceAddin; } 
            // The setter discards its value, so the number changes only through ReplaceAddin or
            // the assignment methods.
            set {} 
        }

        internal long ReplaceAddin
        {
            get { return currentHandler; }
            set { currentHandler = value; }
        }

        internal long SplitTreeNode
        {
            get { return activeTimer; }
            set { activeTimer = value; }
        }

        internal long PublishForm(ToolbarCollection versionCache, long currentHandler)
        {
            if (versionCache.FindCommand != optionsCount)
            {
                optionsCount = versionCache.FindCommand;
                this.currentHandler = currentHandler;
                // This increments the parameter, not the field. For number 10 in a new pass, the
                // object keeps 10 and 11 is returned; a repeat call in the same pass returns its
                // argument unchanged.
                ++currentHandler;
            }

            return currentHandler;
        }

        public bool ProcessObject(object saveContext)
        {
            ToolbarCollection a = saveContext as ToolbarCollection;

            // True only on the first call in each pass.
            bool b = nodeCache != a.FindCommand;

            nodeCache = a.FindCommand;

            return b;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return PublishForm(saveContext as ToolbarCollection,objectNumber);          
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            ToolbarCollection a = saveContext as ToolbarCollection;

            optionsCount = a.FindCommand;
            currentHandler = objectNumber;

            // Assigns whatever the pass state is and always returns the next free number.
            return ++objectNumber;
        }

        internal override void ListControl(ToolbarCollection versionCache, long currentHandler)
        {
            // The number passed in is not used. The wrapped object is written under this object's
            // own number, and only once per pass, which also holds for Write and WriteNoCheck
            // below.
            if (versionCache.FindCommand != sessionSet)
            {
                sessionSet = versionCache.FindCommand;
                versionCache.FindDisk[this.currentHandler] = versionCache.PrintImage.Position;
                ProjectDesigner.ReduceOutline(versionCache.PrintImage, this.currentHandler);
                versionCache.PrintImage.Write(PdfCosObject.previousValues, 0, PdfCosObject.logLength);
                this.EnableVector.ListControl(versionCache, this.currentHandler);
                versionCache.PrintImage.Write(PdfCosObject.captionSet, 0, PdfCosObject.managerPosition);
            }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            ListControl(saveContext as ToolbarCollection, objectNumber);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            ListControl(saveContext as ToolbarCollection, objectNumber);   
        }
    }
}
