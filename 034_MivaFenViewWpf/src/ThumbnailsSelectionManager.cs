/*
 * Handles rubber-band selection of thumbnails. Two drag points are turned into a rectangle with
 * non-negative size, GetSelectedPages collects the document page index of every thumbnail that
 * intersects it, and SelectAll moves the highlight adorners from the old selection to the new one.
 * A tile packs its layer, document, item, zoom, row and column into one 64-bit key, and every grid
 * property is decoded from that key; it also keeps a tile bitmap and rendering flags. A view
 * collection binds each inserted view to its own document and skips views it already holds.
 */
using System;
using System.Collections.Generic;
using System.Windows;
namespace MivaFen.View.Wpf
{
    internal class ThumbnailsSelectionManager
    {
        private PdfThumbnailsView m_ParentView;
        private Rect m_SelectionRectangle;
        /// <summary>
        /// Null means nothing is selected. The same numbers come from Document.Pages in
        /// GetSelectedPages and index Pages in SelectAll and PageIsSelected, so the thumbnail order
        /// must match the document page order.
        /// </summary>
        private int[] m_SelectedPages;

        internal ThumbnailsSelectionManager(PdfThumbnailsView parentView)
        {
            m_ParentView = parentView;
            // A default Rect has zero size, not Rect.Empty, so the selection starts inactive but
            // can still intersect a thumbnail that covers the point (0,0).
            m_SelectionRectangle = new Rect();
        }

        internal int[] SelectedPages
        {
            get
            {
                return m_SelectedPages;
            }
        }

        internal int SelectedPagesCount
        {
            get
            {
                if (m_SelectedPages != null)
                {
                    return m_SelectedPages.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// A plain click with no drag leaves width or height at zero, which counts as inactive.
        /// </summary>
        internal bool SelectionActive
        {
            get
            {
                return m_SelectionRectangle.Width > 0 && m_SelectionRectangle.Height > 0;
            }
        }

        /// <summary>
        /// The in-place field assignments work only because m_SelectionRectangle is a field of the
        /// struct Rect; through a property they would not compile.
        /// </summary>
        internal void InitializeSelectionRectangle()
        {
            m_SelectionRectangle.X = 0;
            m_SelectionRectangle.Y = 0;
            m_SelectionRectangle.Width = 0;
            m_SelectionRectangle.Height = 0;
        }

        /// <summary>
        /// Makes the size non-negative whatever the drag direction. For example, topLeft (50,40)
        /// and bottomRight (10,60) give a width of -40, so X becomes 10 and the width 40, while the
        /// height of 20 keeps Y at 40, giving Rect(10,40,40,20).
        /// </summary>
        internal void SetSelectionRectangle(Point topLeft, Point bottomRight)
        {
            m_SelectionRectangle.X = topLeft.X;
            double widthTmp = bottomRight.X - topLeft.X;
            if (widthTmp < 0)
            {
                m_SelectionRectangle.X = bottomRight.X;
                widthTmp = -widthTmp;
            }
            m_SelectionRectangle.Width = widthTmp;
            m_SelectionRectangle.Y = topLeft.Y;
            double heightTmp = bottomRight.Y - topLeft.Y;
            if (heightTmp < 0)
            {
                m_SelectionRectangle.Y = bottomRight.Y;
                heightTmp = -heightTmp;
            }
            m_SelectionRectangle.Height = heightTmp;
        }

        /// <summary>
        /// Recomputes the hits from the current rectangle and then goes through SelectAll(int[]),
        /// so the highlights of the old selection are removed first.
        /// </summary>
        internal void SelectAll()
        {
            int[] pages = GetSelectedPages();
            SelectAll(pages);
        }

        /// <summary>
        /// Removes highlights only from pages listed in VisiblePages, and the cast needs that to be
        /// a HashSet at run time. It then drops both the selection and the rectangle.
        /// </summary>
        internal void SelectNone()
        {
            foreach (PageContainer page in (HashSet<PageContainer>)m_ParentView.VisiblePages)
            {
                page.RemoveHighlightAdorner();
            }
            m_SelectedPages = null;
            m_SelectionRectangle = new Rect();
        }

        /// <summary>
        /// Old adorners must be removed before the field is replaced, because the old indexes are
        /// lost afterwards. A null array also resets the rectangle, whereas an empty array keeps
        /// it. Every index must fall inside Pages, or the list indexer throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        internal void SelectAll(int[] pages)
        {
            IList<PageContainer> thumbnailItems = (List<PageContainer>)m_ParentView.Pages;
            if (m_SelectedPages != null)
            {
                for (int i = 0; i < m_SelectedPages.Length; i++)
                {
                    thumbnailItems[m_SelectedPages[i]].RemoveHighlightAdorner();
                }
            }
            m_SelectedPages = pages;
            if (m_SelectedPages != null)
            {
                for (int i = 0; i < m_SelectedPages.Length; i++)
                {
                    thumbnailItems[m_SelectedPages[i]].AddHighlightAdorner(m_ParentView.SelectionRectangleAppearance);
                }
            }
            else
            {
                m_SelectionRectangle = new Rect();
            }
        }

        /// <summary>
        /// Returns false when nothing is selected. Otherwise it looks up the item's position in
        /// Pages inside the selection array.
        /// </summary>
        internal bool PageIsSelected(PageContainer item)
        {
            int itemIndex = ((List<PageContainer>)m_ParentView.Pages).IndexOf(item);
            return m_SelectedPages != null && Array.IndexOf(m_SelectedPages, itemIndex) != -1;
        }

        /// <summary>
        /// IntersectsWith counts touching edges. For example, selection (10,40,40,20) and a
        /// thumbnail at (45,0,100,40) meet along y = 40, so that page is selected.
        /// </summary>
        internal int[] GetSelectedPages()
        {
            List<int> pages = new List<int>();
            IList<PageContainer> thumbnailItems = (List<PageContainer>)m_ParentView.Pages;
            for (int i = 0; i < thumbnailItems.Count; i++)
            {
                Rect pageRect = new Rect(thumbnailItems[i].Left, thumbnailItems[i].Top, thumbnailItems[i].Width, thumbnailItems[i].Height);
                if (pageRect.IntersectsWith(m_SelectionRectangle))
                {
                    pages.Add(m_ParentView.Document.Pages.IndexOf(thumbnailItems[i].VisualPage));
                }
            }
            // Sorting returns ascending page order whatever the layout order of the thumbnails.
            pages.Sort();

            return pages.ToArray();
        }
    }

    /// <summary>
    /// A square grid cell belonging to a page or an annotation. The cell is identified by its
    /// packed key and holds a TileBitmapSource, and disposing it only drops references.
    /// </summary>
    internal class Tile : IDisposable
    {
        private TileBitmapSource m_Image;

        private double m_Angle;
        private bool m_FlipHorizontally;

        /// <summary>
        /// Grid step in pixels: Left and Top are the column and row multiplied by this value, so
        /// column 3 gives a Left of 1536.
        /// </summary>
        internal const int TileSize = 512;
        private const int ByteMask = 255;
        private const int RowShift = 8;
        private const int ZoomShift = 16;
        private const int ZoomMask = 65535; //16b
        private const int ItemIdShift = 32;
        private const int ItemIdMask = 16777215; //24b
        /// <summary>
        /// The document ID takes bits 56 to 62 and the item ID bits 32 to 55, so together they fill
        /// the space below the layer bit.
        /// </summary>
        private const int DocumentIdShift = 56;
        private const int DocumentIdMask = 127;
        /// <summary>
        /// The layer is the sign bit, so layer 1 makes the key negative.
        /// </summary>
        internal const int LayerShift = 63;
        internal const int LayerMask = 1; //1b
        private bool m_IsPageTile;
        private int m_Pass;
        private long m_Key;
        private int m_Width;
        private int m_Height;
        private bool m_NeedsRendering;
        private int[] m_ImageData;
        private bool m_Disposed;
        private bool m_IsPending;
        private IntPtr m_Buffer = IntPtr.Zero;

        /// <summary>
        /// Builds a page tile that needs rendering, keyed by the viewer's document ID and the
        /// page's sequence number.
        /// </summary>
        internal Tile(PageContainer page, int layer, int zoom, int row, int column, int width, int height)
        {
            m_IsPageTile = true;
            m_Width = width;
            m_Height = height;
            m_NeedsRendering = true;

            // Key layout by shift: layer at bit 63, document ID at 56, item ID at 32, zoom
            // at 16, row at 8 and column in the low bits; values wider than their field overlap
            // the next field.
            m_Key = (long)layer << LayerShift | (long)page.Viewer.DocumentID << DocumentIdShift;
            // Column is widened without a mask, so it must lie in 0..255; a negative column would
            // sign-extend over every higher field. For example, document 2, sequence 5, zoom 100,
            // row 3 and column 4 give 2<<56 | 5<<32 | 100<<16 | 3<<8 | 4, and Row then decodes
            // (key >> 8) & 255 = 3.
            m_Key = m_Key | (long)page.VisualPage.SequenceNumber << ItemIdShift | (long)zoom << ZoomShift | (long)row << RowShift | column;

            // Copies the page's Pass value once; later changes on the page do not reach the tile.
            m_Pass = page.Pass;
        }

        /// <summary>
        /// Uses the same key layout as the page constructor, except that the item field holds the
        /// annotation's sequence number and the document ID is read through the annotation's page.
        /// </summary>
        internal Tile(AnnotationElement annotationItem, int layer, int zoom, int row, int column, int width, int height)
        {
            m_IsPageTile = false;
            m_Width = width;
            m_Height = height;
            m_NeedsRendering = true;
            m_Key = (long)layer << LayerShift | (long)annotationItem.Page.Viewer.DocumentID << DocumentIdShift;
            m_Key = m_Key | (long)annotationItem.VisualAnnotation.SequenceNumber << ItemIdShift | (long)zoom << ZoomShift | (long)row << RowShift | column;

            m_Pass = annotationItem.Pass;

            m_NeedsRendering = true;
        }

        internal TileBitmapSource Image
        {
            get
            {
                return m_Image;
            }
        }

        /// <summary>
        /// Creates a new frozen bitmap of the tile's size and angle, replacing any earlier one, and
        /// clears its pixels through ApplyImage.
        /// </summary>
        internal void AddImage(bool flipHorizontally, double angle, ViewerLog logger)
        {
            m_FlipHorizontally = flipHorizontally;
            m_Angle = angle;
            m_Image = new TileBitmapSource(m_Width, m_Height, angle);
            m_Image.Freeze();
            ApplyImage(m_Image, flipHorizontally);
        }

        internal bool HasImage
        {
            get
            {
                return m_Image != null;
            }
        }

        /// <summary>
        /// Overwrites every entry of m_ImageData with one fixed value, and does nothing when no
        /// array is attached.
        /// </summary>
        internal void ClearImage()
        {
            if (m_ImageData != null)
            {
                for (int i = 0; i < m_ImageData.Length; i++)
                {
                    m_ImageData[i] = -65281;
                }
            }
        }

        internal void FreeImage()
        {
        }

        /// <summary>
        /// AddImage must run first, because this writes into m_Image.Pixels. The source must hold
        /// yOffset + m_Height rows of sourceWidth pixels, or BlockCopy throws ArgumentException.
        /// </summary>
        internal void CopyImageData(int[] source, int xOffset, int yOffset, int sourceWidth)
        {
            // Four bytes per int pixel; copies m_Height rows of m_Width pixels from a
            // source of sourceWidth pixels per row, e.g. width 10 copies 40 bytes a row.
            int channelSizeInt = m_Width * 4;
            for (int i = 0; i < m_Height; i++)
            {
                // Row i starts at byte ((i + yOffset) * sourceWidth + xOffset) * 4 in the source.
                // For example, xOffset 512, yOffset 0 and sourceWidth 1024 put row 0 at byte 2048.
                Buffer.BlockCopy(source, ((i + yOffset) * sourceWidth + xOffset) * 4, m_Image.Pixels, i * channelSizeInt, channelSizeInt);
            }
        }

        /// <summary>
        /// Dropping the references leaves the bitmap to the garbage collector; nothing is released
        /// explicitly.
        /// </summary>
        protected virtual void DisposeInternal(bool disposing)
        {
            // m_Disposed is set once here, so repeated Dispose calls do nothing more.
            if (!m_Disposed)
            {
                if (m_Image != null)
                {
                    m_Image = null;
                    m_Buffer = IntPtr.Zero;
                }
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Zeroes every pixel of the given image and ignores a null image.
        /// </summary>
        internal void ApplyImage(TileBitmapSource image, bool flipHorizontally)
        {
            if (image != null)
            {
                System.Array.Clear(image.Pixels, 0, image.Pixels.Length);
            }
        }

        internal bool IsPageTile
        {
            get
            {
                return m_IsPageTile;
            }
        }

        internal int Pass
        {
            get
            {
                return m_Pass;
            }
            set
            {
                m_Pass = value;
            }
        }

        internal long Key
        {
            get
            {
                return m_Key;
            }
        }

        /// <summary>
        /// Each getter shifts the key right and masks its field. The mask also removes the copies
        /// of the sign bit that an arithmetic shift brings in when the key is negative.
        /// </summary>
        internal int DocumentId
        {
            get
            {
                return (int)((m_Key >> DocumentIdShift) & DocumentIdMask);
            }
        }

        /// <summary>
        /// On a key with layer 1, key &gt;&gt; 63 is -1, and &amp; 1 turns that into 1.
        /// </summary>
        internal int Layer
        {
            get
            {
                return (int)((m_Key >> LayerShift) & LayerMask);
            }
        }

        internal int Zoom
        {
            get
            {
                return (int)((m_Key >> ZoomShift) & ZoomMask);
            }
        }

        internal int ItemId
        {
            get
            {
                return (int)((m_Key >> ItemIdShift) & ItemIdMask);
            }
        }

        internal int Row
        {
            get
            {
                return (int)((m_Key >> RowShift) & ByteMask);
            }
        }

        internal int Column
        {
            get
            {
                return (int)(m_Key & ByteMask);
            }
        }

        internal int Left
        {
            get
            {
                return Column * TileSize;
            }
        }

        internal int Top
        {
            get
            {
                return Row * TileSize;
            }
        }

        internal int ImageWidth
        {
            get
            {
                return m_Width;
            }
        }

        internal int ImageHeight
        {
            get
            {
                return m_Height;
            }
        }

        internal bool NeedsRendering
        {
            get
            {
                return m_NeedsRendering;
            }
            set
            {
                m_NeedsRendering = value;
            }
        }

        internal int[] ImageData
        {
            get
            {
                return m_ImageData;
            }
            set
            {
                m_ImageData = value;
            }
        }

        internal bool IsDisposed
        {
            get
            {
                return m_Disposed;
            }
        }

        internal bool IsPending
        {
            get
            {
                return m_IsPending;
            }
            set
            {
                m_IsPending = value;
            }
        }

        /// <summary>
        /// Takes over only the key, size and pass of the source tile. The image, data array and
        /// flags stay as they were.
        /// </summary>
        internal void SetImageDataFrom(Tile source)
        {
            m_Key = source.Key;
            m_Width = source.ImageWidth;
            m_Height = source.ImageHeight;
            m_Pass = source.Pass;
        }

        public void Dispose()
        {
            DisposeInternal(true);
        }
    }

    /// <summary>
    /// Keeps the views of one document: every inserted view is rebound to that document.
    /// </summary>
    internal class DocumentViewCollection : System.Collections.ObjectModel.Collection<PdfDocumentView>
    {
        private PdfVisualDocument m_Document;

        internal DocumentViewCollection(PdfVisualDocument document)
        {
            m_Document = document;
        }

        /// <summary>
        /// The Document is assigned before the duplicate check, so even a view already in the list
        /// gets rebound, and then the duplicate insert is skipped with Count unchanged. A null item
        /// throws at the Document read.
        /// </summary>
        protected override void InsertItem(int index, PdfDocumentView item)
        {
            if (m_Document != item.Document)
            {
                item.Document = m_Document;
            }
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
