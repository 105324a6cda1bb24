/*
 * Builds a fixed string-to-index lookup table and turns compact byte-coded outline data into glyph
 * paths. ServerTree.ExitRegistry fills the shared static lastWindow dictionary with keys from
 * ViewResolver.JoinLine and values running from 0 to 223. AddinScope wraps a ServerTree: for an
 * index below 256 it fetches a byte array from DisposeDrive, replays its commands onto the
 * caller's ExtensibleGraphicPath through SortTeltanex, scales the path by 1/BuildView and packs it
 * into a GlyphDefinition. The path calls happen in a fixed order per glyph, with the scaling
 * applied last.
 */
using System.Collections.Generic;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal partial class ServerTree : DeviceResolver
	{
		/// <summary>
		/// Rebuilds the lookup from scratch on every call: a new dictionary replaces whatever
		/// lastWindow held, so readers of lastWindow see only the entries added below, while code
		/// that kept the old instance still sees the old contents.
		/// </summary>
		private static void ExitRegistry()
		{
			lastWindow = new Dictionary<string, int>();
			// Each key is the string ViewResolver.JoinLine returns for the given argument; each
			// value is the position in the sequence, counting up by one per line from 0 here to
			// 223 at the end.
			lastWindow[ViewResolver.JoinLine(30069)] = 0;
			lastWindow[ViewResolver.JoinLine(30080)] = 1;
			lastWindow[ViewResolver.JoinLine(30093)] = 2;
			lastWindow[ViewResolver.JoinLine(30110)] = 3;
			lastWindow[ViewResolver.JoinLine(30131)] = 4;
			lastWindow[ViewResolver.JoinLine(30144)] = 5;
			lastWindow[ViewResolver.JoinLine(30159)] = 6;
			lastWindow[ViewResolver.JoinLine(30954)] = 7;
			lastWindow[ViewResolver.JoinLine(30199)] = 8;
			lastWindow[ViewResolver.JoinLine(30218)] = 9;
			lastWindow[ViewResolver.JoinLine(30239)] = 10;
			lastWindow[ViewResolver.JoinLine(30256)] = 11;
			lastWindow[ViewResolver.JoinLine(30265)] = 12;
			lastWindow[ViewResolver.JoinLine(30276)] = 13;
			lastWindow[ViewResolver.JoinLine(30289)] = 14;
			lastWindow[ViewResolver.JoinLine(30302)] = 15;
			lastWindow[ViewResolver.JoinLine(30313)] = 16;
			lastWindow[ViewResolver.JoinLine(30322)] = 17;
			lastWindow[ViewResolver.JoinLine(30329)] = 18;
			lastWindow[ViewResolver.JoinLine(30336)] = 19;
			lastWindow[ViewResolver.JoinLine(30347)] = 20;
			lastWindow[ViewResolver.JoinLine(30356)] = 21;
			lastWindow[ViewResolver.JoinLine(30365)] = 22;
			lastWindow[ViewResolver.JoinLine(30372)] = 23;
			lastWindow[ViewResolver.JoinLine(30383)] = 24;
			lastWindow[ViewResolver.JoinLine(30394)] = 25;
			lastWindow[ViewResolver.JoinLine(30403)] = 26;
			lastWindow[ViewResolver.JoinLine(30414)] = 27;
			lastWindow[ViewResolver.JoinLine(30433)] = 28;
			lastWindow[ViewResolver.JoinLine(30442)] = 29;
			lastWindow[ViewResolver.JoinLine(30453)] = 30;
			lastWindow[ViewResolver.JoinLine(30468)] = 31;
			lastWindow[ViewResolver.JoinLine(30485)] = 32;
			lastWindow[ViewResolver.JoinLine(30490)] = 33;
			lastWindow[ViewResolver.JoinLine(30493)] = 34;
			lastWindow[ViewResolver.JoinLine(30496)] = 35;
			lastWindow[ViewResolver.JoinLine(30499)] = 36;
			lastWindow[ViewResolver.JoinLine(30502)] = 37;
			lastWindow[ViewResolver.JoinLine(30505)] = 38;
			lastWindow[ViewResolver.JoinLine(30508)] = 39;
			lastWindow[ViewResolver.JoinLine(30511)] = 40;
			lastWindow[ViewResolver.JoinLine(30514)] = 41;
			lastWindow[ViewResolver.JoinLine(30517)] = 42;
			lastWindow[ViewResolver.JoinLine(30520)] = 43;
			lastWindow[ViewResolver.JoinLine(30523)] = 44;
			lastWindow[ViewResolver.JoinLine(30526)] = 45;
			lastWindow[ViewResolver.JoinLine(30529)] = 46;
			lastWindow[ViewResolver.JoinLine(30532)] = 47;
			lastWindow[ViewResolver.JoinLine(30535)] = 48;
			lastWindow[ViewResolver.JoinLine(30538)] = 49;
			lastWindow[ViewResolver.JoinLine(30541)] = 50;
			lastWindow[ViewResolver.JoinLine(30544)] = 51;
			lastWindow[ViewResolver.JoinLine(30547)] = 52;
			lastWindow[ViewResolver.JoinLine(30550)] = 53;
			lastWindow[ViewResolver.JoinLine(30553)] = 54;
			lastWindow[ViewResolver.JoinLine(30556)] = 55;
			lastWindow[ViewResolver.JoinLine(30559)] = 56;
			lastWindow[ViewResolver.JoinLine(30562)] = 57;
			lastWindow[ViewResolver.JoinLine(30565)] = 58;
			lastWindow[ViewResolver.JoinLine(30568)] = 59;
			lastWindow[ViewResolver.JoinLine(30591)] = 60;
			lastWindow[ViewResolver.JoinLine(30610)] = 61;
			lastWindow[ViewResolver.JoinLine(30635)] = 62;
			lastWindow[ViewResolver.JoinLine(30658)] = 63;
			lastWindow[ViewResolver.JoinLine(31376)] = 64;
			lastWindow[ViewResolver.JoinLine(30698)] = 65;
			lastWindow[ViewResolver.JoinLine(30701)] = 66;
			lastWindow[ViewResolver.JoinLine(30704)] = 67;
			lastWindow[ViewResolver.JoinLine(28812)] = 68;
			lastWindow[ViewResolver.JoinLine(30707)] = 69;
			lastWindow[ViewResolver.JoinLine(30710)] = 70;
			lastWindow[ViewResolver.JoinLine(29210)] = 71;
			lastWindow[ViewResolver.JoinLine(30713)] = 72;
			lastWindow[ViewResolver.JoinLine(30716)] = 73;
			lastWindow[ViewResolver.JoinLine(30719)] = 74;
			lastWindow[ViewResolver.JoinLine(30722)] = 75;
			lastWindow[ViewResolver.JoinLine(30725)] = 76;
			lastWindow[ViewResolver.JoinLine(30728)] = 77;
			lastWindow[ViewResolver.JoinLine(30731)] = 78;
			lastWindow[ViewResolver.JoinLine(30734)] = 79;
			lastWindow[ViewResolver.JoinLine(30737)] = 80;
			lastWindow[ViewResolver.JoinLine(30740)] = 81;
			lastWindow[ViewResolver.JoinLine(30743)] = 82;
			lastWindow[ViewResolver.JoinLine(30746)] = 83;
			lastWindow[ViewResolver.JoinLine(30749)] = 84;
			lastWindow[ViewResolver.JoinLine(30752)] = 85;
			lastWindow[ViewResolver.JoinLine(30755)] = 86;
			lastWindow[ViewResolver.JoinLine(30758)] = 87;
			lastWindow[ViewResolver.JoinLine(30761)] = 88;
			lastWindow[ViewResolver.JoinLine(30764)] = 89;
			lastWindow[ViewResolver.JoinLine(30767)] = 90;
			lastWindow[ViewResolver.JoinLine(30770)] = 91;
			lastWindow[ViewResolver.JoinLine(30789)] = 92;
			lastWindow[ViewResolver.JoinLine(30796)] = 93;
			lastWindow[ViewResolver.JoinLine(30817)] = 94;
			// The indexer overwrites an existing key instead of throwing, so when an argument
			// repeats and JoinLine returns the same string, only the last assignment counts.
			// Argument 31188 is used here and again for 97, 109, 111, 112, 117 and 125, so its key
			// ends up mapped to 125. The dictionary therefore holds fewer entries than there are
			// assignments.
			lastWindow[ViewResolver.JoinLine(31188)] = 95;
			lastWindow[ViewResolver.JoinLine(37162)] = 96;
			lastWindow[ViewResolver.JoinLine(31188)] = 97;
			lastWindow[ViewResolver.JoinLine(31201)] = 98;
			lastWindow[ViewResolver.JoinLine(30909)] = 99;
			lastWindow[ViewResolver.JoinLine(31230)] = 100;
			lastWindow[ViewResolver.JoinLine(31311)] = 101;
			lastWindow[ViewResolver.JoinLine(31108)] = 102;
			lastWindow[ViewResolver.JoinLine(31121)] = 103;
			lastWindow[ViewResolver.JoinLine(31398)] = 104;
			lastWindow[ViewResolver.JoinLine(31328)] = 105;
			lastWindow[ViewResolver.JoinLine(32422)] = 106;
			lastWindow[ViewResolver.JoinLine(31029)] = 107;
			lastWindow[ViewResolver.JoinLine(31630)] = 108;
			lastWindow[ViewResolver.JoinLine(31188)] = 109;
			lastWindow[ViewResolver.JoinLine(32535)] = 110;
			lastWindow[ViewResolver.JoinLine(31188)] = 111;
			lastWindow[ViewResolver.JoinLine(31188)] = 112;
			lastWindow[ViewResolver.JoinLine(30679)] = 113;
			lastWindow[ViewResolver.JoinLine(30178)] = 114;
			lastWindow[ViewResolver.JoinLine(30977)] = 115;
			lastWindow[ViewResolver.JoinLine(31255)] = 116;
			lastWindow[ViewResolver.JoinLine(31188)] = 117;
			lastWindow[ViewResolver.JoinLine(31095)] = 118;
			lastWindow[ViewResolver.JoinLine(31563)] = 119;
			lastWindow[ViewResolver.JoinLine(31419)] = 120;
			lastWindow[ViewResolver.JoinLine(31783)] = 121;
			lastWindow[ViewResolver.JoinLine(32887)] = 122;
			lastWindow[ViewResolver.JoinLine(31056)] = 123;
			lastWindow[ViewResolver.JoinLine(31708)] = 124;
			lastWindow[ViewResolver.JoinLine(31188)] = 125;
			lastWindow[ViewResolver.JoinLine(33000)] = 126;
			lastWindow[ViewResolver.JoinLine(32516)] = 127;
			lastWindow[ViewResolver.JoinLine(30838)] = 128;
			lastWindow[ViewResolver.JoinLine(30859)] = 129;
			lastWindow[ViewResolver.JoinLine(30868)] = 130;
			lastWindow[ViewResolver.JoinLine(30937)] = 131;
			lastWindow[ViewResolver.JoinLine(30902)] = 132;
			lastWindow[ViewResolver.JoinLine(31888)] = 133;
			lastWindow[ViewResolver.JoinLine(30922)] = 134;
			lastWindow[ViewResolver.JoinLine(31473)] = 135;
			lastWindow[ViewResolver.JoinLine(32064)] = 136;
			lastWindow[ViewResolver.JoinLine(31581)] = 137;
			lastWindow[ViewResolver.JoinLine(31002)] = 138;
			lastWindow[ViewResolver.JoinLine(31757)] = 139;
			// Second use of argument 30276, so the value 13 given to that key earlier is replaced
			// by 140.
			lastWindow[ViewResolver.JoinLine(30276)] = 140;
			lastWindow[ViewResolver.JoinLine(31981)] = 141;
			lastWindow[ViewResolver.JoinLine(31430)] = 142;
			lastWindow[ViewResolver.JoinLine(31907)] = 143;
			lastWindow[ViewResolver.JoinLine(31824)] = 144;
			lastWindow[ViewResolver.JoinLine(31958)] = 145;
			lastWindow[ViewResolver.JoinLine(32037)] = 146;
			lastWindow[ViewResolver.JoinLine(31387)] = 147;
			lastWindow[ViewResolver.JoinLine(31778)] = 148;
			lastWindow[ViewResolver.JoinLine(31169)] = 149;
			lastWindow[ViewResolver.JoinLine(31140)] = 150;
			lastWindow[ViewResolver.JoinLine(31499)] = 151;
			lastWindow[ViewResolver.JoinLine(31734)] = 152;
			lastWindow[ViewResolver.JoinLine(31635)] = 153;
			lastWindow[ViewResolver.JoinLine(31282)] = 154;
			lastWindow[ViewResolver.JoinLine(31854)] = 155;
			lastWindow[ViewResolver.JoinLine(31809)] = 156;
			lastWindow[ViewResolver.JoinLine(31931)] = 157;
			lastWindow[ViewResolver.JoinLine(31351)] = 158;
			lastWindow[ViewResolver.JoinLine(32138)] = 159;
			lastWindow[ViewResolver.JoinLine(32083)] = 160;
			lastWindow[ViewResolver.JoinLine(32096)] = 161;
			lastWindow[ViewResolver.JoinLine(32162)] = 162;
			lastWindow[ViewResolver.JoinLine(32119)] = 163;
			lastWindow[ViewResolver.JoinLine(32151)] = 164;
			lastWindow[ViewResolver.JoinLine(31576)] = 165;
			lastWindow[ViewResolver.JoinLine(32175)] = 166;
			lastWindow[ViewResolver.JoinLine(32247)] = 167;
			lastWindow[ViewResolver.JoinLine(32192)] = 168;
			lastWindow[ViewResolver.JoinLine(32205)] = 169;
			lastWindow[ViewResolver.JoinLine(32228)] = 170;
			lastWindow[ViewResolver.JoinLine(32315)] = 171;
			lastWindow[ViewResolver.JoinLine(32260)] = 172;
			lastWindow[ViewResolver.JoinLine(32273)] = 173;
			lastWindow[ViewResolver.JoinLine(32296)] = 174;
			lastWindow[ViewResolver.JoinLine(31802)] = 175;
			lastWindow[ViewResolver.JoinLine(32328)] = 176;
			lastWindow[ViewResolver.JoinLine(32396)] = 177;
			lastWindow[ViewResolver.JoinLine(32341)] = 178;
			lastWindow[ViewResolver.JoinLine(32354)] = 179;
			lastWindow[ViewResolver.JoinLine(32409)] = 180;
			lastWindow[ViewResolver.JoinLine(32377)] = 181;
			lastWindow[ViewResolver.JoinLine(32020)] = 182;
			lastWindow[ViewResolver.JoinLine(31617)] = 183;
			lastWindow[ViewResolver.JoinLine(32490)] = 184;
			lastWindow[ViewResolver.JoinLine(32435)] = 185;
			lastWindow[ViewResolver.JoinLine(32448)] = 186;
			lastWindow[ViewResolver.JoinLine(32471)] = 187;
			lastWindow[ViewResolver.JoinLine(32503)] = 188;
			lastWindow[ViewResolver.JoinLine(31843)] = 189;
			lastWindow[ViewResolver.JoinLine(31713)] = 190;
			lastWindow[ViewResolver.JoinLine(32603)] = 191;
			lastWindow[ViewResolver.JoinLine(32548)] = 192;
			lastWindow[ViewResolver.JoinLine(32561)] = 193;
			lastWindow[ViewResolver.JoinLine(32627)] = 194;
			lastWindow[ViewResolver.JoinLine(32584)] = 195;
			lastWindow[ViewResolver.JoinLine(32616)] = 196;
			lastWindow[ViewResolver.JoinLine(31660)] = 197;
			lastWindow[ViewResolver.JoinLine(32640)] = 198;
			lastWindow[ViewResolver.JoinLine(32712)] = 199;
			lastWindow[ViewResolver.JoinLine(32657)] = 200;
			lastWindow[ViewResolver.JoinLine(32670)] = 201;
			lastWindow[ViewResolver.JoinLine(32693)] = 202;
			lastWindow[ViewResolver.JoinLine(32780)] = 203;
			lastWindow[ViewResolver.JoinLine(32725)] = 204;
			lastWindow[ViewResolver.JoinLine(32738)] = 205;
			lastWindow[ViewResolver.JoinLine(32761)] = 206;
			lastWindow[ViewResolver.JoinLine(32013)] = 207;
			lastWindow[ViewResolver.JoinLine(32793)] = 208;
			lastWindow[ViewResolver.JoinLine(32861)] = 209;
			lastWindow[ViewResolver.JoinLine(32806)] = 210;
			lastWindow[ViewResolver.JoinLine(32819)] = 211;
			lastWindow[ViewResolver.JoinLine(32874)] = 212;
			lastWindow[ViewResolver.JoinLine(32842)] = 213;
			lastWindow[ViewResolver.JoinLine(31875)] = 214;
			lastWindow[ViewResolver.JoinLine(31695)] = 215;
			lastWindow[ViewResolver.JoinLine(32955)] = 216;
			lastWindow[ViewResolver.JoinLine(32900)] = 217;
			lastWindow[ViewResolver.JoinLine(32913)] = 218;
			lastWindow[ViewResolver.JoinLine(32936)] = 219;
			lastWindow[ViewResolver.JoinLine(32968)] = 220;
			lastWindow[ViewResolver.JoinLine(31920)] = 221;
			lastWindow[ViewResolver.JoinLine(32981)] = 222;
			lastWindow[ViewResolver.JoinLine(32002)] = 223;
		}
	}

	/// <summary>
	/// Decodes glyph outlines for one ServerTree, whose DisposeDrive supplies the raw command bytes
	/// and whose BuildView supplies the scale divisor.
	/// </summary>
	internal class AddinScope
	{
		/// <summary>
		/// The owning tree, set once in the constructor and read on every JoinLine call.
		/// </summary>
		private ServerTree reasonSet;

		internal AddinScope(ServerTree reasonSet)
		{
			this.reasonSet = reasonSet;
		}

		/// <summary>
		/// Returns a GlyphDefinition for the index reasonSet, drawn into the caller's path
		/// wrapperSet. The glyph stays empty, with nothing added to its JoinLine list, when the
		/// index is 256 or more or when DisposeDrive yields null or an empty array; the path is
		/// touched only in the remaining case.
		/// </summary>
		internal GlyphDefinition JoinLine(int reasonSet, ExtensibleGraphicPath wrapperSet)
		{
			GlyphDefinition glyph = new GlyphDefinition();
			// Indices of 256 or above are rejected without calling DisposeDrive; negative indices
			// are not caught here and go on to DisposeDrive.
			if (reasonSet >= 256)
			{
				return glyph;
			}
			// Here reasonSet is the int parameter, which hides the field, so the owning tree must
			// be reached as this.reasonSet.
			byte[] array = this.reasonSet.DisposeDrive(reasonSet);
			if (array != null && array.Length != 0)
			{
				// Commands are replayed between ShowStore and DisconnectClient, and the matrix is
				// applied only after all of them have been sent to the path.
				wrapperSet.ShowStore();
				SortTeltanex(array, wrapperSet);
				wrapperSet.DisconnectClient();
				// Uniform scale of 1/BuildView on x and y with no shear or translation; with
				// BuildView 2048, a point at (1024, -512) in the byte data becomes (0.5, -0.25).
				// The division is done in double, so a BuildView of 0 gives infinite factors
				// rather than an exception.
				MivaFen.Graphics.PdfMatrix matrix = new MivaFen.Graphics.PdfMatrix(1.0 / this.reasonSet.BuildView, 0.0, 0.0, 1.0 / this.reasonSet.BuildView, 0.0, 0.0);
				wrapperSet.DetachPane(matrix);
				// The packaged path becomes the single entry in the glyph's JoinLine list, since
				// the glyph was created empty above.
				glyph.JoinLine.Add(wrapperSet.GeneratePackage());
			}
			return glyph;
		}

		/// <summary>
		/// Walks the bytes as a stream of one-byte opcodes, each followed by its operands, and
		/// calls the matching path method. Operands are big-endian signed 16-bit integers. Opcodes
		/// 109 and 108 take two operands, 99 takes six, 104 takes none, and any other byte is
		/// skipped on its own. A command whose operands would run past the end stops the walk, and
		/// the commands before it stay on the path.
		/// </summary>
		private void SortTeltanex(byte[] reasonSet, ExtensibleGraphicPath wrapperSet)
		{
			int i = 0;
			while (i < reasonSet.Length)
			{
				switch (reasonSet[i])
				{
				case 109:
				{
					// Needs the opcode plus four operand bytes; with i = 7 in an 11-byte array, 12
					// > 11, so decoding stops instead of reading past the end.
					if (i + 5 > reasonSet.Length)
					{
						return;
					}
					// High byte times 256 plus low byte, cast to short so sums of 32768 or more
					// wrap to negatives. Bytes 0x01 0x2C give 300; bytes 0xFF 0xFE give 65534,
					// which becomes -2.
					double num2 = (short)(reasonSet[i + 1] * 256 + reasonSet[i + 2]);
					double num3 = (short)(reasonSet[i + 3] * 256 + reasonSet[i + 4]);
					wrapperSet.IncreaseControl(num2, num3);
					i += 5;
					break;
				}
				// Same five-byte layout as opcode 109, but the point goes to ResolveConfig.
				case 108:
				{
					if (i + 5 > reasonSet.Length)
					{
						return;
					}
					double num4 = (short)(reasonSet[i + 1] * 256 + reasonSet[i + 2]);
					double num5 = (short)(reasonSet[i + 3] * 256 + reasonSet[i + 4]);
					wrapperSet.ResolveConfig(num4, num5);
					i += 5;
					break;
				}
				case 99:
				{
					// Six operands, read as three coordinate pairs in order, so the command spans
					// 13 bytes: the opcode and twelve operand bytes.
					if (i + 13 > reasonSet.Length)
					{
						return;
					}
					double num6 = (short)(reasonSet[i + 1] * 256 + reasonSet[i + 2]);
					double num7 = (short)(reasonSet[i + 3] * 256 + reasonSet[i + 4]);
					double num8 = (short)(reasonSet[i + 5] * 256 + reasonSet[i + 6]);
					double num9 = (short)(reasonSet[i + 7] * 256 + reasonSet[i + 8]);
					double num10 = (short)(reasonSet[i + 9] * 256 + reasonSet[i + 10]);
					double num11 = (short)(reasonSet[i + 11] * 256 + reasonSet[i + 12]);
					wrapperSet.ListClient(num6, num7, num8, num9, num10, num11);
					i += 13;
					break;
				}
				// Single-byte command with no operands; it calls IncreaseStream and advances by
				// one.
				case 104:
					wrapperSet.IncreaseStream();
					i++;
					break;
				// Any other byte value, including zero, is passed over without effect, so stray
				// bytes between commands do not stop decoding.
				default:
					i++;
					break;
				}
			}
		}
	}
}
