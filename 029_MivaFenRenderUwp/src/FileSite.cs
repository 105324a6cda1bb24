/*
 * Reads stored outline bytes for a glyph index from the PathManager and replays them into a
 * caller-supplied path. The path is prepared first, scaled by 1/ChangePackage afterwards and
 * modified in place, and its final result becomes the single entry of a new GlyphDefinition.
 */
using System;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
	internal class FileSite
	{
		#region Fields

		private PathManager pathManager;

		#endregion // Fields

		#region Constructors

		internal FileSite(PathManager pathManager)
		{
			this.pathManager = pathManager;
		}

		#endregion // Constructors

		#region Methods

		internal GlyphDefinition CloneCondition(int glyphIndex, ExtensibleGraphicPath path)
		{
			GlyphDefinition gd = new GlyphDefinition();
			// Indexes 256 and above return an empty definition untouched.
			if (glyphIndex >= 256)
			{
				return gd;
			}
			else
			{
				Byte[] glyphData = this.pathManager.EditClient(glyphIndex);
				// Null or empty data also gives an empty definition.
				if (glyphData != null && glyphData.Length > 0)
				{
					path.RegisterTemplate();
					BuildPath(glyphData, path);
					path.SearchEditor();
					// With ChangePackage 1000, a stored coordinate 500 scales to 0.5; offsets are
					// zero.
					PdfMatrix matrix = new PdfMatrix(1d / this.pathManager.ChangePackage, 0, 0, 1d / this.pathManager.ChangePackage, 0, 0);
					path.GenerateTreeNode(matrix);
					gd.CloneCondition.Add(path.OrderEmulator());
				}
			}
			return gd;
		}

		/// <summary>
		/// Parses one-letter commands: 'm' and 'l' carry one point, 'c' three, 'h' none; other
		/// bytes are skipped singly, and a command cut short by the array end stops parsing.
		/// </summary>
		void BuildPath(Byte[] data, ExtensibleGraphicPath path)
		{
			for (Int32 i = 0; i < data.Length; )
			{
				switch (data[i])
				{
					case (Byte)'m':
						{
							if (i + 5 > data.Length)
							{
								return;
							}
							// Big-endian signed 16-bit: bytes 0xFF 0x38 give 65336, cast to -200.
							Double x = (short)(data[i+1] * 256 + data[i+2]);
							Double y = (short)(data[i+3] * 256 + data[i+4]);
							path.UnregisterTextFile(x, y);
							i += 5;
						}
						break;
					case (Byte)'l':
						{
							if (i + 5 > data.Length)
							{
								return;
							}
							Double x = (short)(data[i + 1] * 256 + data[i + 2]);
							Double y = (short)(data[i + 3] * 256 + data[i + 4]);
							path.CopyOptions(x, y);
							i += 5;
						}
						break;
					case (Byte)'c':
						{
							if (i + 13 > data.Length)
							{
								return;
							}
							Double x1 = (short)(data[i + 1] * 256 + data[i + 2]);
							Double y1 = (short)(data[i + 3] * 256 + data[i + 4]);
							Double x2 = (short)(data[i + 5] * 256 + data[i + 6]);
							Double y2 = (short)(data[i + 7] * 256 + data[i + 8]);
							Double x3 = (short)(data[i + 9] * 256 + data[i + 10]);
							Double y3 = (short)(data[i + 11] * 256 + data[i + 12]);
							path.ResolvePartition(x1, y1, x2, y2, x3, y3);
							i += 13;
						}
						break;
					case (Byte)'h':
						path.CheckServer();
						++i;
						break;
					default:
						++i;
						break;
				}
			}
		}
		#endregion // Methods
	}
}
