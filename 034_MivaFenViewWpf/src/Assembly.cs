namespace MivaFen.View.Wpf
{
    using global::MivaFen.Graphics;
    using System.Linq;
    using System.Collections.Generic;

    /// <summary>
    /// Base for page and overlay items. It holds the screen origin, the pixel size, the pass
    /// counter and the bitmap service.
    /// </summary>
    internal class Assembly
    {
        #region Internal variables
        protected bool rootUserData;
        protected int urlList;
        protected AssemblyContext urlHeader;
        protected ResourceCollection uriHeader;
        protected BitmapService rootGenerator;
        protected int firstPath;
        protected int namesMap;
        protected int sessionDisposed;
        protected int logCollection;
        protected int userDataHeader;
        protected int childHandler;
        protected int childLock;
        #endregion Internal variables

        #region Construction
        internal Assembly()
        {
            this.childLock = 0;
            this.rootUserData = false;
            this.rootGenerator = new BitmapService();
        }
        #endregion Construction

        #region Internal properties
        internal bool SplitPartition
        {
            get
            {
                return this.rootUserData;
            }
        }

        internal int FindMenuItem
        {
            get
            {
                return this.urlList;
            }
        }

        internal AssemblyContext ShowOptions
        {
            get
            {
                return this.urlHeader;
            }
            set
            {
                this.urlHeader = value;
            }
        }

        internal ResourceCollection DisableDrive
        {
            get
            {
                return this.uriHeader;
            }
            set
            {
                this.uriHeader = value;
            }
        }

        internal BitmapService SearchTextFile
        {
            get
            {
                return this.rootGenerator;
            }
        }

        internal int JoinImage
        {
            get
            {
                return this.firstPath;
            }
            set
            {
                this.firstPath = value;
            }
        }

        internal int AttachProject
        {
            get
            {
                return this.namesMap;
            }
            set
            {
                this.namesMap = value;
            }
        }

        internal int DetachPackage
        {
            get
            {
                return this.sessionDisposed;
            }
            set
            {
                this.sessionDisposed = value;
            }
        }

        internal int PrintAspect
        {
            get
            {
                return this.logCollection;
            }
            set
            {
                this.logCollection = value;
            }
        }

        internal int BuildTeltanex
        {
            get
            {
                return this.userDataHeader;
            }
        }

        internal int CloseStub
        {
            get
            {
                return this.childHandler;
            }
        }

        internal virtual PdfStandardRectangle SelectStore
        {
            get
            {
                return null;
            }
        }

        internal virtual int UncheckDirectory
        {
            get
            {
                return 0;
            }
        }

        internal int SearchForm
        {
            get
            {
                return this.childLock;
            }
            set
            {
                this.childLock = value;
            }
        }

        internal virtual int SortConnection
        {
            get
            {
                return 1;
            }
        }
        #endregion Internal properties

        #region Internal methods
        /// <summary>
        /// Inclusive on the left and top edges, so an item touching the clip edge counts as
        /// visible. It is exclusive on the right and bottom edges.
        /// </summary>
        internal bool ListActivator(int left, int top, int width, int height, int clipLeft, int clipTop, int clipWidth, int clipHeight)
        {
            return left + width >= clipLeft && top + height >= clipTop && top < clipTop + clipHeight && left < clipLeft + clipWidth;
        }

        /// <summary>
        /// Visibility against a viewport of the given size that starts at 0,0.
        /// </summary>
        internal virtual bool ListActivator(int location_x, int location_y)
        {
            return this.ListActivator(this.firstPath, this.namesMap, this.sessionDisposed, this.logCollection, 0, 0, location_x, location_y);
        }

        internal virtual void DisconnectNetwork(IEnumerable<StubDesigner> tileProcessingInfos, bool isFinalPass, int isCachePass, object source)
        {
        }

        /// <summary>
        /// Marks the tiles as built before running a non-final completion step.
        /// </summary>
        internal void UnregisterFile(List<StubDesigner> tileProcessingInfos, int source)
        {
            int num = 0;
            while (num < tileProcessingInfos.Count)
            {
                tileProcessingInfos[num].LineAvailable = true;
                num++;
            }

            this.DetachDeployment(tileProcessingInfos, false, source);
        }

        internal virtual void EditCommand(int pageIndex, double zoomFactor)
        {
        }

        internal virtual void AddBookmark(int tileWidth, int tileHeight, int clipWidth, int clipHeight)
        {
        }

        internal virtual void SortCommand(int pageIndex)
        {
            this.rootGenerator.ConnectPath(pageIndex);
        }

        internal virtual bool CopyEmulator(StubDesigner tileProcessingInfo, int clipWidth, int clipHeight)
        {
            return this.ListActivator(tileProcessingInfo.AngleIndex + this.firstPath, tileProcessingInfo.ImageTypeIndex + this.namesMap, tileProcessingInfo.ImageWidth, tileProcessingInfo.ImageHeight, 0, 0, clipWidth, clipHeight);
        }

        /// <summary>
        /// Hit test in viewport pixels. It is inclusive on the left and top, and exclusive on the
        /// right and bottom.
        /// </summary>
        internal virtual bool RebuildOptions(int location_x, int location_y)
        {
            if (location_x >= this.firstPath)
            {
                if (location_x < this.firstPath + this.sessionDisposed && location_y >= this.namesMap)
                {
                    return location_y < this.namesMap + this.logCollection;
                }
            }

            return false;
        }
        #endregion Internal methods

        #region Protected methods
        protected virtual void DetachDeployment(IEnumerable<StubDesigner> tileProcessingInfos, bool isFinalPass, int isCachePass)
        {
        }
        #endregion Protected methods
    }
}
