/*
 * Wraps another object so it can be given an object number and written as a separate numbered
 * object. Number assignment, change checks and writing each remember the last context id
 * (BatchBuildPage) they saw. Within one context a number is therefore assigned once and the object
 * is written once, and a new context id repeats each step.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.Wpf
{
    internal class ProjectContext : PdfCosObject, IconAttribute
    {
        private PdfCosObject containedObject;
        private long objectNumber;
        private long savedNumber = 0L;
        /// <summary>
        /// These ids start at 0, so a context whose BatchBuildPage is 0 counts as already seen and
        /// gets no number or output.
        /// </summary>
        private int numberContextId = 0;
        private int writeContextId = 0;
        private int processContextId = 0;

        internal ProjectContext(PdfCosObject containedObject)
        {
            nameEnabled = PdfCosObjectType.CosContainer;
            this.containedObject = containedObject;
        }

        internal PdfCosObject IncreaseToolbar { get { return containedObject; } }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number 
        { 
            get 
            { 
                return DisposeResource; 
            } 
            set 
            {
            } 
        }

        internal long DisposeResource 
        {
            get { return objectNumber; }
            set { objectNumber = value; }
        }

        internal long SavePlugin
        {
            get { return savedNumber; }
            set { savedNumber = value; }
        }

        /// <summary>
        /// With a new context id and nextNumber 12, the object takes 12 and 13 is returned. A
        /// second call in the same context returns 12 without changing anything.
        /// </summary>
        internal long ExitFunction(SymbolInfo context, long nextNumber)
        {
            if (context.BatchBuildPage != numberContextId)
            {
                numberContextId = context.BatchBuildPage;
                this.objectNumber = nextNumber;
                ++nextNumber;
            }
            return nextNumber;
        }

        public bool ProcessObject(object saveContext)
        {
            SymbolInfo context = saveContext as SymbolInfo;
            // True only on the first call for each context id.
            bool changed = processContextId != context.BatchBuildPage;
            processContextId = context.BatchBuildPage;
            return changed;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            return ExitFunction(saveContext as SymbolInfo, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Assigns without the context check and returns the parameter plus one, so 7 gives
            // number 7 and returns 8.
            SymbolInfo context = saveContext as SymbolInfo;
            this.numberContextId = context.BatchBuildPage;
            this.objectNumber = objectNumber;
            return objectNumber += 1;
        }

        internal override void NavigateReference(SymbolInfo context, long number)
        {
            if (context.BatchBuildPage != writeContextId)
            {
                writeContextId = context.BatchBuildPage;
                // Records where this object starts, keyed by its number, before the header and the
                // contained object are written.
                context.DeployOutline[this.objectNumber] = context.SelectControl.Position;
                SolutionOptions.CopyAddin(context.SelectControl, this.objectNumber);
                context.SelectControl.Write(activeCaption, 0, variableCache);
                IncreaseToolbar.NavigateReference(context, this.objectNumber);
                context.SelectControl.Write(namesLength, 0, queryEnabled);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            NavigateReference(saveContext as SymbolInfo, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            NavigateReference(saveContext as SymbolInfo, objectNumber);
        }
    }
}
