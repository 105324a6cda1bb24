/*
 * Wraps another COS object as a numbered container and takes part in a multi-pass save through
 * ComponentSet. Each pass is identified by the context's ClearView value, and separate fields
 * remember the last pass in which a number was assigned, the object was written, and ProcessObject
 * was asked. Numbering must come before writing, because the write files its offset under the
 * stored number.
 */
using System.ComponentModel;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{

    internal class ServerTable : PdfCosObject, ComponentSet
    {
        private PdfCosObject uriInitialized;
        private long generatorDisposed;
        private long childVersion;
        private int previousCaption;
        private int activeSession;
        private int variableID;

        internal ServerTable(PdfCosObject uriInitialized)
        {
            lastLock = PdfCosObjectType.CosContainer;
            this.uriInitialized = uriInitialized;
        }

        internal PdfCosObject SaveTemplate
        {
            get
            {
                return uriInitialized;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return BuildMemory;
            }
            // Assignments are ignored; the number changes only through BuildMemory or the assign
            // methods.
            set
            {
            }
        }

        internal long BuildMemory
        {
            get
            {
                return generatorDisposed;
            }
            set
            {
                generatorDisposed = value;
            }
        }

        internal long IncreaseView
        {
            get
            {
                return childVersion;
            }
            set
            {
                childVersion = value;
            }
        }

        internal long OrderAspect(DockingPaneType uriInitialized, long generatorDisposed)
        {
            // The first call in a pass takes the offered number and returns the next free one;
            // later calls in that pass return the input unchanged. Example: in pass 3, offering 10
            // sets the number to 10 and returns 11; offering 11 again in pass 3 returns 11. Fields
            // start at 0, so a pass whose ClearView is 0 counts as already seen.
            if (uriInitialized.ClearView != previousCaption)
            {
                previousCaption = uriInitialized.ClearView;
                this.generatorDisposed = generatorDisposed;
                generatorDisposed++;
            }

            return generatorDisposed;
        }

        public bool ProcessObject(object saveContext)
        {
            DockingPaneType d = saveContext as DockingPaneType;
            // True only when the pass value differs from the one seen on the previous call; a
            // repeat in the same pass gives false.
            bool v = !(variableID == d.ClearView);
            variableID = d.ClearView;

            return v;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            DockingPaneType d = saveContext as DockingPaneType;
            return OrderAspect(d, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            DockingPaneType d = saveContext as DockingPaneType;
            // Assigns even if a number was already taken in this pass, and returns the next
            // number.
            previousCaption = d.ClearView;
            generatorDisposed = objectNumber;

            return objectNumber = objectNumber + 1;
        }

        internal override void RegisterAction(DockingPaneType uriInitialized, long generatorDisposed)
        {
            // Writes at most once per pass; Write and WriteNoCheck both come through here, so
            // neither skips this check.
            if (uriInitialized.ClearView != activeSession)
            {
                activeSession = uriInitialized.ClearView;
                // The offset is taken before any byte is written, so the table entry points at the
                // start of this object; the field, not the unused parameter, supplies the number.
                uriInitialized.IncreaseFile[this.generatorDisposed] = uriInitialized.AddPackage.Position;
                ResourceEditor.DisposeMemory(uriInitialized.AddPackage, new long[] { this.generatorDisposed });
                uriInitialized.AddPackage.Write(nodeHeader, 0, categoryInstance);
                this.SaveTemplate.RegisterAction(uriInitialized, this.generatorDisposed);
                uriInitialized.AddPackage.Write(managerPosition, 0, firstVersion);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            DockingPaneType d = saveContext as DockingPaneType;
            RegisterAction(d, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber)
        {
            DockingPaneType d = saveContext as DockingPaneType;
            RegisterAction(d, objectNumber);
        }
    }
}
