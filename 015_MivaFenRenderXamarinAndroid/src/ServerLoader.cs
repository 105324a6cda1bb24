/*
 * Writes into a strip surface whose rows are int arrays with one int per pixel, so x offsets
 * relative to Bounds.X1 are passed unscaled. ConnectStub forwards each scanline span, and
 * CloneLine copies rows from a source of the same type; both go through
 * generatorCount.RemoveDevice. ToggleView needs no conversion buffer because the ARGB ints go
 * straight through.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ServerLoader : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

        #endregion
         
        #region Constructors
         
        internal ServerLoader(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        #endregion
         
        #region Methods
         
        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int count = scanline.ToggleDisk();

            int index = 1;

            DomainType span;

            // Spans run from slot 1 to count, and slot 0 is not read.
            while (index <= count)
            {
                span = scanline.activeValues[index];

                generatorCount.RemoveDevice(surface.Bitmap[y - surface.Bounds.Y1], span.currentWindow - surface.Bounds.X1,
                    span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);

                index++;
            }
        }

        internal override void ToggleView(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            // colors and colorOffset are passed as given, so the caller's array is the source and
            // no per-call copy is made.
            this.generatorCount.RemoveDevice(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1,
                count, colors, colorOffset, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;

            int maskStart = sourceX;
            int rowStep = 0;
            byte[][] maskRows;

            // Without a mask, one all-255 row as wide as the source is built. rowStep 0 keeps
            // every copied row on it, and maskStart 0 reads it from its start.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                rowStep = 1;
                // Any mask type other than PdfGray8StripRenderingSurface makes the as-cast null
                // and the Bitmap read throw.
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.generatorCount.RemoveDevice(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], targetX - this.surface.Bounds.X1,
                    width, bitmap[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * rowStep], maskStart);
            }
        }

        #endregion
    }
}
