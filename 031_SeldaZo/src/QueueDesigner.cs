/*
 * Reads pixel samples packed 1, 2, 4 or 8 bits each, most significant bits first, from a
 * row-padded byte buffer. The constructor derives the sample mask, the samples per byte and the
 * row stride from the bit depth. NavigateDisk reads one sample, and ExtractConnection copies a
 * clamped rectangle of samples row-major into a caller buffer.
 */
using MivaFen.Content;
using MivaFen.Rendering.Core;

#region resource
namespace SeldaZo
{
	internal class QueueDesigner : BuilderService
	{
		int versionDisposed;

		int queryCount;

		int windowAvailable;

		int dataInstance;

		internal QueueDesigner(PdfVisualImage addressDisposed, DockingPaneResolver parentSession,
			 TemplateScope urlDisposed,
			byte[] categoryPosition, byte addressLength)
			: base(addressDisposed, parentSession, urlDisposed, categoryPosition, addressLength)
		{
			containerPosition = 1;
			this.dataInstance = addressDisposed.BitsPerComponent;
			this.queryCount = 8 / dataInstance;
			switch (dataInstance)
			{
				case 1:
					this.versionDisposed = 1;
					// Rows are padded to whole bytes: a width of 10 at 1 bit needs (10 + 7) >> 3 =
					// 2 bytes.
					this.windowAvailable = (this.urlDisposed + 7) >> 3;
					break;

				case 2:
					this.versionDisposed = 3;
					this.windowAvailable = (this.urlDisposed + 3) >> 2;
					break;

				case 4:
					this.versionDisposed = 15;
					this.windowAvailable = (this.urlDisposed + 1) >> 1;
					break;

				// For 8 bits and other depths a row holds one byte per pixel.
				default:
					this.versionDisposed = 255;
					this.windowAvailable = this.urlDisposed;
					break;
			}
		}


		/// <param name="addressDisposed">x</param>
		/// <param name="parentSession">y</param>
		/// <returns>color</returns>
		internal override int NavigateDisk(int addressDisposed, int parentSession)
		{
			if (addressDisposed < 0) addressDisposed = 0;
			if (addressDisposed >= this.urlDisposed) addressDisposed = this.urlDisposed - 1;
			if (parentSession < 0) parentSession = 0;
			if (parentSession >= this.categoryPosition) parentSession = this.categoryPosition - 1;

			// With 2 bits per sample, x = 5 lands in byte 1 of the row with mod 4 - 1 - 1 = 2,
			// shift 4 and mask 3, so bits 4 and 5 are read.
			int index = (parentSession) * this.windowAvailable + addressDisposed / this.queryCount;
			int mod = this.queryCount - 1 - (addressDisposed % this.queryCount);
			int parity = (int)(mod * this.dataInstance);
			return (int)((int)(this.parentSession[index] >> parity) & this.versionDisposed);
		}

		internal override void ExtractConnection(int addressDisposed, int parentSession,
			int urlDisposed, int categoryPosition,
	  byte[] addressLength)
		{
			{
				int xx, yy, index;
				int j = 0;
				// Coordinates outside the image repeat the nearest edge sample, so the output
				// buffer gets exactly urlDisposed * categoryPosition values, row-major.
				for (; j < categoryPosition; j++)
				{
					yy = parentSession + j;
					if (yy < 0) yy = 0;
					if (yy >= this.categoryPosition) yy = this.categoryPosition - 1;

					for (int i = 0; i < urlDisposed; i++)
					{
						xx = addressDisposed + i; //index of x-coordinate
						if (xx < 0) xx = 0;
						if (xx >= this.urlDisposed) xx = this.urlDisposed - 1;
						index = (yy) * this.windowAvailable + xx / this.queryCount;
						int mod = (this.queryCount - 1 - (xx % this.queryCount));
						int parity = (int)(mod * this.dataInstance);

						addressLength[j * urlDisposed + i] = (byte)((int)(this.parentSession[index] >> parity) & this.versionDisposed);
					}
				}
			}
		}
	}
}
#endregion
