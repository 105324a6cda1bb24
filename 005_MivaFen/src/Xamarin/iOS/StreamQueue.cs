/*
 * Wraps another COS object so that it is written as its own numbered object, at most once per save
 * pass. A pass is identified by MemoryInvoker.FindClient. HideClient records the stream offset,
 * writes a header, and then writes the wrapped object between two byte runs.
 */
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    ///<exclude/>
    ///
    internal class StreamQueue : PdfCosObject, AddinProvider {
        private PdfCosObject sessionCount;
        private long activePath;
        private long filterInitialized;
        /// <summary>
        /// parentQuery, optionsCollection and parentFilter hold the last pass id seen by
        /// DetachMethod, HideClient and ProcessObject; all start at 0, so a pass id of 0 counts as
        /// already seen.
        /// </summary>
        private int parentQuery;
        private int optionsCollection;
        private int parentFilter;
        internal StreamQueue(PdfCosObject sessionCount) {
            syncObjectMap = PdfCosObjectType.CosContainer;
            this.sessionCount = sessionCount;
        }

        internal PdfCosObject ShowResource {
            get { return sessionCount; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public long Number
        {
            get
            {
                return RemoveNetwork;
            }
            // The setter ignores its value; numbers are set through RemoveNetwork or the assign
            // methods.
            set { }
        }

        internal long RemoveNetwork {
            get { return activePath; }
            set { activePath = value; }
        }

        internal long ReplaceClient {
            get { return filterInitialized; }
            set { filterInitialized = value; }
        }

        /// <summary>
        /// Assigns a number once per pass. With pass 5 and number 10, the object takes 10 and 11 is
        /// returned; a second call in pass 5 with 11 keeps 10 and returns 11 unchanged.
        /// </summary>
        internal long DetachMethod(MemoryInvoker sessionCount, long activePath) {
            if (sessionCount.FindClient != parentQuery) {
                parentQuery = sessionCount.FindClient;
                this.activePath = activePath;
                // The parameter shadows the field, so this increment only changes the returned
                // next number.
                activePath++;
            }
            return activePath;
        }

        ///<exclude/>
        ///
        public bool ProcessObject(object saveContext) {
            MemoryInvoker a = saveContext as MemoryInvoker;

            // True only on the first call in a pass; the pass id is stored either way.
            bool b = !(parentFilter == a.FindClient);
            parentFilter = a.FindClient;

            return b;
		}

        ///<exclude/>
        ///
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumber(object saveContext, long objectNumber) {
            return DetachMethod(saveContext as MemoryInvoker, objectNumber);
        }

        ///<exclude/>
        ///
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long AssignObjectNumberNoCheck(object saveContext, long objectNumber)
        {
            // Unlike DetachMethod, this always takes the given number and returns the next one.
            parentQuery = (saveContext as MemoryInvoker).FindClient;
            activePath = objectNumber;
            return ++objectNumber;
        }

        internal override void HideClient(MemoryInvoker sessionCount, long activePath) {
            //write the object only if it was not written before
            if (sessionCount.FindClient != optionsCollection) {
                optionsCollection = sessionCount.FindClient;
                sessionCount.NavigateNode[this.activePath] = sessionCount.OpenAddin.Position;
                DialogDesigner.AttachServer(sessionCount.OpenAddin, new long[] { this.activePath });
                sessionCount.OpenAddin.Write(captionPosition, 0, reasonToken);
                // The wrapped object is written inline under this container's number.
                ShowResource.HideClient(sessionCount, this.activePath);
                sessionCount.OpenAddin.Write(propStoreLength, 0, cancelLength);
            }
        }

        ///<exclude/>
        ///
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void Write(object saveContext, long objectNumber) {
            HideClient(saveContext as MemoryInvoker, objectNumber);
        }

        ///<exclude/>
        ///
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void WriteNoCheck(object saveContext, long objectNumber) {
            HideClient(saveContext as MemoryInvoker, objectNumber);
        }
    }
}
