/*
 * Base type for a rectangular region that owns components, which it keeps in per-index
 * dictionaries keyed by long, alongside a BitmapTable. Four int fields give its x, y, width and
 * height, and the hit tests below use them. Drawing and layout hooks are empty virtual members for
 * subclasses. The constructor calls the virtual ListComponent, which creates one dictionary by
 * default. CheckImage, reached from Dispose or the finalizer, disposes every stored component
 * once.
 */
using System;
using System.Drawing;
using MivaFen.Graphics;
using MivaFen.View.Win;
using MivaFen.Forms;
using MivaFen.Annotations;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class RegistryType : System.IDisposable
    {
        /// <summary>
        /// Set once CheckImage has run, so the stored components are disposed only once.
        /// </summary>
        protected bool valuesCount;
        protected bool handlerCollection;
        protected int userDataLength;
        protected bool keywordsID;
        protected PdfDocumentView lastCaption;
        /// <summary>
        /// Holds one dictionary per index. DisablePage chooses which dictionary ClearXmlFile
        /// inspects, AllocateDevice empties one, and CheckImage empties them all.
        /// </summary>
        protected System.Collections.Generic.Dictionary<long, ComponentAttribute>[] lineAvailable;
        protected MivaFen.View.Win.BitmapTable nextMessage;
        /// <summary>
        /// captionLength, parentHandler, rootQuery and lockToken serve as x, y, width and height in
        /// ShowToolbox, FormatConfig and DeleteGroup.
        /// </summary>
        protected int captionLength;
        protected int parentHandler;
        protected int rootQuery;
        protected int lockToken;
        protected int reasonInitialized;
        protected int previousId;
        protected int nodeAvailable;

        internal RegistryType()
        {
            this.nodeAvailable = 0;
            this.handlerCollection = false;
            this.nextMessage = new MivaFen.View.Win.BitmapTable();
            this.keywordsID = true;
            // This virtual call runs before any subclass constructor body, so an override cannot
            // rely on fields set in that body.
            this.ListComponent();
        }
        /// <summary>
        /// CheckImage ignores its argument, so finalization also disposes the stored components.
        /// </summary>
        ~RegistryType()
        {
            this.CheckImage(false);
        }
        internal virtual MivaFen.Graphics.PdfStandardRectangle EnableDevice
        {
            get
            {
                return null;
            }
        }
        internal virtual Int32 ChangePlugin
        {
            get
            {
                return 0;
            }
        }
        internal bool ChangeSolution
        {
            get
            {
                return this.handlerCollection;
            }
        }
        internal Int32 DeletePackage
        {
            get
            {
                return this.userDataLength;
            }
        }
        internal Int32 ViewDrive
        {
            get
            {
                return this.nodeAvailable;
            }
            set
            {
                this.nodeAvailable = value;
            }
        }
        internal bool CleanConnection
        {
            get
            {
                return this.keywordsID;
            }
            set
            {
                this.keywordsID = value;
            }
        }
        internal PdfDocumentView UnregisterActivity
        {
            get
            {
                return this.lastCaption;
            }
            set
            {
                this.lastCaption = value;
            }
        }
        internal virtual Int32 EditFunction
        {
            get
            {
                return 1;
            }
        }
        internal BitmapTable ShowActivator
        {
            get
            {
                return this.nextMessage;
            }
        }
        /// <summary>
        /// True when no component in the dictionary chosen by DisablePage has ChangePlugin set. An
        /// empty dictionary gives true.
        /// </summary>
        internal bool ClearXmlFile
        {
            get
            {
                bool allReleased = true;
                Int32 index = this.DisablePage();
                foreach (var entry in this.lineAvailable[index])
                {
                    allReleased = allReleased && (!entry.Value.ChangePlugin);
                }
                return allReleased;
            }
        }
        internal Int32 FindPlugin
        {
            get
            {
                return this.captionLength;
            }
            set
            {
                this.captionLength = value;
            }
        }
        internal Int32 ChangeResource
        {
            get
            {
                return this.parentHandler;
            }
            set
            {
                this.parentHandler = value;
            }
        }
        internal Int32 ClearServer
        {
            get
            {
                return this.rootQuery;
            }
            set
            {
                this.rootQuery = value;
            }
        }
        internal Int32 HideClient
        {
            get
            {
                return this.lockToken;
            }
            set
            {
                this.lockToken = value;
            }
        }
        internal Int32 CloseNetwork
        {
            get
            {
                return this.reasonInitialized;
            }
        }
        internal Int32 FindSelection
        {
            get
            {
                return this.previousId;
            }
        }
        /// <summary>
        /// Overlap test of a rectangle against an area. The rectangle's right and bottom edges
        /// count as inside. For example, x=−10 and width=10 against areaX=0 overlaps, because
        /// 0&lt;0 is false. An x equal to areaX+areaWidth does not overlap.
        /// </summary>
        internal static bool ShowToolbox(Int32 x, Int32 y, Int32 width, Int32 height, Int32 areaX, Int32 areaY, Int32 areaWidth, Int32 areaHeight)
        {
            return
                !((x + width < areaX) ||
                    ((y + height < areaY) || (y >= (areaY + areaHeight))) || (x >= (areaX + areaWidth)));
        }
        /// <summary>
        /// Tests this region's own rectangle against an area whose origin is (0,0).
        /// </summary>
        internal virtual bool ShowToolbox(Int32 areaWidth, Int32 areaHeight)
        {
            return ShowToolbox(this.captionLength, this.parentHandler, this.rootQuery, this.lockToken, 0, 0, areaWidth, areaHeight);
        }
        internal virtual void AllocateActivator(System.Drawing.Graphics graphics)
        {
        }
        internal virtual void ExitToolbox(System.Collections.Generic.IEnumerable<ComponentAttribute> items, bool flag, Int32 index, Object state)
        {
        }
        /// <summary>
        /// Marks every item with ChangePlugin before handing the items to GenerateEmulator with
        /// flag false. While any marked item sits in the current dictionary, ClearXmlFile reports
        /// false.
        /// </summary>
        internal void ListActivity(System.Collections.Generic.List<ComponentAttribute> items, Int32 index)
        {
            int i = 0;
            while (i < items.Count)
            {
                items[i].ChangePlugin = true;
                i++;
            }
            GenerateEmulator(items, false, index);
        }
        protected virtual void ListComponent()
        {
            this.lineAvailable = new System.Collections.Generic.Dictionary<long, ComponentAttribute>[1];
            this.lineAvailable[0] = new System.Collections.Generic.Dictionary<long, ComponentAttribute>();
        }
        internal virtual Int32 DisablePage()
        {
            return 0;
        }
        internal virtual void UncheckAspect(Int32 index, double value)
        {
        }
        internal virtual void ExitEditor(Int32 x, Int32 y, Int32 width, Int32 height)
        {
        }
        /// <summary>
        /// Passes each component at this index to EditOptions on the view's QuoteToolbox, then
        /// empties the dictionary and notifies the BitmapTable with FormatNetwork. lastCaption must
        /// already be set through UnregisterActivity.
        /// </summary>
        internal virtual void AllocateDevice(Int32 index)
        {
            foreach (var entry in this.lineAvailable[index])
            {
                this.lastCaption.QuoteToolbox.AttachStream.EditOptions(entry.Value);
            }
            this.lineAvailable[index].Clear();
            this.nextMessage.FormatNetwork(index);
        }
        /// <summary>
        /// Offsets the item's position by this region's x and y, and uses the item's SearchConfig
        /// and EnableDevice as width and height, before running the overlap test against the area.
        /// </summary>
        internal virtual bool DeleteGroup(ComponentAttribute item, Int32 areaWidth, Int32 areaHeight)
        {
            return ShowToolbox(item.ListTextFile + this.captionLength, item.FreeSelection + this.parentHandler, item.SearchConfig, item.EnableDevice, 0, 0,
                areaWidth, areaHeight);
        }
        /// <summary>
        /// The point is inside when the left and top edges are inclusive and the right and bottom
        /// edges are exclusive. With x=10 and width=5, points 10 through 14 pass and 15 fails.
        /// </summary>
        internal virtual bool FormatConfig(Int32 x, Int32 y)
        {
            if (x >= this.captionLength)
            {
                if (x < (this.captionLength + this.rootQuery) && (y >= this.parentHandler))
                {
                    return (y < (this.parentHandler + this.lockToken));
                }
            }
            return false;
        }
        protected virtual void GenerateEmulator(System.Collections.Generic.IEnumerable<ComponentAttribute> items, bool flag, Int32 index)
        {
        }
        /// <summary>
        /// Disposes and clears every dictionary on the first call, whatever the value of disposing.
        /// Later calls do nothing.
        /// </summary>
        protected virtual void CheckImage(bool disposing)
        {
            if (!this.valuesCount)
            {
                foreach (System.Collections.Generic.Dictionary<long, ComponentAttribute> items in this.lineAvailable)
                {
                    foreach (var entry in items)
                    {
                        entry.Value.Dispose();
                    }
                    items.Clear();
                }
                this.valuesCount = true;
            }
        }
        #region IDisposable Members

        public void Dispose()
        {
            this.CheckImage(true);
            System.GC.SuppressFinalize(this);
        }

        #endregion
    }
}
