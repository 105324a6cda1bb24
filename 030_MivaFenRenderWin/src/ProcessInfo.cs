/*
 * Turns a byte-coded outline for a character code below 256 into a GlyphDefinition. The bytes come
 * from the LineInvoker given at construction. The path is replayed into an ExtensibleGraphicPath
 * and scaled by the inverse of the invoker's SelectDevice value. The result holds a single
 * converted path.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	internal class ProcessInfo
	{
		#region Fields

		private LineInvoker versionAvailable;

		#endregion

		#region Construction

		internal ProcessInfo(LineInvoker versionAvailable)
		{
			this.versionAvailable = versionAvailable;
		}

		#endregion

		#region CreateGlyphDefinition

		/// <summary>
		/// Codes of 256 or more, and codes whose data is null or empty, return an empty
		/// GlyphDefinition, and the path is left untouched.
		/// </summary>
		internal GlyphDefinition DeployAspect(int versionAvailable, ExtensibleGraphicPath generator)
		{
			GlyphDefinition a = new GlyphDefinition();

			if (versionAvailable >= 256)
			{
				return a;
			}

			byte[] b = this.versionAvailable.ReduceDatabase(versionAvailable);

			if (b == null)
			{
				return a;
			}

			if (b.Length == 0)
			{
				return a;
			}

			generator.ClearEditor();

			SplitDockingPane(b, generator);

			generator.BuildTextFile();

			// Uniform scale by 1/SelectDevice; with 1000, a coordinate of 500 becomes 0.5.
			Graphics.PdfMatrix c = new Graphics.PdfMatrix(1.0 / this.versionAvailable.SelectDevice, 0, 0, 1.0 / this.versionAvailable.SelectDevice, 0, 0);

			generator.ListProject(c);

			var d = generator.FormatConfig();

			a.DeployAspect.Add(d);

			return a;
		}

		/// <summary>
		/// Each record starts with an opcode byte: 109 and 108 take one point, 99 takes three
		/// points, and 104 takes none. Every opcode must be followed by its full operand bytes, or
		/// indexing runs past the array and throws IndexOutOfRangeException.
		/// </summary>
		private void SplitDockingPane(byte[] versionAvailable, ExtensibleGraphicPath generator)
		{
			int a = 0;

			while (a < versionAvailable.Length)
			{
				switch (versionAvailable[a])
				{
					case 109:
						// Coordinates are big-endian signed 16-bit values: bytes 0xFF, 0x38 give
						// 65336, and the cast to short turns that into -200.
						double x1 = (short)((versionAvailable[a + 1] * 256) + versionAvailable[a + 2]);
						double y1 = (short)((versionAvailable[a + 3] * 256) + versionAvailable[a + 4]);
						generator.QuoteNode(x1, y1);
						a += 5;
						break;
					case 108:
						double x2 = (short)((versionAvailable[a + 1] * 256) + versionAvailable[a + 2]);
						double y2 = (short)((versionAvailable[a + 3] * 256) + versionAvailable[a + 4]);
						generator.ShowDevice(x2, y2);
						a += 5;
						break;
					case 99:
						double x3 = (short)((versionAvailable[a + 1] * 256) + versionAvailable[a + 2]);
						double y3 = (short)((versionAvailable[a + 3] * 256) + versionAvailable[a + 4]);

						double x4 = (short)((versionAvailable[a + 5] * 256) + versionAvailable[a + 6]);
						double y4 = (short)((versionAvailable[a + 7] * 256) + versionAvailable[a + 8]);

						double x5 = (short)((versionAvailable[a + 9] * 256) + versionAvailable[a + 10]);
						double y5 = (short)((versionAvailable[a + 11] * 256) + versionAvailable[a + 12]);

						generator.DisconnectOutline(x3, y3, x4, y4, x5, y5);

						a += 13;
						break;
					case 104:
						generator.OrderStub();
						a += 1;
						break;
				}
			}
		}

		#endregion
	}
}
