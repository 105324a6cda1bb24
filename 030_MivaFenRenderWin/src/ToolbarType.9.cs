/*
 * Turns glyph data read from a font stream into path outlines, and keeps a static table that maps
 * strings obtained from Addin.NavigateActivity to the indexes 0 to 223. TeltanexDesigner loads an
 * AddinProvider from a string, copies two of its values into inherited fields and forwards lookups
 * to it, so OrderAction must run before the members that use the provider. To produce a glyph it
 * hands the provider to a ToolbarEventArgs, whose parsers read TrueType-style simple and composite
 * glyph records at positions given by an offset array. Composite records recurse into their
 * components with a combined transform, and each simple outline that passes its checks is handed
 * to AllocateRegistry, which emits moves, lines and curves into a shared ExtensibleGraphicPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Win
{
	internal partial class ToolbarType : ProcessSet
	{
		/// <summary>
		/// Rebuilds activeName from scratch on each call, so entries from an earlier call are
		/// discarded; each key is the string NavigateActivity returns for the given argument and
		/// each value is its position in the list, from 0 to 223.
		/// </summary>
		private static void UpdateCondition()
		{
			activeName = new Dictionary<string, int>();

			activeName[Addin.NavigateActivity(30069)] = 0;
			activeName[Addin.NavigateActivity(30080)] = 1;
			activeName[Addin.NavigateActivity(30093)] = 2;
			activeName[Addin.NavigateActivity(30110)] = 3;
			activeName[Addin.NavigateActivity(30131)] = 4;
			activeName[Addin.NavigateActivity(30144)] = 5;
			activeName[Addin.NavigateActivity(30159)] = 6;
			activeName[Addin.NavigateActivity(30954)] = 7;
			activeName[Addin.NavigateActivity(30199)] = 8;
			activeName[Addin.NavigateActivity(30218)] = 9;
			activeName[Addin.NavigateActivity(30239)] = 10;
			activeName[Addin.NavigateActivity(30256)] = 11;
			activeName[Addin.NavigateActivity(30265)] = 12;
			activeName[Addin.NavigateActivity(30276)] = 13;
			activeName[Addin.NavigateActivity(30289)] = 14;
			activeName[Addin.NavigateActivity(30302)] = 15;
			activeName[Addin.NavigateActivity(30313)] = 16;
			activeName[Addin.NavigateActivity(30322)] = 17;
			activeName[Addin.NavigateActivity(30329)] = 18;
			activeName[Addin.NavigateActivity(30336)] = 19;
			activeName[Addin.NavigateActivity(30347)] = 20;
			activeName[Addin.NavigateActivity(30356)] = 21;
			activeName[Addin.NavigateActivity(30365)] = 22;
			activeName[Addin.NavigateActivity(30372)] = 23;
			activeName[Addin.NavigateActivity(30383)] = 24;
			activeName[Addin.NavigateActivity(30394)] = 25;
			activeName[Addin.NavigateActivity(30403)] = 26;
			activeName[Addin.NavigateActivity(30414)] = 27;
			activeName[Addin.NavigateActivity(30433)] = 28;
			activeName[Addin.NavigateActivity(30442)] = 29;
			activeName[Addin.NavigateActivity(30453)] = 30;
			activeName[Addin.NavigateActivity(30468)] = 31;
			activeName[Addin.NavigateActivity(30485)] = 32;
			activeName[Addin.NavigateActivity(30490)] = 33;
			activeName[Addin.NavigateActivity(30493)] = 34;
			activeName[Addin.NavigateActivity(30496)] = 35;
			activeName[Addin.NavigateActivity(30499)] = 36;
			activeName[Addin.NavigateActivity(30502)] = 37;
			activeName[Addin.NavigateActivity(30505)] = 38;
			activeName[Addin.NavigateActivity(30508)] = 39;
			activeName[Addin.NavigateActivity(30511)] = 40;
			activeName[Addin.NavigateActivity(30514)] = 41;
			activeName[Addin.NavigateActivity(30517)] = 42;
			activeName[Addin.NavigateActivity(30520)] = 43;
			activeName[Addin.NavigateActivity(30523)] = 44;
			activeName[Addin.NavigateActivity(30526)] = 45;
			activeName[Addin.NavigateActivity(30529)] = 46;
			activeName[Addin.NavigateActivity(30532)] = 47;
			activeName[Addin.NavigateActivity(30535)] = 48;
			activeName[Addin.NavigateActivity(30538)] = 49;
			activeName[Addin.NavigateActivity(30541)] = 50;
			activeName[Addin.NavigateActivity(30544)] = 51;
			activeName[Addin.NavigateActivity(30547)] = 52;
			activeName[Addin.NavigateActivity(30550)] = 53;
			activeName[Addin.NavigateActivity(30553)] = 54;
			activeName[Addin.NavigateActivity(30556)] = 55;
			activeName[Addin.NavigateActivity(30559)] = 56;
			activeName[Addin.NavigateActivity(30562)] = 57;
			activeName[Addin.NavigateActivity(30565)] = 58;
			activeName[Addin.NavigateActivity(30568)] = 59;
			activeName[Addin.NavigateActivity(30591)] = 60;
			activeName[Addin.NavigateActivity(30610)] = 61;
			activeName[Addin.NavigateActivity(30635)] = 62;
			activeName[Addin.NavigateActivity(30658)] = 63;
			activeName[Addin.NavigateActivity(31376)] = 64;
			activeName[Addin.NavigateActivity(30698)] = 65;
			activeName[Addin.NavigateActivity(30701)] = 66;
			activeName[Addin.NavigateActivity(30704)] = 67;
			activeName[Addin.NavigateActivity(28812)] = 68;
			activeName[Addin.NavigateActivity(30707)] = 69;
			activeName[Addin.NavigateActivity(30710)] = 70;
			activeName[Addin.NavigateActivity(29210)] = 71;
			activeName[Addin.NavigateActivity(30713)] = 72;
			activeName[Addin.NavigateActivity(30716)] = 73;
			activeName[Addin.NavigateActivity(30719)] = 74;
			activeName[Addin.NavigateActivity(30722)] = 75;
			activeName[Addin.NavigateActivity(30725)] = 76;
			activeName[Addin.NavigateActivity(30728)] = 77;
			activeName[Addin.NavigateActivity(30731)] = 78;
			activeName[Addin.NavigateActivity(30734)] = 79;
			activeName[Addin.NavigateActivity(30737)] = 80;
			activeName[Addin.NavigateActivity(30740)] = 81;
			activeName[Addin.NavigateActivity(30743)] = 82;
			activeName[Addin.NavigateActivity(30746)] = 83;
			activeName[Addin.NavigateActivity(30749)] = 84;
			activeName[Addin.NavigateActivity(30752)] = 85;
			activeName[Addin.NavigateActivity(30755)] = 86;
			activeName[Addin.NavigateActivity(30758)] = 87;
			activeName[Addin.NavigateActivity(30761)] = 88;
			activeName[Addin.NavigateActivity(30764)] = 89;
			activeName[Addin.NavigateActivity(30767)] = 90;
			activeName[Addin.NavigateActivity(30770)] = 91;
			activeName[Addin.NavigateActivity(30789)] = 92;
			activeName[Addin.NavigateActivity(30796)] = 93;
			activeName[Addin.NavigateActivity(30817)] = 94;
			activeName[Addin.NavigateActivity(31188)] = 95;
			activeName[Addin.NavigateActivity(37162)] = 96;
			// This argument also appears at index 95 and at several later lines, as 30276 does at
			// indexes 13 and 140. The indexer replaces an existing entry instead of throwing, so
			// whenever two calls yield an equal string the key keeps the last index assigned to
			// it.
			activeName[Addin.NavigateActivity(31188)] = 97;
			activeName[Addin.NavigateActivity(31201)] = 98;
			activeName[Addin.NavigateActivity(30909)] = 99;
			activeName[Addin.NavigateActivity(31230)] = 100;
			activeName[Addin.NavigateActivity(31311)] = 101;
			activeName[Addin.NavigateActivity(31108)] = 102;
			activeName[Addin.NavigateActivity(31121)] = 103;
			activeName[Addin.NavigateActivity(31398)] = 104;
			activeName[Addin.NavigateActivity(31328)] = 105;
			activeName[Addin.NavigateActivity(32422)] = 106;
			activeName[Addin.NavigateActivity(31029)] = 107;
			activeName[Addin.NavigateActivity(31630)] = 108;
			activeName[Addin.NavigateActivity(31188)] = 109;
			activeName[Addin.NavigateActivity(32535)] = 110;
			activeName[Addin.NavigateActivity(31188)] = 111;
			activeName[Addin.NavigateActivity(31188)] = 112;
			activeName[Addin.NavigateActivity(30679)] = 113;
			activeName[Addin.NavigateActivity(30178)] = 114;
			activeName[Addin.NavigateActivity(30977)] = 115;
			activeName[Addin.NavigateActivity(31255)] = 116;
			activeName[Addin.NavigateActivity(31188)] = 117;
			activeName[Addin.NavigateActivity(31095)] = 118;
			activeName[Addin.NavigateActivity(31563)] = 119;
			activeName[Addin.NavigateActivity(31419)] = 120;
			activeName[Addin.NavigateActivity(31783)] = 121;
			activeName[Addin.NavigateActivity(32887)] = 122;
			activeName[Addin.NavigateActivity(31056)] = 123;
			activeName[Addin.NavigateActivity(31708)] = 124;
			activeName[Addin.NavigateActivity(31188)] = 125;
			activeName[Addin.NavigateActivity(33000)] = 126;
			activeName[Addin.NavigateActivity(32516)] = 127;
			activeName[Addin.NavigateActivity(30838)] = 128;
			activeName[Addin.NavigateActivity(30859)] = 129;
			activeName[Addin.NavigateActivity(30868)] = 130;
			activeName[Addin.NavigateActivity(30937)] = 131;
			activeName[Addin.NavigateActivity(30902)] = 132;
			activeName[Addin.NavigateActivity(31888)] = 133;
			activeName[Addin.NavigateActivity(30922)] = 134;
			activeName[Addin.NavigateActivity(31473)] = 135;
			activeName[Addin.NavigateActivity(32064)] = 136;
			activeName[Addin.NavigateActivity(31581)] = 137;
			activeName[Addin.NavigateActivity(31002)] = 138;
			activeName[Addin.NavigateActivity(31757)] = 139;
			activeName[Addin.NavigateActivity(30276)] = 140;
			activeName[Addin.NavigateActivity(31981)] = 141;
			activeName[Addin.NavigateActivity(31430)] = 142;
			activeName[Addin.NavigateActivity(31907)] = 143;
			activeName[Addin.NavigateActivity(31824)] = 144;
			activeName[Addin.NavigateActivity(31958)] = 145;
			activeName[Addin.NavigateActivity(32037)] = 146;
			activeName[Addin.NavigateActivity(31387)] = 147;
			activeName[Addin.NavigateActivity(31778)] = 148;
			activeName[Addin.NavigateActivity(31169)] = 149;
			activeName[Addin.NavigateActivity(31140)] = 150;
			activeName[Addin.NavigateActivity(31499)] = 151;
			activeName[Addin.NavigateActivity(31734)] = 152;
			activeName[Addin.NavigateActivity(31635)] = 153;
			activeName[Addin.NavigateActivity(31282)] = 154;
			activeName[Addin.NavigateActivity(31854)] = 155;
			activeName[Addin.NavigateActivity(31809)] = 156;
			activeName[Addin.NavigateActivity(31931)] = 157;
			activeName[Addin.NavigateActivity(31351)] = 158;
			activeName[Addin.NavigateActivity(32138)] = 159;
			activeName[Addin.NavigateActivity(32083)] = 160;
			activeName[Addin.NavigateActivity(32096)] = 161;
			activeName[Addin.NavigateActivity(32162)] = 162;
			activeName[Addin.NavigateActivity(32119)] = 163;
			activeName[Addin.NavigateActivity(32151)] = 164;
			activeName[Addin.NavigateActivity(31576)] = 165;
			activeName[Addin.NavigateActivity(32175)] = 166;
			activeName[Addin.NavigateActivity(32247)] = 167;
			activeName[Addin.NavigateActivity(32192)] = 168;
			activeName[Addin.NavigateActivity(32205)] = 169;
			activeName[Addin.NavigateActivity(32228)] = 170;
			activeName[Addin.NavigateActivity(32315)] = 171;
			activeName[Addin.NavigateActivity(32260)] = 172;
			activeName[Addin.NavigateActivity(32273)] = 173;
			activeName[Addin.NavigateActivity(32296)] = 174;
			activeName[Addin.NavigateActivity(31802)] = 175;
			activeName[Addin.NavigateActivity(32328)] = 176;
			activeName[Addin.NavigateActivity(32396)] = 177;
			activeName[Addin.NavigateActivity(32341)] = 178;
			activeName[Addin.NavigateActivity(32354)] = 179;
			activeName[Addin.NavigateActivity(32409)] = 180;
			activeName[Addin.NavigateActivity(32377)] = 181;
			activeName[Addin.NavigateActivity(32020)] = 182;
			activeName[Addin.NavigateActivity(31617)] = 183;
			activeName[Addin.NavigateActivity(32490)] = 184;
			activeName[Addin.NavigateActivity(32435)] = 185;
			activeName[Addin.NavigateActivity(32448)] = 186;
			activeName[Addin.NavigateActivity(32471)] = 187;
			activeName[Addin.NavigateActivity(32503)] = 188;
			activeName[Addin.NavigateActivity(31843)] = 189;
			activeName[Addin.NavigateActivity(31713)] = 190;
			activeName[Addin.NavigateActivity(32603)] = 191;
			activeName[Addin.NavigateActivity(32548)] = 192;
			activeName[Addin.NavigateActivity(32561)] = 193;
			activeName[Addin.NavigateActivity(32627)] = 194;
			activeName[Addin.NavigateActivity(32584)] = 195;
			activeName[Addin.NavigateActivity(32616)] = 196;
			activeName[Addin.NavigateActivity(31660)] = 197;
			activeName[Addin.NavigateActivity(32640)] = 198;
			activeName[Addin.NavigateActivity(32712)] = 199;
			activeName[Addin.NavigateActivity(32657)] = 200;
			activeName[Addin.NavigateActivity(32670)] = 201;
			activeName[Addin.NavigateActivity(32693)] = 202;
			activeName[Addin.NavigateActivity(32780)] = 203;
			activeName[Addin.NavigateActivity(32725)] = 204;
			activeName[Addin.NavigateActivity(32738)] = 205;
			activeName[Addin.NavigateActivity(32761)] = 206;
			activeName[Addin.NavigateActivity(32013)] = 207;
			activeName[Addin.NavigateActivity(32793)] = 208;
			activeName[Addin.NavigateActivity(32861)] = 209;
			activeName[Addin.NavigateActivity(32806)] = 210;
			activeName[Addin.NavigateActivity(32819)] = 211;
			activeName[Addin.NavigateActivity(32874)] = 212;
			activeName[Addin.NavigateActivity(32842)] = 213;
			activeName[Addin.NavigateActivity(31875)] = 214;
			activeName[Addin.NavigateActivity(31695)] = 215;
			activeName[Addin.NavigateActivity(32955)] = 216;
			activeName[Addin.NavigateActivity(32900)] = 217;
			activeName[Addin.NavigateActivity(32913)] = 218;
			activeName[Addin.NavigateActivity(32936)] = 219;
			activeName[Addin.NavigateActivity(32968)] = 220;
			activeName[Addin.NavigateActivity(31920)] = 221;
			activeName[Addin.NavigateActivity(32981)] = 222;
			activeName[Addin.NavigateActivity(32002)] = 223;
		}
	}

	/// <summary>
	/// Wraps one AddinProvider: the overridden properties and lookups forward to it, and glyph
	/// outlines are produced by a ToolbarEventArgs built over the same provider.
	/// </summary>
	internal class TeltanexDesigner : ProcessSet
	{
		/// <summary>
		/// Null until OrderAction runs; the forwarding members dereference it, so calling them
		/// first throws NullReferenceException.
		/// </summary>
		private AddinProvider currentSession;

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] ReplacePane
		{
			get
			{
				return currentSession.ReplacePane;
			}
		}

		/// <summary>
		/// Ignores the session and returns the shared VectorStack.dataSet.
		/// </summary>
		internal VectorStack ToggleAssembly
		{
			get
			{
				return VectorStack.dataSet;
			}
		}

		internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable PrintCondition
		{
			get
			{
				return currentSession.PrintCondition;
			}

			set
			{
				currentSession.PrintCondition = value;
			}
		}

		/// <summary>
		/// Replaces any earlier session with a fresh provider loaded from the given string, then
		/// copies two of its values into the inherited generatorList and logCollection fields. It
		/// returns true whatever the load did, so a caller learns of a failed load only through an
		/// exception.
		/// </summary>
		internal bool OrderAction(string dataSet)
		{
			currentSession = new AddinProvider();

			currentSession.OrderAction(dataSet);

			// Read after loading, so these hold the new session's values; until this point they
			// still hold those of any previous session.
			generatorList = currentSession.LoadDisk;

			logCollection = currentSession.DisposeDialog;

			return true;
		}

		/// <summary>
		/// Looks up one font table by its tag; when the provider has it, the table bytes are
		/// wrapped in a MemoryStream and loaded into a new NodeDesigner, otherwise the result is
		/// null, so callers must handle a missing table.
		/// </summary>
		internal NodeDesigner ConnectDialog()
		{
			NodeDesigner dataSet = null;

			var fontProgram = currentSession.FreeAction.GetFontTable(0x43464620);

			if (fontProgram != null)
			{
				dataSet = new NodeDesigner();
				dataSet.OrderAction(new System.IO.MemoryStream(fontProgram.TableData), true);
			}

			return dataSet;
		}

		internal override int ViewGroup(string dataSet)
		{
			return currentSession.ViewGroup(dataSet);
		}

		internal override int DeleteBitmap(int dataSet)
		{
			return currentSession.DeleteBitmap(dataSet);
		}

		/// <summary>
		/// Creates a new ToolbarEventArgs over the current session on each call, so its read buffer
		/// is not shared between calls, and returns whatever AttachFile builds for the number
		/// dataSet.
		/// </summary>
		protected override GlyphDefinition DisableFile(int dataSet, double keywordsList, ExtensibleGraphicPath lineList)
		{
			var managerHistory = new ToolbarEventArgs(currentSession);

			// A value of zero is replaced by -1 before it is passed on; every other value is
			// passed unchanged.
			if (dataSet == 0x0)
			{
				dataSet = -1;
			}

			var handleInstance = OpenActivity.GenerateMemory;

			return managerHistory.AttachFile(dataSet, handleInstance, keywordsList, lineList);
		}

		internal override int CheckControl(int dataSet)
		{
			return currentSession.CheckControl(dataSet);
		}
	}

	/// <summary>
	/// A plain holder of two long values and a long array with no checks; the array property
	/// returns null until it is assigned.
	/// </summary>
	internal class EditorQueue
	{
		private long dataSet;

		private long keywordsList;

		private long[] lineList;

		internal long ReduceNetwork
		{
			get
			{
				return dataSet;
			}

			set
			{
				dataSet = value;
			}
		}

		internal long DisconnectComponent
		{
			get
			{
				return keywordsList;
			}

			set
			{
				keywordsList = value;
			}
		}

		internal long[] AllocateRegistry
		{
			get
			{
				return lineList;
			}

			set
			{
				lineList = value;
			}
		}
	}

	internal partial class ToolbarEventArgs
	{
		/// <summary>
		/// Created once per instance and passed to each ReadShort, ReadUShort and ReadF2Dot14 call
		/// below.
		/// </summary>
		private byte[] dataSet;

		private AddinProvider keywordsList;

		internal ToolbarEventArgs(AddinProvider dataSet)
		{
			keywordsList = dataSet;

			this.dataSet = new byte[32];
		}

		/// <summary>
		/// Parses one simple glyph: keywordsList holds the start offset of each glyph, so glyph n
		/// spans keywordsList[n] to keywordsList[n+1]; lineList is the glyph number, previousQuery
		/// an optional transform and managerCache the path that receives the outline. On success a
		/// clone of the path is appended to valuesHandle.NavigateActivity; any failed check returns
		/// without touching valuesHandle.
		/// </summary>
		private void ReduceNetwork(System.IO.Stream dataSet, uint[] keywordsList, int lineList, GlyphDefinition valuesHandle, MivaFen.Graphics.PdfMatrix previousQuery, ExtensibleGraphicPath managerCache)
		{
			// Both this entry and the next must exist, so the glyph number must lie in 0 to
			// Length-2; with 5 offsets the valid numbers are 0 to 3.
			if (lineList < 0 || lineList >= keywordsList.Length - 1)
			{
				return;
			}

			var index = keywordsList[lineList];

			// A glyph of 10 bytes or fewer is skipped: the contour count and the four bounding-box
			// shorts alone take 10 bytes, so such a glyph has no outline. An empty glyph, whose
			// next offset equals its own, ends here too.
			if (keywordsList[lineList + 1] - index <= 0xA)
			{
				return;
			}

			var cache = dataSet.Seek(keywordsList[lineList], System.IO.SeekOrigin.Begin);
			var numberContours = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);

			// Only 1 to 128 contours are accepted; zero or negative counts, which the composite
			// parser handles, and larger counts return without drawing.
			if (numberContours <= 0 || numberContours > 0x80)
			{
				return;
			}

			// The bounding box is read only to move the stream past it; its values are not used.
			var xMin = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var yMin = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var xMax = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var yMax = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);

			MivaFen.Graphics.PdfPoint[] points =
			{
				new MivaFen.Graphics.PdfPoint(), 
				new MivaFen.Graphics.PdfPoint(), 
				new MivaFen.Graphics.PdfPoint(), 
				new MivaFen.Graphics.PdfPoint()
			};

			var i = 0;

			// Each entry is the index of the last point of a contour, so contour k covers the
			// points after end k-1 up to end k. A decreasing entry rejects the glyph; equal
			// neighbours are let through.
			ushort[] endPoints = new ushort[numberContours];

			for (i = 0; i < numberContours; i++)
			{
				endPoints[i] = MivaFen.Services.PdfNumberReader.ReadUShort(dataSet, this.dataSet);

				if (i > 0 && endPoints[i] < endPoints[i - 1])
				{
					return;
				}
			}

			var instructionsLength = MivaFen.Services.PdfNumberReader.ReadUShort(dataSet, this.dataSet);

			// The hinting instructions are skipped by seeking over their length, leaving the
			// stream at the first flag byte.
			var currenPosition = dataSet.Seek((Int32)instructionsLength, System.IO.SeekOrigin.Current);

			// The point count is the last end point plus one; ends of 3 and 7 give 8 points in two
			// contours.
			var pointsCount = endPoints[endPoints.Length - 1] + 1;

			// At least one flag byte per point must remain, or the glyph is dropped; this bounds
			// only the flag reads, not the coordinate reads after them.
			if ((dataSet.Length - dataSet.Position) < pointsCount)
			{
				return;
			}

			// Four extra slots are kept after the outline points for the points appended from the
			// points array below.
			MivaFen.Graphics.PdfPoint[] o_points = new MivaFen.Graphics.PdfPoint[pointsCount + 4];
			byte[] o_flags = new byte[pointsCount + 4];

			i = 0;

			for (i = 0; i < pointsCount; i++)
			{
				var o = (byte)(MivaFen.Services.PdfNumberReader.ReadByte(dataSet));

				o_flags[i] = o;

				o_points[i] = new MivaFen.Graphics.PdfPoint();

				// Flag 0x08 means the next byte is a repeat count: flag 0x09 followed by 2 fills
				// three slots with 0x09, and the outer loop's increment then moves past them.
				// Repeats that would run past the point count are read but not stored.
				if ((o_flags[i] & 0x8) == 0x8)
				{
					for (var m = (byte)MivaFen.Services.PdfNumberReader.ReadByte(dataSet); m > 0; m--)
					{
						i++;

						if (i < pointsCount)
						{
							o_flags[i] = o;

							o_points[i] = new MivaFen.Graphics.PdfPoint();
						}
					}
				}
			}

			var x = 0;
			var xOffset = 0;
			var yOffset = 0;

			i = 0;

			for (i = 0; i < pointsCount; i++)
			{
				x = 0;

				// With 0x02 set a single byte follows, positive only when 0x10 is set; with 0x02
				// clear a signed short follows unless 0x10 is set, in which case the delta is 0
				// and X repeats the previous value.
				if ((o_flags[i] & 0x2) != 0)
				{
					x = MivaFen.Services.PdfNumberReader.ReadByte(dataSet);

					if ((o_flags[i] & 0x10) == 0)
					{
						x = -x;
					}
				}
				else if ((o_flags[i] & 0x10) == 0)
				{
					x = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
				}

				// Deltas accumulate into absolute positions: flags 0x12, 0x02 and 0x10 with bytes
				// 10 and 5 give X values 10, 5 and 5.
				xOffset += x;

				o_points[i].X = xOffset;

				// Clearing 0x02 and 0x10 leaves bit 0x01, the on-curve marker, as the only one of
				// the two low bits that AllocateRegistry reads.
				o_flags[i] = (byte)(o_flags[i] & ~0x0012);
			}

			var y = 0;
			yOffset = 0;
			i = 0;

			// Y values follow the same scheme with 0x04 for a byte delta and 0x20 for its sign or
			// a repeated value, and are read only after every X value because the stream stores
			// all X data first.
			for (i = 0; i < pointsCount; i++)
			{
				y = 0;

				if ((o_flags[i] & 0x4) != 0)
				{
					y = MivaFen.Services.PdfNumberReader.ReadByte(dataSet);

					if ((o_flags[i] & 0x20) == 0)
					{
						y = -y;
					}
				}
				else if ((o_flags[i] & 0x20) == 0)
				{
					y = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
				}

				yOffset += y;

				o_points[i].Y = yOffset;

				o_flags[i] = (byte)(o_flags[i] & ~0x0012);
			}

			// The four points are appended after the outline so they are transformed along with
			// it; AllocateRegistry walks only up to the last end point, so they are not drawn.
			System.Array.Copy(points, 0, o_points, pointsCount, 4);

			pointsCount += 4;

			// When the first appended point has a nonzero X, every point including the appended
			// ones has its X reduced by that amount.
			if (points[0].X != 0)
			{
				var xDif = points[0].X;

				i = 0;

				for (i = 0; i < pointsCount; i++)
				{
					o_points[i].X -= xDif;
				}
			}

			// The optional matrix carries the combined transform of any composite parents and is
			// applied to the absolute coordinates.
			if (previousQuery != null)
			{
				previousQuery.TransformPoints(o_points);
			}

			// If building the path throws, the exception is caught and discarded and nothing is
			// added, so the composite loop goes on with the next component.
			try
			{
				// Only a completed outline is kept; a false result means a flag pattern the walk
				// cannot follow, and the partial path is not cloned.
				if (AllocateRegistry(endPoints, o_points, o_flags, managerCache))
				{
					valuesHandle.NavigateActivity.Add(managerCache.CloneResource());
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Parses a composite glyph whose contour count has already been consumed, so the stream
		/// must sit at its bounding box. lineList is the output holder, valuesHandle the parent
		/// transform or null, previousQuery the path reused for each simple component, and
		/// managerCache the glyph numbers on the current recursion path.
		/// </summary>
		private void DisconnectComponent(System.IO.Stream dataSet, uint[] keywordsList, GlyphDefinition lineList, MivaFen.Graphics.PdfMatrix valuesHandle, ExtensibleGraphicPath previousQuery, HashSet<int> managerCache)
		{
			MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph record = null;
			ushort flags = 0x0000;
			var resources = new List<MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph>();

			var xMin = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var yMin = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var xMax = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			var yMax = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
			
			// All component records are read before any is drawn, because drawing seeks the shared
			// stream to other glyphs and would lose this position; the loop continues while flag
			// 0x20 marks another component.
			do
			{
				record = new MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph();

				resources.Add(record);

				flags = MivaFen.Services.PdfNumberReader.ReadUShort(dataSet, this.dataSet);

				record.Flags = flags;
				record.GlyphIndex = MivaFen.Services.PdfNumberReader.ReadUShort(dataSet, this.dataSet);
				record.XScale = 1.0;
				record.YScale = 1.0;

				// Flag 0x01 selects two 16-bit signed arguments; otherwise two signed bytes
				// follow.
				if ((flags & 0x0001) == 0x0001)
				{
					record.Argument1 = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
					record.Argument2 = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);
				}
				else
				{
					record.Argument1 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(dataSet);
					record.Argument2 = (sbyte)MivaFen.Services.PdfNumberReader.ReadByte(dataSet);
				}

				// At most one scale form is read: 0x08 a single F2Dot14 value for both axes, 0x40
				// separate X and Y values, and 0x80, or a flag word equal to 0x110F, a full 2x2
				// matrix. F2Dot14 keeps 14 fraction bits, so 0x2000 reads as 0.5.
				if ((flags & 0x0008) == 0x0008)
				{
					record.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
					record.YScale = record.XScale;
				}
				else if ((flags & 0x0040) == 0x0040)
				{
					record.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
					record.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
				}
				else if (((flags & 0x0080) == 0x0080) || (flags == 0x110F))
				{
					record.XScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
					record.Scale01 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
					record.Scale10 = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
					record.YScale = MivaFen.Services.PdfNumberReader.ReadF2Dot14(dataSet, this.dataSet);
				}
			}
			while ((flags & 0x0020) != 0);

			// These values are reset to identity for each component. A component that sets no offset
			// or scale uses no offset and unit scale rather than the values of the previous one.
			var xScale = 1.0;
			var scale01 = 0.0;
			var scale10 = 0.0;
			var yScale = 1.0;
			var arg1 = 0.0;
			var arg2 = 0.0;

			foreach (MivaFen.Graphics.Fonts.Otf.OtfCompositeGlyph pair in resources)
			{
				record = pair;

				xScale = 1.0;
				scale01 = 0.0;
				scale10 = 0.0;
				yScale = 1.0;
				arg1 = 0.0;
				arg2 = 0.0;

				int index = record.GlyphIndex;

				// The arguments become the offset only when 0x02 marks them as coordinates;
				// otherwise the offset stays 0.
				if ((record.Flags & 0x0002) == 0x0002)
				{
					arg1 = record.Argument1;
					arg2 = record.Argument2;
				}

				if ((record.Flags & 0x0008) == 0x0008 || (record.Flags & 0x0040) == 0x0040)
				{
					xScale = record.XScale;
					yScale = record.YScale;
				}

				// For the 2x2 form the offset and all four factors are used, whatever 0x02 says.
				if ((record.Flags & 0x0080) == 0x0080 || record.Flags == 0x110F)
				{
					arg1 = record.Argument1;
					arg2 = record.Argument2;
					xScale = record.XScale;
					scale01 = record.Scale01;
					scale10 = record.Scale10;
					yScale = record.YScale;
				}

				// Example: arguments 100 and -20 with 0x02 and a 0.5 scale from 0x08 give the
				// matrix (0.5, 0, 0, 0.5, 100, -20).
				var glyphMatrix = new MivaFen.Graphics.PdfMatrix(xScale, scale01, scale10, yScale, arg1, arg2);

				// Combining with the parent transform lets a nested composite place its components
				// through every level above it.
				if (valuesHandle != null)
				{
					glyphMatrix.Multiply(valuesHandle);
				}

				// The component index must have a next offset, so it must be below Length-1; other
				// indexes are skipped.
				if (index >= 0 && index < keywordsList.Length - 1)
				{
					// The set holds only the glyphs on the current recursion path: an index is
					// added before its glyph is drawn and removed afterwards. A component already
					// in the set is skipped, which stops endless recursion through a cycle, while
					// the same glyph used twice as siblings is drawn both times.
					var contains = managerCache.Contains(index);

					if (!contains)
					{
						managerCache.Add(index);

						var i = keywordsList[index];

						// The same size rule as for simple glyphs applies: more than 10 bytes, and
						// the start must lie inside the stream.
						if (keywordsList[index + 1] > (i + 0xA))
						{
							if (i < dataSet.Length)
							{
								var pos = dataSet.Seek(keywordsList[index], System.IO.SeekOrigin.Begin);
								var numberContours = MivaFen.Services.PdfNumberReader.ReadShort(dataSet, this.dataSet);

								// A positive count means a simple glyph; zero or negative recurses
								// as another composite with the combined matrix as its parent.
								if (numberContours > 0)
								{
									// Steps back over the count just read; ReduceNetwork also
									// seeks to the glyph start itself.
									pos = dataSet.Seek(-0x2, System.IO.SeekOrigin.Current);

									previousQuery.TestBitmap();

									ReduceNetwork(dataSet, keywordsList, index, lineList, glyphMatrix, previousQuery);
								}
								else
								{
									DisconnectComponent(dataSet, keywordsList, lineList, glyphMatrix, previousQuery, managerCache);
								}
							}
						}

						var result = managerCache.Remove(index);
					}
				}
			}
		}

		/// <summary>
		/// Converts contours to path calls: dataSet holds contour end indexes, keywordsList the
		/// points and lineList the flags, whose low bits mean 1 on-curve, 0 a single control point
		/// and 2 the first of a control pair. It returns false at the first pattern it cannot
		/// follow, leaving the calls made so far in the path and skipping the two closing calls.
		/// </summary>
		private bool AllocateRegistry(ushort[] dataSet, MivaFen.Graphics.PdfPoint[] keywordsList, byte[] lineList, ExtensibleGraphicPath valuesHandle)
		{
			var index = 0;

			{
				for (var i = 0; i < dataSet.Length; i++)
				{
					var first = true;
					int lastPoint = dataSet[i];

					double startPointX = keywordsList[index].X;
					double startPointY = keywordsList[index].Y;
					double endPointX = keywordsList[lastPoint].X;
					double endPointY = keywordsList[lastPoint].Y;

					double prevPointX = startPointX;
					double prevPointY = startPointY;

					var pointFlag = (byte)(lineList[index] & 0x3);

					// A contour that starts on a pair control point is rejected.
					if (pointFlag == 0x2)
					{
						return false;
					}

					// When the first point is off-curve the contour starts elsewhere: at the last
					// point if that is on-curve, which is then excluded from the walk, or else at
					// the midpoint of the first and last points; first (0,0) and last (10,0) start
					// at (5,0). In both cases index steps back one so the walk treats the first
					// point as a control point.
					if (pointFlag == 0x0)
					{
						if ((lineList[lastPoint] & 0x3) == 0x1)
						{
							startPointX = endPointX;
							startPointY = endPointY;
							lastPoint--;
						}
						else
						{
							startPointX = (startPointX + endPointX) / 0x2;
							startPointY = (startPointY + endPointY) / 0x2;

							endPointX = startPointX;
							endPointY = startPointY;
						}

						index--;
					}

					// Moves to the start; every contour begins with this call.
					valuesHandle.CheckActivity(startPointX, startPointY);

					// Walks the remaining points up to the contour end; each branch advances index
					// past the points it consumes.
					while (index < lastPoint)
					{
						index++;

						pointFlag = (byte)(lineList[index] & 0x3);

						// An on-curve point gets a straight segment to it.
						if (pointFlag == 0x1)
						{
							valuesHandle.DeleteOptions(keywordsList[index].X, keywordsList[index].Y);
						}
						else if (pointFlag == 0x0)
						{
							// Between two consecutive control points an on-curve point is implied
							// at their midpoint. Controls (0,0) and (10,0) followed by on-curve
							// (10,10) give a curve to (5,0) with control (0,0), then a curve to
							// (10,10) with control (10,0).
							bool performedUpdate = false;
							
							double pointX, pointY, drawPointX, drawPointY;

							prevPointX = keywordsList[index].X;
							prevPointY = keywordsList[index].Y;

							while (index < lastPoint)
							{
								index++;

								pointFlag = (byte)(lineList[index] & 0x3);
								pointX = keywordsList[index].X;
								pointY = keywordsList[index].Y;

								if (pointFlag == 0x1)
								{
									valuesHandle.GenerateMemory(prevPointX, prevPointY, pointX, pointY);

									performedUpdate = true;

									break;
								}

								// Inside a run only values 0 and 1 are expected; anything else
								// aborts.
								if (pointFlag != 0x0)
								{
									return false;
								}

								drawPointX = (prevPointX + pointX) / 0x2;
								drawPointY = (prevPointY + pointY) / 0x2;

								valuesHandle.GenerateMemory(prevPointX, prevPointY, drawPointX, drawPointY);

								prevPointX = pointX;
								prevPointY = pointY;
							}

							// The run ended on an on-curve point, so the outer walk continues from
							// there.
							if (performedUpdate)
							{
								continue;
							}

							// The contour ended inside a run, so it closes with a curve back to
							// the start, and first is cleared so no closing line is added.
							valuesHandle.GenerateMemory(prevPointX, prevPointY, startPointX, startPointY);
							first = false;

							break;
						}
						else
						{
							// Value 2 must be followed by a second value-2 point within the
							// contour; the pair are the two controls of a six-argument curve.
							if ((index + 0x1) > lastPoint || (lineList[index + 0x1] & 0x3) != 0x2)
							{
								return false;
							}

							// index now points at the curve's end; when that lies past the contour
							// end, the curve closes to the start instead.
							index += 0x2;

							double cp0x = keywordsList[index - 0x2].X;
							double cp0y = keywordsList[index - 0x2].Y;
							double cp1x = keywordsList[index - 0x1].X;
							double cp1y = keywordsList[index - 0x1].Y;

							if (index <= lastPoint)
							{
								double pe1x = keywordsList[index].X;
								double pe1y = keywordsList[index].Y;

								valuesHandle.CloneXmlFile(cp0x, cp0y, cp1x, cp1y, pe1x, pe1y);
							}
							else
							{
								valuesHandle.CloneXmlFile(cp0x, cp0y, cp1x, cp1y, startPointX, startPointY);

								first = false;

								break;
							}
						}
					}

					// A contour that did not close with a curve gets a straight segment back to
					// its start.
					if (first)
					{
						valuesHandle.DeleteOptions(startPointX, startPointY);
					}

					// Resets index from the stored end so the step-back above does not carry into
					// the next contour.
					index = (dataSet[i] + 0x1);
				}
			}

			// Both closing calls run once, after all contours, and only when no contour was
			// rejected.
			valuesHandle.LoadRegistry();

			valuesHandle.BuildTreeNode();

			return true;
		}
	}
}
