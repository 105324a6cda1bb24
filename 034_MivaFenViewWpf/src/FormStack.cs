using System;
using System.Collections.Generic;
using System.Windows;
namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Tracks thumbnail selection by a rubber-band rectangle and the page indexes it covers.
    /// </summary>
    internal class FormStack
    {
        private PdfThumbnailsView m_ParentView;
        private Rect m_SelectionRectangle;
        /// <summary>
        /// Null means nothing is selected; SelectedPagesCount then reports 0.
        /// </summary>
        private int[] m_SelectedPages;

        internal FormStack(PdfThumbnailsView parentView)
        {
            m_ParentView = parentView;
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

        internal bool SelectionActive
        {
            // A zero width or height counts as no active selection, so a plain click never
            // selects.
            get
            {
                return m_SelectionRectangle.Width > 0 && m_SelectionRectangle.Height > 0;
            }
        }

        internal void InitializeSelectionRectangle()
        {
            m_SelectionRectangle.X = 0;
            m_SelectionRectangle.Y = 0;
            m_SelectionRectangle.Width = 0;
            m_SelectionRectangle.Height = 0;
        }

        /// <summary>
        /// Normalizes a drag in any direction to a positive-size rectangle, e.g. from (50,40) to
        /// (10,20) gives X=10, Y=20, Width=40, Height=20.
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
        /// Selects whatever the current rectangle intersects, not every page.
        /// </summary>
        internal void SelectAll()
        {
            int[] pages = GetSelectedPages();
            SelectAll(pages);
        }

        internal void SelectNone()
        {
            // Only visible thumbnails are cleared here, while m_SelectedPages and the rectangle
            // are reset in full.
            foreach (PageContainer page in (HashSet<PageContainer>)m_ParentView.VisiblePages)
            {
                page.RemoveHighlightAdorner();
            }
            m_SelectedPages = null;
            m_SelectionRectangle = new Rect();
        }

        /// <summary>
        /// Existing highlights must be removed before the array is replaced, or the old pages keep
        /// their selection look.
        /// </summary>
        internal void SelectAll(int[] pages)
        {
            IList<PageContainer> thumbnailItems = (List<PageContainer>)m_ParentView.Pages;
            if (m_SelectedPages != null)
            {
                for (int i = 0; i < m_SelectedPages.Length; i++)
                {
                    // Indexes into Pages are taken straight from the stored array and must be in
                    // range.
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
                // Passing null clears the rectangle as well, so SelectionActive becomes false.
                m_SelectionRectangle = new Rect();
            }
        }

        internal bool PageIsSelected(PageContainer item)
        {
            // IndexOf returns -1 for an item not in Pages; that index is never stored, so the
            // result is false.
            int itemIndex = ((List<PageContainer>)m_ParentView.Pages).IndexOf(item);
            return m_SelectedPages != null && Array.IndexOf(m_SelectedPages, itemIndex) != -1;
        }

        /// <summary>
        /// Returns document page indexes, sorted ascending, for thumbnails whose image bounds
        /// intersect the rectangle; an empty rectangle may still intersect touching images.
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
                    // The stored value is the page's index in the document, not the thumbnail
                    // position, so SelectAll indexes Pages with it.
                    pages.Add(m_ParentView.Document.Pages.IndexOf(thumbnailItems[i].VisualPage));
                }
            }
            pages.Sort();

            return pages.ToArray();
        }
    }

    /// <summary>
    /// Rendered tile entry holding a size, a packed 64-bit key and optional pixel data.
    /// </summary>
    internal class StubDesigner : IDisposable
    {
        private FileContext m_Image;

        private double m_Angle;
        private bool m_FlipHorizontally;

        internal const int AngleMask = 512;
        private const int WidthMask = 255;
        private const int HeightMask = 8;
        private const int PixelStrideMask = 16;
        private const int RankMask = 65535; //16b
        private const int DimensionMask = 32;
        private const int PixelCountMask = 16777215; //24b
        private const int StrideMask = 56;
        private const int IndexedImageIdMask = 127;
        internal const int FlipVerticallyMask = 63;
        internal const int FlipHorizontallyMask = 1; //1b
        private bool m_JpegAvailable;
        private int m_LuminosityMask;
        private long m_LookupTable;
        private int m_RequestHandle;
        private int m_Trunk;
        private bool m_LineMask;
        private int[] m_Container;
        private bool m_AllowDiskAccess;
        private bool m_PreviewNetwork;
        private IntPtr m_Buffer = IntPtr.Zero;

        internal StubDesigner(PageContainer groupItem, int pixelCount, int flipVerticallyValue, int rankValue, int angleInt, int widthInt, int heightInt)
        {
            m_JpegAvailable = true;
            m_RequestHandle = widthInt;
            m_Trunk = heightInt;
            m_LineMask = true;

            // Key layout by shift: pixelCount at bit 63, image ID at 56, frame at 32, flip value
            // at 16, rank at 8 and angle in the low bits; values wider than their field overlap
            // the next field.
            m_LookupTable = (long)pixelCount << FlipVerticallyMask | (long)groupItem.Viewer.DocumentID << StrideMask;
            m_LookupTable = m_LookupTable | (long)groupItem.VisualPage.ConnectPath << DimensionMask | (long)flipVerticallyValue << PixelStrideMask | (long)rankValue << 8 | angleInt;

            m_LuminosityMask = groupItem.Pass;
        }

        internal StubDesigner(ResourceTable annotationItem, int pixelCount, int flipVerticallyValue, int rankValue, int angleInt, int widthInt, int heightInt)
        {
            m_JpegAvailable = false;
            m_RequestHandle = widthInt;
            m_Trunk = heightInt;
            m_LineMask = true;
            m_LookupTable = (long)pixelCount << FlipVerticallyMask | (long)annotationItem.SelectEditor.Viewer.DocumentID << StrideMask;
            m_LookupTable = m_LookupTable | (long)annotationItem.GenerateQueue.ToggleSelection << DimensionMask | (long)flipVerticallyValue << PixelStrideMask | (long)rankValue << 8 | angleInt;

            m_LuminosityMask = annotationItem.Pass;

            m_LineMask = true;
        }

        internal FileContext AvailableImage
        {
            get
            {
                return m_Image;
            }
        }

        internal void AddImage(bool flipHorizontally, double angle, WindowSettings size)
        {
            m_FlipHorizontally = flipHorizontally;
            m_Angle = angle;
            // The image is frozen before its pixels are cleared.
            m_Image = new FileContext(m_RequestHandle, m_Trunk, angle);
            m_Image.Freeze();
            ApplyImage(m_Image, flipHorizontally);
        }

        internal bool HasActiveImage
        {
            get
            {
                return m_Image != null;
            }
        }

        internal void ClearImage()
        {
            if (m_Container != null)
            {
                for (int i = 0; i < m_Container.Length; i++)
                {
                    // Fills every pixel with the same constant value.
                    m_Container[i] = -65281;
                }
            }
        }

        internal void FreeImage()
        {
        }

        internal void CopyImageData(int[] source, int xOffset, int yOffset, int sourceWidth)
        {
            // Four bytes per int pixel; copies m_Trunk rows of m_RequestHandle pixels from a
            // source of sourceWidth pixels per row, e.g. width 10 copies 40 bytes a row.
            int channelSizeInt = m_RequestHandle * 4;
            for (int i = 0; i < m_Trunk; i++)
            {
                Buffer.BlockCopy(source, ((i + yOffset) * sourceWidth + xOffset) * 4, m_Image.ConnectPath, i * channelSizeInt, channelSizeInt);
            }
        }

        protected virtual void DisposeInternal(bool disposing)
        {
            // m_AllowDiskAccess is set once here, so repeated Dispose calls do nothing more.
            if (!m_AllowDiskAccess)
            {
                if (m_Image != null)
                {
                    m_Image = null;
                    m_Buffer = IntPtr.Zero;
                }
                m_AllowDiskAccess = true;
            }
        }

        internal void ApplyImage(FileContext image, bool flipHorizontally)
        {
            if (image != null)
            {
                System.Array.Clear(image.ConnectPath, 0, image.ConnectPath.Length);
            }
        }

        internal bool HasCachedImage
        {
            get
            {
                return m_JpegAvailable;
            }
        }

        internal int PCResourceToImageHash
        {
            get
            {
                return m_LuminosityMask;
            }
            set
            {
                m_LuminosityMask = value;
            }
        }

        internal long ImageHash
        {
            get
            {
                return m_LookupTable;
            }
        }

        internal int IndexedImageID
        {
            get
            {
                // Each getter reverses one field of the packed key by shifting and masking with
                // its width.
                return (int)((m_LookupTable >> StrideMask) & IndexedImageIdMask);
            }
        }

        internal int ListCacheImage
        {
            get
            {
                return (int)((m_LookupTable >> FlipVerticallyMask) & FlipHorizontallyMask);
            }
        }

        internal int CacheImage
        {
            get
            {
                return (int)((m_LookupTable >> PixelStrideMask) & RankMask);
            }
        }

        internal int FrameIndex
        {
            get
            {
                return (int)((m_LookupTable >> DimensionMask) & PixelCountMask);
            }
        }

        internal int IndexedImageType
        {
            get
            {
                return (int)((m_LookupTable >> HeightMask) & WidthMask);
            }
        }

        internal int ImageType
        {
            get
            {
                return (int)(m_LookupTable & WidthMask);
            }
        }

        internal int AngleIndex
        {
            get
            {
                // Multiplies the low field by 512 to give an offset.
                return ImageType * AngleMask;
            }
        }

        internal int ImageTypeIndex
        {
            get
            {
                return IndexedImageType * AngleMask;
            }
        }

        internal int ImageWidth
        {
            get
            {
                return m_RequestHandle;
            }
        }

        internal int ImageHeight
        {
            get
            {
                return m_Trunk;
            }
        }

        internal bool LineAvailable
        {
            get
            {
                return m_LineMask;
            }
            set
            {
                m_LineMask = value;
            }
        }

        internal int[] ImageData
        {
            get
            {
                return m_Container;
            }
            set
            {
                m_Container = value;
            }
        }

        internal bool AvailableDiskAccess
        {
            get
            {
                return m_AllowDiskAccess;
            }
        }

        internal bool PreviewNetwork
        {
            get
            {
                return m_PreviewNetwork;
            }
            set
            {
                m_PreviewNetwork = value;
            }
        }

        internal void SetImageDataFrom(StubDesigner source)
        {
            m_LookupTable = source.ImageHash;
            m_RequestHandle = source.ImageWidth;
            m_Trunk = source.ImageHeight;
            m_LuminosityMask = source.PCResourceToImageHash;
        }

        public void Dispose()
        {
            DisposeInternal(true);
        }
    }

    /// <summary>
    /// Collection of views bound to one document; inserting a view re-attaches it to this document.
    /// </summary>
    internal class FileService : System.Collections.ObjectModel.Collection<PdfDocumentView>
    {
        private PdfVisualDocument m_Document;

        internal FileService(PdfVisualDocument document)
        {
            m_Document = document;
        }

        protected override void InsertItem(int index, PdfDocumentView item)
        {
            if (m_Document != item.Document)
            {
                item.Document = m_Document;
            }
            // Duplicate insertions are ignored silently, so each view appears at most once.
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
}
