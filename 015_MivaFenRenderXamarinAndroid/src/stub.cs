/*
 * Builds a glyph from the compact byte-coded outline that font.DeleteClient returns for a
 * character code below 256. DetachAction fetches the bytes, and ParseOutline replays them as move,
 * line, curve and close calls on the shared path. The finished path is scaled by 1/font.ShowWindow
 * and added to the glyph.
 */
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
		internal class Stub
		{
			
			private readonly DirectoryHelper font;
			
			internal Stub(DirectoryHelper font)
			{
				this.font = font;
			}
			
			/// <summary>
			/// Codes of 256 or more, and codes with no outline bytes, return an empty glyph.
			/// </summary>
			internal GlyphDefinition DetachAction(int code, ExtensibleGraphicPath path)
			{
				var glyph = new GlyphDefinition();

				if (code >= 256)
				{
					return glyph;
				}

				var outline = this.font.DeleteClient(code);

				if (outline == null || outline.Length == 0)
				{
					return glyph;
				}

				path.EnableActivator();
				ParseOutline(outline, path);
				path.LoadStream();

				var matrix = new PdfMatrix(1.0 / this.font.ShowWindow, 0, 0, 1.0 / this.font.ShowWindow, 0, 0);

				path.TestToolbar(matrix);

				glyph.DetachAction.Add(path.AddMemory());

				return glyph;
			}

			/// <summary>
			/// Each command is one opcode byte followed by big-endian signed 16-bit coordinates:
			/// two for a move or line, six for a curve and none for close. For example, bytes 0xFF
			/// 0x38 give 65336, which the cast to short makes -200. Any other opcode ends parsing
			/// and keeps what was drawn so far.
			/// </summary>
			private void ParseOutline(byte[] outline, ExtensibleGraphicPath path)
			{
				int position;

				for (position = 0; position < outline.Length;)
				{
					switch (outline[position])
					{
						case 0x6D: // move
							{
								double argument1 = (short)(outline[position + 1] * 256 + outline[position + 2]);
								double argument2 = (short)(outline[position + 3] * 256 + outline[position + 4]);
								path.SearchTreeNode(argument1, argument2);
								position += 5;
								break;
							}

						case 0x6C: // line
							{
								double argument1 = (short)(outline[position + 1] * 256 + outline[position + 2]);
								double argument2 = (short)(outline[position + 3] * 256 + outline[position + 4]);
								path.RegisterDisk(argument1, argument2);
								position += 5;
								break;
							}

						case 0x63: // bezier curve
							{
								double argument1 = (short)(outline[position + 1] * 256 + outline[position + 2]);
								double argument2 = (short)(outline[position + 3] * 256 + outline[position + 4]);

								double argument3 = (short)(outline[position + 5] * 256 + outline[position + 6]);
								double argument4 = (short)(outline[position + 7] * 256 + outline[position + 8]);

								double argument5 = (short)(outline[position + 9] * 256 + outline[position + 10]);
								double argument6 = (short)(outline[position + 11] * 256 + outline[position + 12]);
								path.SortAddin(argument1, argument2, argument3, argument4, argument5, argument6);
								position += 13;
								break;
							}

						case 0x68: // close
							path.ResolveDialog();
							position++;
							break;

						default:
							return;
					}
				}
			}
		}
}
