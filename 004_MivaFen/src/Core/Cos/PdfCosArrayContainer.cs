/*
 * Holds a PDF COS array as an indirect object with its own object number, and writes it to a save
 * stream once per save pass. Each save context carries an ID (NavigateRegistry), and the three
 * context-ID fields remember which pass last numbered, processed or wrote this object, so repeated
 * calls within one pass do nothing. Numbering through AssignObjectNumber has to come before Write,
 * because WriteNoCheck emits and indexes the object under the number held in rootContainer.
 */
using System.ComponentModel;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Xamarin.Android;

namespace MivaFen.Core.Cos
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PdfCosArrayContainer : Cos.PdfCosArray, StubScope
    {
        /// <summary>
        /// Object number assigned for the current save; Number and ReduceAction read it, and
        /// WriteNoCheck uses it as the offset-table key and in the object header.
        /// </summary>
        private long rootContainer;

        private long containerCache;

        /// <summary>
        /// Stored number that ResolveOutline compares with ReduceAction; when the context's
        /// OpenTreeNode is set and this is nonzero, NavigateToolbar reuses it instead of taking a
        /// new number.
        /// </summary>
        private long nextManager;

        private long messageCount;

        private long lastGenerator;

        /// <summary>
        /// Last save-context IDs seen by ProcessObject, by numbering and by WriteNoCheck, in that
        /// order.
        /// </summary>
        protected int processContextID;

        protected int setObjectNumberContextID;

        protected int saveContextID;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return rootContainer;
            }
            set
            {
            }
        }

        internal long ReduceAction
        {
            get
            {
                return rootContainer;
            }
            set
            {
                rootContainer = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long SequenceNumber
        {
            get
            {
                return containerCache;
            }
            internal set
            {
                containerCache = value;
            }
        }

        internal long EditView
        {
            get
            {
                return nextManager;
            }
            set
            {
                nextManager = value;
            }
        }

        public long OriginalObjectNumber
        {
            get
            {
                return messageCount;
            }
            internal set
            {
                messageCount = value;
            }
        }

        public long FileOffset
        {
            get
            {
                return lastGenerator;
            }
            internal set
            {
                lastGenerator = value;
            }
        }

        internal PdfCosArrayContainer(List<PdfCosObject> versionCache)
            : base(versionCache)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber)
        {
            // saveContext must be a CommandConverter; any other type becomes null and
            // NavigateToolbar throws when it reads NavigateRegistry.
            return NavigateToolbar((saveContext as CommandConverter), objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Unlike NavigateToolbar, this always takes objectNumber, even within the same pass;
            // for example, 7 sets the number to 7 and returns 8 as the next free number.
            setObjectNumberContextID = (saveContext as CommandConverter).NavigateRegistry;
            rootContainer = objectNumber;
            return objectNumber = objectNumber + 1;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessObject(object saveContext)
        {
            CommandConverter buildContext = saveContext as CommandConverter;
            // True only on the first call for a given context ID, so callers visit each object
            // once per pass.
            bool result = processContextID != buildContext.NavigateRegistry;
            processContextID = buildContext.NavigateRegistry;
            return result;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber)
        {
            ResolveOutline(saveContext as CommandConverter, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            CommandConverter saveContext = saveContextObj as CommandConverter;
            saveContextID = saveContext.NavigateRegistry;
            // The position is recorded before any bytes are written, so the offset-table entry for
            // this object number points at the start of the object.
            saveContext.AttachDatabase[rootContainer] = saveContext.RemoveStream.Position;
            // The header and the base array body use rootContainer as set by numbering, and sit
            // between two fixed PdfCosObject byte sequences.
            ActionDictionary.OrderMenuItem(saveContext.RemoveStream, new long[] { rootContainer });
            saveContext.RemoveStream.Write(PdfCosObject.timerHeader, 0, PdfCosObject.propStoreEnabled);
            base.ResolveOutline(saveContext, rootContainer);
            saveContext.RemoveStream.Write(PdfCosObject.cancelLength, 0, PdfCosObject.urlDisposed);
        }

        internal virtual long NavigateToolbar(CommandConverter versionCache, long rootContainer)
        {
            // Numbering happens once per context ID; a repeat call returns its input unchanged.
            if (versionCache.NavigateRegistry != setObjectNumberContextID)
            {
                setObjectNumberContextID = versionCache.NavigateRegistry;

                // With input 7 and OpenTreeNode false, the number becomes 7 and 8 is returned;
                // with OpenTreeNode true and EditView 3, the number becomes 3 and 7 is returned,
                // because no new number was used.
                if (!versionCache.OpenTreeNode)
                {
                    this.rootContainer = rootContainer;
                    rootContainer++;
                }
                else if (nextManager == 0)
                {
                    this.rootContainer = rootContainer;
                    rootContainer++;
                }
                else
                {
                    this.rootContainer = nextManager;
                }
            }
            return rootContainer;

        }

        internal override void ResolveOutline(CommandConverter versionCache, long rootContainer)
        {
            // Writes when DeleteLine is set, when OpenTreeNode is off, or when the assigned number
            // differs from the stored EditView; the context-ID check then allows one write per
            // pass.
            if (DeleteLine || (!versionCache.OpenTreeNode || EditView != ReduceAction))
            {
                if (versionCache.NavigateRegistry != saveContextID)
                {
                    WriteNoCheck(versionCache, rootContainer);
                }
            }
        }
    }
}
