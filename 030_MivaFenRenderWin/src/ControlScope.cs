/*
 * Collects one scanline of coverage bytes and groups the touched cells into horizontal spans.
 * ListAssembly sizes storage for a column range and picks the destination: a mask surface row when
 * one is given, otherwise an internal byte buffer. For each row, TestToolbar sets the row and
 * clears the span list. CheckWindow and IncreaseXmlFile then write single cells or runs in
 * increasing x and merge adjacent ones into spans. RebuildPackage scales the written coverage by a
 * clip mask, after which callers read spans 1 through UncheckTextFile() on row RegisterOutline.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    class ControlScope
    {
        /// <summary>
        /// Left column of the range; incoming x values are made relative to it.
        /// </summary>
        int userDataCollection;
        /// <summary>
        /// Allocated span capacity, in entries.
        /// </summary>
        int urlDisposed;
        /// <summary>
        /// Relative x of the last cell written; 0x7ffffff0 means none yet, so the next cell always
        /// starts a new span.
        /// </summary>
        int valuesAvailable;
        /// <summary>
        /// Current row.
        /// </summary>
        int captionSet;
        /// <summary>
        /// Number of spans. Spans are stored from index 1, so the first cell of a row always moves
        /// this from 0 to 1.
        /// </summary>
        int parentWrapper;
        /// <summary>
        /// Offset added to relative x when indexing the internal buffer; set to 0 by the
        /// constructor and ListAssembly.
        /// </summary>
        int variableHeader;
        IMaskRenderingSurface outputDisposed;
        /// <summary>
        /// When true, every written cell gets 0xFF whatever coverage is passed.
        /// </summary>
        internal bool dataList;
        /// <summary>
        /// Optional clip mask applied by RebuildPackage.
        /// </summary>
        internal DatabaseList nodeAvailable;

        /// <summary>
        /// Internal coverage buffer, allocated only when no mask surface was given.
        /// </summary>
        internal byte[] parentMessage;
        internal ServerHelper[] firstKeywords;
        /// <summary>
        /// Passed unchanged to the blending call made by ToolbarTree.
        /// </summary>
        internal int activeManager;
        
        internal ControlScope()
        {
            this.userDataCollection = 0;
            this.urlDisposed = 0;
            this.valuesAvailable = 0x7ffffff0;
            this.parentMessage = null;
            this.firstKeywords = null;
            this.parentWrapper = 0;
            this.variableHeader = 0;
        }

        internal void ListAssembly(int userDataCollection, int urlDisposed, IMaskRenderingSurface valuesAvailable)
        {
            this.outputDisposed = valuesAvailable;
            this.variableHeader = 0;
            // A range of 10..19 gives n = 11: ten columns plus one spare entry.
            int n = urlDisposed - userDataCollection + 2;
            if (n > this.urlDisposed)
            {
                // A buffer is allocated only when there is no surface; with a surface the field is
                // set to null.
                this.parentMessage = (valuesAvailable == null) ? new byte[n] : null;
                ServerHelper[] firstKeywords1 = new ServerHelper[n];
                if (this.firstKeywords == null)
                {
                    this.firstKeywords = firstKeywords1;
                }
                else
                {
                    // Existing span objects are kept, and only the slots from the old capacity
                    // upward get fresh ServerHelper instances.
                    System.Array.Copy(this.firstKeywords, firstKeywords1, this.firstKeywords.Length);
                    this.firstKeywords = firstKeywords1;
                }
                for (int i = this.urlDisposed; i < n; ++i)
                    this.firstKeywords[i] = new ServerHelper();
                this.urlDisposed = n;
            }
            else if (this.parentMessage == null && valuesAvailable == null)
            {
                // Capacity is already large enough, but an earlier call with a surface left no
                // buffer.
                this.parentMessage = new byte[this.urlDisposed];
            }
            // Starts an empty span list at the new origin.
            this.valuesAvailable = 0x7ffffff0;
            this.userDataCollection = userDataCollection;
            this.parentWrapper = 0;
        }

        /// <summary>
        /// Records one cell. Cells must arrive in increasing x to merge. With origin 10, cells 12,
        /// 13 and 15 give span 1 (x 12, length 2, offset 2) and span 2 (x 15, length 1, offset 5).
        /// </summary>
        internal void CheckWindow(int userDataCollection, int urlDisposed)
        {
            if (this.dataList)
                urlDisposed = 0xFF;
            userDataCollection -= this.userDataCollection;
            if (this.outputDisposed != null)
            {
                // On a mask surface the byte is found through GetIndexForPixel, with the mask's
                // left edge shifted by the origin.
                int pos = this.outputDisposed.GetIndexForPixel(userDataCollection, this.captionSet, this.outputDisposed.MaskBounds.X1 - this.userDataCollection, this.outputDisposed.MaskBounds.Y1, this.outputDisposed.MaskBounds.Width);
                this.outputDisposed.GetMaskLine(userDataCollection, this.captionSet)[pos] = (byte)urlDisposed;
            }
            else
            {
                this.parentMessage[this.variableHeader + userDataCollection] = (byte)urlDisposed;
            }

            if (userDataCollection == this.valuesAvailable + 1)
            {
                // The cell is adjacent to the previous one, so the current span grows.
                this.firstKeywords[this.parentWrapper].urlDisposed++;
            }
            else
            {
                this.parentWrapper++;
                // A new span stores absolute x, length, and the relative offset into the buffer.
                this.firstKeywords[this.parentWrapper].userDataCollection = userDataCollection + this.userDataCollection;
                this.firstKeywords[this.parentWrapper].urlDisposed = 1;
                this.firstKeywords[this.parentWrapper].valuesAvailable = userDataCollection;
            }
            this.valuesAvailable = userDataCollection;
        }

        /// <summary>
        /// Works like CheckWindow but writes a run of urlDisposed cells with one coverage value.
        /// The last-written x becomes the run's final cell, so a cell or run at the next x joins
        /// this span.
        /// </summary>
        internal void IncreaseXmlFile(int userDataCollection, int urlDisposed, int valuesAvailable)
        {
            if (this.dataList)
                valuesAvailable = 0xFF;
            userDataCollection -= this.userDataCollection;
            if (this.outputDisposed != null)
            {
                int x0 = this.outputDisposed.GetIndexForPixel(userDataCollection, this.captionSet, this.outputDisposed.MaskBounds.X1 - this.userDataCollection, this.outputDisposed.MaskBounds.Y1, this.outputDisposed.MaskBounds.Width);
                DeploymentInvoker.JoinMemory(this.outputDisposed.GetMaskLine(userDataCollection, this.captionSet), x0, (byte)valuesAvailable, urlDisposed);
            }
            else
            {
                DeploymentInvoker.JoinMemory(this.parentMessage, this.variableHeader + userDataCollection, (byte)valuesAvailable, urlDisposed);
            }
            if (userDataCollection == this.valuesAvailable + 1)
            {
                this.firstKeywords[this.parentWrapper].urlDisposed += urlDisposed;
            }
            else
            {
                this.parentWrapper++;
                this.firstKeywords[this.parentWrapper].userDataCollection = userDataCollection + this.userDataCollection;
                this.firstKeywords[this.parentWrapper].urlDisposed = urlDisposed;
                this.firstKeywords[this.parentWrapper].valuesAvailable = userDataCollection;
            }
            this.valuesAvailable = userDataCollection + urlDisposed - 1;
        }

        /// <summary>
        /// Sets the row. When a clip mask is present, it multiplies every byte of each span by the
        /// mask byte at the same position.
        /// </summary>
        internal void RebuildPackage(int userDataCollection)
        {
            this.captionSet = userDataCollection;
            if (this.nodeAvailable != null)
            {
                int n, z, i;
                byte[] src;
                if (this.outputDisposed != null)
                {
                    for (i = 1; i <= UncheckTextFile(); i++)
                    {
                        n = this.outputDisposed.GetIndexForPixel(this.firstKeywords[i].userDataCollection, userDataCollection, this.outputDisposed.MaskBounds.X1, this.outputDisposed.MaskBounds.Y1, this.outputDisposed.MaskBounds.Width);
                        byte[] dst = this.outputDisposed.GetMaskLine(this.firstKeywords[i].userDataCollection, userDataCollection);
                        z = this.nodeAvailable.JoinSelection(this.firstKeywords[i].userDataCollection, userDataCollection);
                        src = this.nodeAvailable.EditMethod(userDataCollection);
                        // (d*s+255)>>8 keeps 0 at 0 and 255 at 255: 255*255+255 = 65280, and >>8
                        // gives 255. For d = s = 128 the sum is 16639, and >>8 gives 64.
                        for (int j = 0; j < this.firstKeywords[i].urlDisposed; j++)
                            dst[n + j] = (byte)((dst[n + j] * src[z + j] + 255) >> 8);
                    }
                }
                else
                {
                    byte[] dst = this.parentMessage;
                    for (i = 1; i <= UncheckTextFile(); i++)
                    {
                        z = this.nodeAvailable.JoinSelection(this.firstKeywords[i].userDataCollection, userDataCollection);
                        src = this.nodeAvailable.EditMethod(userDataCollection);
                        for (int j = 0; j < this.firstKeywords[i].urlDisposed; j++)
                            dst[this.variableHeader + this.firstKeywords[i].valuesAvailable + j] = (byte)((dst[this.variableHeader + this.firstKeywords[i].valuesAvailable + j] * src[z + j] + 255) >> 8);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a new row, reusing the storage sized by ListAssembly.
        /// </summary>
        internal void TestToolbar(int userDataCollection)
        {
            this.valuesAvailable = 0x7ffffff0;
            this.parentWrapper = 0;
            this.captionSet = userDataCollection;
        }

        internal int RegisterOutline
        {
            get { return this.captionSet; }
        }

        /// <summary>
        /// The span count is also the last valid span index.
        /// </summary>
        internal int UncheckTextFile()
        {
            return this.parentWrapper;
        }
    }
}
