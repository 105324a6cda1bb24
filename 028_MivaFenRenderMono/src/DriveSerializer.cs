/*
 * Builds a glyph outline from a byte-encoded path record that mDriveser returns by index. Load
 * opens the path, ReadPath replays move, line, curve and close commands into it, and Load then
 * closes it, scales it by 1/Width and adds the fetched result to the GlyphDefinition. An index of
 * 256 or more, or a null or empty record, yields an empty definition.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Mono
{
	internal class DriveSerializer
	{
		private const byte cMoveTo = 109;
		private const byte cLineTo = 108;
		private const byte cCurveTo = 99;
		private const byte cClosePath = 104;

		private TextFileManager mDriveser;

		internal DriveSerializer(TextFileManager p_driveser)
		{
			mDriveser = p_driveser;
		}

		internal GlyphDefinition Load(int p_s, ExtensibleGraphicPath p_path)
		{
			GlyphDefinition result = new GlyphDefinition();

			if(p_s < 256)
			{
				byte[] b = mDriveser.Get(p_s);
				if(b != null && b.Length != 0)
				{
					p_path.Open();

					ReadPath(b, p_path);

					p_path.Close();

					// Scales both axes uniformly; for example, with Width 1000 a coordinate of 500
					// becomes 0.5.
					MivaFen.Graphics.PdfMatrix m = new MivaFen.Graphics.PdfMatrix(1d / this.mDriveser .Width , 0, 0, 1d / this.mDriveser.Width, 0, 0);
					p_path.ApplyMatrix(m);

					result.Path.Add(p_path.Fetch());
				}
			}
			return result;
		}

		private void ReadPath(byte[] b, ExtensibleGraphicPath p_path)
		{
			int i = 0;
			while(i < b.Length)
			{
				switch(b[i])
				{
					case cMoveTo:
						// Each coordinate is two bytes, high byte first, cast to short so that
						// values above 32767 wrap negative: bytes 255,254 give 65534, which
						// becomes -2.
						double x1 = (short)(b[i + 1] * 256 + b[i + 2]);
						double y1 = (short)(b[i + 3] * 256 + b[i + 4]);
						p_path.MoveTo(x1, y1);
						i += 5;
						break;
					case cLineTo:
						double x2 = (short)(b[i + 1] * 256 + b[i + 2]);
						double y2 = (short)(b[i + 3] * 256 + b[i + 4]);
						p_path.LineTo(x2, y2);
						i += 5;
						break;
					case cCurveTo:
						double x3 = (short)(b[i + 1] * 256 + b[i + 2]);
						double y3 = (short)(b[i + 3] * 256 + b[i + 4]);
						double x4 = (short)(b[i + 5] * 256 + b[i + 6]);
						double y4 = (short)(b[i + 7] * 256 + b[i + 8]);
						double x5 = (short)(b[i + 9] * 256 + b[i + 10]);
						double y5 = (short)(b[i + 11] * 256 + b[i + 12]);

						p_path.CurveTo(x3, y3, x4, y4, x5, y5);

						// A curve takes 13 bytes: one opcode byte plus six two-byte coordinates.
						i += 13;
						break;
					case cClosePath:
						p_path.ClosePath();
						i++;
						break;
					default:
						// An unrecognised opcode stops decoding, and the segments already added
						// stay in the path.
						i = b.Length;
						break;
				}
			}
		}
	}
}
