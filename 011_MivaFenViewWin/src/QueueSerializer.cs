/*
 * Holds an array of pages and an index on top of DriveCollection's PageService. Three constructors
 * accept one page, an array, or any sequence.
 */
using System.Collections.Generic;
using MivaFen.View.Annotations;

namespace MivaFen.View.Win
{
    internal class QueueSerializer : DriveCollection
    {
        #region Lifecycle

        internal QueueSerializer(PageService service, PdfVisualPage page, int index)
            : base(service)
        {
            colorToken = new PdfVisualPage[] { page };

            messageMap = index;
        }

        /// <summary>
        /// The array is kept as the same reference, so later changes the caller makes to it are
        /// seen here.
        /// </summary>
        internal QueueSerializer(PageService service, PdfVisualPage[] pages, int index)
            : base(service)
        {
            colorToken = pages;

            messageMap = index;
        }

        /// <summary>
        /// The sequence is enumerated twice, once to count and once to fill, so it must yield the
        /// same items both times. An empty sequence gives a zero-length array.
        /// </summary>
        internal QueueSerializer(PageService service, IEnumerable<PdfVisualPage> pages, int index)
            : base(service)
        {
            int count = 0;

            foreach (PdfVisualPage item in pages)
            {
                count++;
            }

            colorToken = new PdfVisualPage[count];

            count = 0;

            foreach (PdfVisualPage page in pages)
            {
                colorToken[count++] = page;
            }

            messageMap = index;
        }

        #endregion

        #region Properties

        internal int DisconnectView
        {
            get
            {
                return messageMap;
            }
        }

        internal PdfVisualPage[] DisconnectClient
        {
            get
            {
                return colorToken;
            }
        }

        #endregion

        #region Protected

        protected int messageMap;

        protected PdfVisualPage[] colorToken;

        #endregion
    }
}
