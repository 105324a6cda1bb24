/*
 * Holds one row of coverage as bytes plus a list of spans numbered from 1. ShowFile sizes it for a
 * horizontal range and picks the target, either its own cover array or the rows of an
 * IMaskRenderingSurface. FreeStub starts each row; BuildProject and SearchRegistry write single
 * cells and runs, merging adjacent writes into spans; CheckDevice finishes the row, setting its y
 * and optionally scaling it by a NodeStack row. SaveFile and NavigateAssembly report the span
 * count and the row y to span consumers.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using MivaFen.Rendering.RenderingSurfaces;

    internal class TreeNodeSite
    {
        /// <summary>
        /// Origin subtracted from incoming x values, taken from ShowFile's first argument.
        /// </summary>
        private int idLength;

        /// <summary>
        /// Capacity of the cover and span arrays.
        /// </summary>
        private int windowID;

        /// <summary>
        /// Relative x of the last written cell; the large start value keeps the first write from
        /// counting as adjacent.
        /// </summary>
        private int messageLength;

        private int firstUserData;

        /// <summary>
        /// Number of spans; slot 0 of rootData stays unused.
        /// </summary>
        private int idInstance;

        private int variableInitialized;

        private IMaskRenderingSurface versionHeader = null;

        /// <summary>
        /// When true, every written alpha is forced to 255.
        /// </summary>
        internal bool pathID;

        /// <summary>
        /// Optional NodeStack that CheckDevice multiplies into each finished row.
        /// </summary>
        internal NodeStack lastKeywords;

        internal byte[] generatorDisposed;

        internal ToolboxOptions[] rootData;

        internal int managerList;

        internal TreeNodeSite()
        {
            this.idLength = 0;
            this.windowID = 0;
            this.messageLength = 2147483632;
            this.generatorDisposed = null;
            this.rootData = null;
            this.idInstance = 0;
            this.variableInitialized = 0;
        }

        /// <summary>
        /// Prepares for len - ymin + 2 columns, so ymin 10 and len 20 give 12. Arrays only grow:
        /// existing spans are copied and new slots get fresh objects; growing with a mask leaves no
        /// cover array, and without a mask a missing one is made at the current capacity.
        /// </summary>
        internal void ShowFile(int ymin, int len, IMaskRenderingSurface mask)
        {
            this.versionHeader = mask;
            this.variableInitialized = 0;
            int num = len - ymin + 2;
            if (num > this.windowID)
            {
                this.generatorDisposed = ((mask == null) ? new byte[num] : null);
                ToolboxOptions[] array = new ToolboxOptions[num];
                if (this.rootData == null)
                {
                    this.rootData = array;
                }
                else
                {
                    System.Array.Copy(this.rootData, array, this.rootData.Length);
                    this.rootData = array;
                }
                for (int i = this.windowID; i < num; i++)
                {
                    this.rootData[i] = new ToolboxOptions();
                }
                this.windowID = num;
            }
            else if (this.generatorDisposed == null && mask == null)
            {
                this.generatorDisposed = new byte[this.windowID];
            }
            this.messageLength = 2147483632;
            this.idLength = ymin;
            this.idInstance = 0;
        }

        internal void BuildProject(int len, int maskValue)
        {
            if (this.pathID)
            {
                maskValue = 255;
            }
            len -= this.idLength;
            if (this.versionHeader != null)
            {
                int indexForPixel = this.versionHeader.GetIndexForPixel(len, this.firstUserData, this.versionHeader.MaskBounds.X1 - this.idLength, this.versionHeader.MaskBounds.Y1, this.versionHeader.MaskBounds.Width);
                this.versionHeader.GetMaskLine(len, this.firstUserData)[indexForPixel] = (byte)maskValue;
            }
            else
            {
                this.generatorDisposed[this.variableInitialized + len] = (byte)maskValue;
            }
            // A cell next to the previous one extends the current span; otherwise a new span
            // starts. Example: cells at 10 and 11 then 15 give a span at 10 of length 2 and
            // another at 15.
            if (len == this.messageLength + 1)
            {
                this.rootData[this.idInstance].windowID++;
            }
            else
            {
                this.idInstance++;
                this.rootData[this.idInstance].idLength = len + this.idLength;
                this.rootData[this.idInstance].windowID = 1;
                this.rootData[this.idInstance].messageLength = len;
            }
            this.messageLength = len;
        }

        internal void SearchRegistry(int len, int n, int maskValue)
        {
            if (this.pathID)
            {
                maskValue = 255;
            }
            len -= this.idLength;
            if (this.versionHeader != null)
            {
                int indexForPixel = this.versionHeader.GetIndexForPixel(len, this.firstUserData, this.versionHeader.MaskBounds.X1 - this.idLength, this.versionHeader.MaskBounds.Y1, this.versionHeader.MaskBounds.Width);
                DeviceType.GenerateContext(this.versionHeader.GetMaskLine(len, this.firstUserData), indexForPixel, (byte)maskValue, n);
            }
            else
            {
                DeviceType.GenerateContext(this.generatorDisposed, this.variableInitialized + len, (byte)maskValue, n);
            }
            if (len == this.messageLength + 1)
            {
                this.rootData[this.idInstance].windowID += n;
            }
            else
            {
                this.idInstance++;
                this.rootData[this.idInstance].idLength = len + this.idLength;
                this.rootData[this.idInstance].windowID = n;
                this.rootData[this.idInstance].messageLength = len;
            }
            // The last written column becomes the end of the run.
            this.messageLength = len + n - 1;
        }

        /// <summary>
        /// Sets the row's y; with a NodeStack each span alpha a is scaled by its byte m as (255 + a
        /// * m) &gt;&gt; 8, so 255 with 255 stays 255, 128 with 255 gives 128 and 0 stays 0.
        /// </summary>
        internal void CheckDevice(int y)
        {
            this.firstUserData = y;
            if (this.lastKeywords != null)
            {
                if (this.versionHeader != null)
                {
                    for (int i = 1; i <= this.SaveFile(); i++)
                    {
                        int indexForPixel = this.versionHeader.GetIndexForPixel(this.rootData[i].idLength, y, this.versionHeader.MaskBounds.X1, this.versionHeader.MaskBounds.Y1, this.versionHeader.MaskBounds.Width);
                        byte[] maskLine = this.versionHeader.GetMaskLine(this.rootData[i].idLength, y);
                        int num = this.lastKeywords.OrderDevice(this.rootData[i].idLength, y);
                        byte[] array = this.lastKeywords.ClearImage(y);
                        for (int j = 0; j < this.rootData[i].windowID; j++)
                        {
                            maskLine[indexForPixel + j] = (byte)(255 + maskLine[indexForPixel + j] * array[num + j] >> 8);
                        }
                    }
                }
                else
                {
                    for (int i = 1; i <= this.SaveFile(); i++)
                    {
                        int num = this.lastKeywords.OrderDevice(this.rootData[i].idLength, y);
                        byte[] array = this.lastKeywords.ClearImage(y);
                        for (int k = 0; k < this.rootData[i].windowID; k++)
                        {
                            this.generatorDisposed[this.variableInitialized + this.rootData[i].messageLength + k] = (byte)(255 + this.generatorDisposed[this.variableInitialized + this.rootData[i].messageLength + k] * array[num + k] >> 8);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts row y with no spans.
        /// </summary>
        internal void FreeStub(int y)
        {
            this.messageLength = 2147483632;
            this.idInstance = 0;
            this.firstUserData = y;
        }

        internal int NavigateAssembly
        {
            get
            {
                return this.firstUserData;
            }
        }

        internal int SaveFile()
        {
            return this.idInstance;
        }
    }
}
