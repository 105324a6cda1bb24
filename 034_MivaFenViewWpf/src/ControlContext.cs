/*
 * Holds the pixel-space state of an element: an origin (rootPath, reasonAvailable) and a size
 * (uriSet, containerMap), with overlap and hit tests built on those four values. The virtual hooks
 * for sizing, tiling and finishing a batch do nothing here. Subclasses such as DialogSettings
 * override them to recompute the size in ClearXmlFile and then tile the box in ReplaceFunction.
 * PrintPath flags a batch of tiles and hands it to the QuoteDialog hook, so the subclass decides
 * what finishing a batch means.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.View;

    //Internal
    class ControlContext
    {
        /// <summary>
        /// Read through DisconnectTeltanex. It is false here, and DialogSettings sets it true in
        /// its constructor.
        /// </summary>
        protected bool lineLength;
        /// <summary>
        /// Holds the value last passed to DialogSettings.ClearXmlFile. JoinXmlFile compares each
        /// tile against it.
        /// </summary>
        protected int parentFilter;
        protected bool propStoreHandle;
        protected ConditionLayout childUserData;
        protected QueueProvider childId;
        protected PackageInfo colorMap;

        /// <summary>
        /// Origin (rootPath, reasonAvailable) and size (uriSet, containerMap) in pixels.
        /// DialogSettings.ClearXmlFile writes the size, and the origin changes only through the
        /// DeployImage and RegisterComponent setters.
        /// </summary>
        protected int rootPath;
        protected int reasonAvailable;
        protected int uriSet;
        protected int containerMap;
        protected int propStoreToken;
        protected int reasonEnabled;
        /// <summary>
        /// Generation counter exposed as CleanCommand. DialogSettings increments it on every
        /// resize, so tiles built before the resize no longer match.
        /// </summary>
        protected int rootData;

        /// <summary>
        /// Starts at generation 0 with propStoreHandle true, and owns a new PackageInfo that
        /// TestCommand and the subclass's completion logic use.
        /// </summary>
        internal ControlContext()
        {
            rootData = 0;
            lineLength = false;
            colorMap = new PackageInfo();
            propStoreHandle = true;
        }


        internal bool DisconnectTeltanex { get { return lineLength; } }
        internal int ExtractStore
        {
            get
            {
                return parentFilter;
            }
        }
        internal bool CloseAspect
        {
            get
            {
                return propStoreHandle;
            }
            set
            {
                propStoreHandle = value;
            }
        }
        internal ConditionLayout GenerateRegistry
        {
            get
            {
                return childUserData;
            }
            set
            {
                childUserData = value;
            }
        }
        internal QueueProvider ViewComponent
        {
            get
            {
                return childId;
            }
            set
            {
                childId = value;
            }
        }
        internal PackageInfo RemoveWindow
        {
            get
            {
                return colorMap;
            }
        }

        internal int DeployImage
        {
            get
            {
                return rootPath;
            }
            set
            {
                rootPath = value;
            }
        }

        internal int RegisterComponent
        {
            get
            {
                return reasonAvailable;
            }
            set
            {
                reasonAvailable = value;
            }
        }

        internal int InsertMenuItem
        {
            get
            {
                return uriSet;
            }
            set
            {
                uriSet = value;
            }
        }

        internal int CloneDeployment
        {
            get
            {
                return containerMap;
            }
            set
            {
                containerMap = value;
            }
        }

        internal int ClearCommand
        {
            get
            {
                return propStoreToken;
            }
        }
        internal int UnregisterAssembly
        {
            get
            {
                return reasonEnabled;
            }
        }

        internal virtual PdfStandardRectangle QuoteIcon
        {
            get
            {
                return null;
            }
        }
        internal virtual int FormatMenu
        {
            get
            {
                return 0;
            }
        }

        internal int CleanCommand
        {
            get
            {
                return rootData;
            }
            set
            {
                rootData = value;
            }
        }

        /// <summary>
        /// Number of passes a parent runs ReplaceFunction on this element. DialogSettings loops c
        /// from 0 up to this count, so the default of 1 means a single call with pass 0.
        /// </summary>
        internal virtual int ToggleConnection
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Rectangle overlap test whose left and top edges are inclusive and whose right and bottom
        /// edges are exclusive. A tile at x 0 with width 512, tested against an image starting at x
        /// 512, passes because 0 + 512 &gt;= 512. A tile at x 512, tested against an image that
        /// ends at 512, fails.
        /// </summary>
        internal bool CopyMenu(int tileX, int tileY, int tileWidth, int tileHeight, int imageX, int imageY, int imageWidth, int imageHeight)
        {
            return tileX + tileWidth >= imageX && tileY + tileHeight >= imageY &&
                tileX < imageX + imageWidth && tileY < imageY + imageHeight;
        }

        /// <summary>
        /// Tests the element's own box against a viewport of x by y anchored at 0,0.
        /// </summary>
        internal virtual bool CopyMenu(int x, int y)
        {
            return CopyMenu(rootPath, reasonAvailable, uriSet, containerMap, 0, 0, x, y);
        }
        internal virtual void JoinXmlFile(IEnumerable<AssistantOptions> optimizeFile, bool forceSave, int boundIndex, object runContext) { }

        /// <summary>
        /// Sets CloseTreeNode on every tile, then calls QuoteDialog with forceSave false. In
        /// DialogSettings this updates only the pending batch and never reports completion.
        /// </summary>
        internal void PrintPath(List<AssistantOptions> optimizeFile, int boundIndex)
        {
            for (int i = 0; i < optimizeFile.Count; i++)
            {
                optimizeFile[i].CloseTreeNode = true;
            }

            QuoteDialog(optimizeFile, false, boundIndex);
        }

        internal virtual void ClearXmlFile(int serializable, double resultFunction) { }

        internal virtual void ReplaceFunction(int resultFunction, int managerInitialize, int wrapperParam, int logMessage) { }

        internal virtual void TestCommand(int bindingContext)
        {
            colorMap.OrderAssistant(bindingContext);
        }
        /// <summary>
        /// Offsets the tile's IncreaseFile/DisposeProcess position by the element origin and uses
        /// JoinVector/NavigateDialog as its size. It then tests the result against a viewport of
        /// managerInitialize by wrapperParam.
        /// </summary>
        internal virtual bool DisableComponent(AssistantOptions tile, int managerInitialize, int wrapperParam)
        {
            return CopyMenu(tile.IncreaseFile + rootPath, tile.DisposeProcess + reasonAvailable, tile.JoinVector, tile.NavigateDialog, 0, 0,
                managerInitialize, wrapperParam);
        }

        /// <summary>
        /// Half-open point hit test: with rootPath 10 and uriSet 100, x 10 hits and x 110 misses.
        /// </summary>
        internal virtual bool ReduceContext(int x, int y)
        {
            return x >= rootPath && x < rootPath + uriSet && y >= reasonAvailable && y < reasonAvailable + containerMap;
        }
        protected virtual void QuoteDialog(IEnumerable<AssistantOptions> optimizeFile, bool forceSave, int boundIndex) { }
    }
}
