/*
 * Reads packed 1, 2, 4 or 8 bit samples from the image's first strip. The constructor derives from
 * BitsPerComponent a value mask, the number of samples per byte and the byte length of one row.
 * DisposeIcon then uses these to extract one sample by column and row.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceEventArgs : ImageLayout
	{
        private int versionCache;
        private int rootContainer;
        private int containerCache;
        private int outputList;

        internal ReferenceEventArgs(Content.PdfVisualImage versionCache, TeltanexType rootContainer, byte[] containerCache, byte cancelEnabled)
			: base(versionCache, rootContainer, containerCache, cancelEnabled)
		{
			cancelLength = 1;
            outputList = versionCache.BitsPerComponent;
            // Samples per byte: 8 at 1 bit, 4 at 2 bits, 2 at 4 bits, 1 at 8 bits.
            this.rootContainer = (8 / outputList);
            switch (outputList)
            {
                case 1: 

                    this.versionCache = 0x01;
                    // Rows are padded to whole bytes, so a 10-pixel row at 1 bit takes (10 + 7) >>
                    // 3 = 2 bytes.
                    this.containerCache = (versionCache.Width + 7) >> 3;
                    break;
                case 2: 

                    this.versionCache = 0x03;
                    this.containerCache = (versionCache.Width + 3) >> 2;
                    break;
                case 4: 

                    this.versionCache = 15;
                    this.containerCache = (versionCache.Width + 1) >> 1;
                    break;
                default: 

                    this.versionCache = 255;
                    this.containerCache = versionCache.Width;
                    break;
            }
		}

		internal override int DisposeIcon(int versionCache, int rootContainer)
		{
            byte[] bitmap = (fontCache.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
            // The leftmost sample sits in the high bits. At 2 bits, column 5 falls in byte 1 of
            // its row with bitIndex 1, so shift = (4 - 1 - 1) * 2 = 4.
            int byteIndex = rootContainer * containerCache + (versionCache / this.rootContainer);
            int bitIndex = (versionCache % this.rootContainer);
            int shift = ((this.rootContainer - 0x01 - bitIndex) * outputList);

            return (bitmap[byteIndex] >> shift) & this.versionCache;
		}
	}
}
