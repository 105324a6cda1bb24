/*
 * Keeps doubles in a growable array that works as both a stack and a queue, and adds a string hash
 * and three callback shapes. FormatXmlFile pushes at top. CleanDirectory peeks at top, ShowDomain
 * pops from top, and FormatQueue takes from bottom. All three derive the item count from top and
 * bottom. NavigateNetwork rotates the topmost items in place. GroupInfo hashes strings, and the
 * delegates declare the signatures for span fills, shadings and number mappings.
 */
namespace MivaFen.Render.Xamarin.Android
{
	#region EmulatorDictionary class

    // Growable array of doubles usable as a stack or a queue
    internal class EmulatorDictionary
    {
        // Methods
        internal EmulatorDictionary() : this(0x80)
        {
        }

        internal EmulatorDictionary(int capacity) : this(capacity, false)
        {
        }

        /// <summary>
        /// Top starts at -1 and bottom at 0, so the count top - bottom + 1 starts at zero.
        /// </summary>
        internal EmulatorDictionary(int capacity, bool option)
        {
            this.items = new double[capacity];
            this.top = -1;
            this.bottom = 0;
            this.option = option;
        }

        internal void FormatXmlFile(double value)
        {
            // When full, the array grows by 128 slots. Slots below bottom freed by FormatQueue are
            // not reclaimed here.
            if ((this.top + 1) >= this.items.Length)
            {
                double[] sourceArray = new double[this.items.Length + 0x80];
                System.Array.Copy(this.items, 0, sourceArray, 0, this.items.Length);
                this.items = sourceArray;
            }
            this.top++;
            this.items[this.top] = value;
        }

        internal double CleanDirectory()
        {
            // An empty buffer yields 0.0 rather than throwing, so callers cannot tell a stored
            // zero from emptiness.
            if (this.QuoteDockingPane == 0)
            {
                return 0.0;
            }
            return this.items[this.top];
        }

        internal double ShowDomain()
        {
            if (this.QuoteDockingPane == 0)
            {
                return 0.0;
            }
            double num = this.items[this.top];
            this.top--;
            // Once the last item leaves, ClearPane resets both indices so the space below bottom
            // is reused.
            if (this.QuoteDockingPane == 0)
            {
                this.ClearPane();
            }
            return num;
        }

        internal double FormatQueue()
        {
            double num = 0.0;
            if (this.QuoteDockingPane == 0)
            {
                return 0.0;
            }
            // Bottom is the oldest remaining item, so this reads first-in, first-out.
            num = this.items[this.bottom];
            this.bottom++;
            if (this.QuoteDockingPane == 0)
            {
                this.ClearPane();
            }
            return num;
        }

        internal void ClearPane()
        {
            this.top = -1;
            this.bottom = 0;
        }

        internal void NavigateNetwork(int count, int shift)
        {
            // Rotates the top count items by shift. For example, with count 3, shift 4 becomes 1,
            // and a,b,c (c on top) becomes c,a,b. Shift -1 turns a,b,c into b,c,a, because C# %
            // keeps the sign.
            if (((count != 0) && (shift != 0)) && ((shift % count) != 0))
            {
                shift %= count;
                double[] destinationArray = new double[count];
                if (shift > 0)
                {
                    int num = shift;
                    for (int i = 0; i < count; i++)
                    {
                        destinationArray[num] = this.items[this.top - (count - 1) + i];
                        num++;
                        if (num >= destinationArray.Length)
                        {
                            num = 0;
                        }
                    }
                }
                else
                {
                    // For a negative shift, filling starts at slot count + shift - 1 and walks
                    // backwards from the top item, wrapping to the end.
                    int num3 = (destinationArray.Length + shift) - 1;
                    for (int j = count - 1; j >= 0; j--)
                    {
                        destinationArray[num3] = this.items[this.top - (count - 1 - j)];
                        num3--;
                        if (num3 < 0)
                        {
                            num3 = destinationArray.Length - 1;
                        }
                    }
                }
                // The rotated copy overwrites the same window, top - count + 1 through top.
                System.Array.Copy(destinationArray, 0, this.items, (this.top - destinationArray.Length) + 1, destinationArray.Length);
            }
        }

        [System.Runtime.CompilerServices.IndexerName("HideOptions")]
        internal double this[int index]
        {
            get
            {
                // The index is relative to bottom, so 0 is the oldest item.
                return this.items[index + this.bottom];
            }
        }

        internal int QuoteDockingPane
        {
            get
            {
                return ((this.top - this.bottom) + 1);
            }
        }

        private bool option;
        private double[] items;
        private int top;
        private int bottom;
    }
    #endregion

    #region GroupInfo class
    // FNV-1a hash of a string
    internal sealed class GroupInfo
    {
        internal static uint FindDirectory(string text)
        {
            uint num = 0;
            if (text != null)
            {
                // FNV-1a 32-bit offset basis. Null gives 0, and an empty string gives this basis.
                num = 0x811c9dc5;
                for (int i = 0; i < text.Length; i++)
                {
                    // Hashes UTF-16 code units, not bytes. In an unchecked context the product
                    // wraps modulo 2^32.
                    num = (((uint)text[i]) ^ num) * 0x1000193;
                }
            }
            return num;
        }

    }
    #endregion

	#region TreeNodeFactory delegate
	// Fills a span of pixels
	// dst         - Destination surface
	// dstX        - Destination pixel x coord
	// dstY        - Destination pixel y coord
	// src         - Source surface
	// w           - Number of pixels
	// alpha       - Alpha constant [0,255]
	// color       - Color buffer
	// colorOffset - Offset into color
	internal delegate void TreeNodeFactory(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface dst, int dstX, int dstY, MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface src, int u, int v, int fa, int fb, int w, int alpha, byte[] color, int colorOffset, bool isHorizontal);
	#endregion

	#region BuilderService delegate
	// Draws a shading using a graphics state
	internal delegate void BuilderService(MivaFen.Rendering.Core.GraphicShading sh, MivaFen.Rendering.PdfRenderingGraphicsState gs);
	#endregion

	#region ControlConverter delegate
	// Maps a number to a number
	internal delegate double ControlConverter(double d);
	#endregion
}
