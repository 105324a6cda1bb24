/*
 * Writes image component samples to a stream as an uncompressed bitmap: a signature, header fields
 * derived from width and height, then pixel rows from the highest row index down, each followed by
 * padding bytes. The entry method first validates the first component. It takes the three-channel
 * path only when enough components exist and the first three agree on EditConfig, RemoveProcess
 * and AttachDrive; otherwise it writes the first component alone as grayscale with a gray palette.
 * Both writers call WriteSignature first and scale every sample by a shift derived from
 * AttachDrive. They also clamp each result before the byte cast and report large AttachDrive
 * values through the shared static logger. Nothing is buffered, so bytes reach the stream in
 * exactly the order the calls run.
 */
using System.IO;
using BitMiracle.Jpeg2k;
using MivaFen.Core;

namespace MivaFen.Inspector
{
	static internal class DockingPaneDictionaryContextEditor
	{
		/// <summary>
		/// Shared by every call; both writers pass it a format string and an argument array when a
		/// component's AttachDrive exceeds the threshold that triggers scaling.
		/// </summary>
		private static readonly EditorContextEditor logger = new EditorContextEditor(IconConverterContextEditor.NavigateXmlFile(795884));
		/// <summary>
		/// Picks the component list from image.RemoveProcess and dispatches to exactly one writer,
		/// so each call puts one bitmap on the output stream.
		/// </summary>
		public static void lineAvailable(DeviceDesignerContextEditor image, Stream output)
		{
			var components = image.RemoveProcess;
			var first = components[PaneManagerContextEditor.SaveLine(2975798)];
			// Validation happens before any byte is written. A first component whose AttachDrive
			// is below the minimum raises the imported library's J2kException, with that value in
			// the message, and the stream receives nothing from this call.
			if ((first.AttachDrive < PaneManagerContextEditor.SaveLine(2975802))) throw new J2kException(string.Format(IconConverterContextEditor.NavigateXmlFile(795443), first.AttachDrive));
			// With fewer components than the required count, the three-channel check is skipped
			// and only the grayscale path below runs.
			if ((components.Count >= PaneManagerContextEditor.SaveLine(2975806)))
			{
				var second = components[PaneManagerContextEditor.SaveLine(2975810)];
				var third = components[PaneManagerContextEditor.SaveLine(2975814)];
				// Every one of these equalities must hold for the three-channel path. A single
				// mismatch, such as a different AttachDrive on the third component, falls through
				// to grayscale of the first component alone, and the second and third are then
				// ignored.
				if ((first.EditConfig == second.EditConfig))
					if ((second.EditConfig == third.EditConfig))
						if ((first.RemoveProcess == second.RemoveProcess))
							if ((second.RemoveProcess == third.RemoveProcess))
								if ((first.AttachDrive == second.AttachDrive)
&& (second.AttachDrive == third.AttachDrive))
								{
									WriteRgbBitmap(output, first, second, third);
									// Returning here keeps the grayscale fallback from also
									// writing to the same stream after the three-channel bitmap.
									return;
								}
			}
			WriteGrayscaleBitmap(output, first);
		}

		/// <summary>
		/// Writes one byte per pixel plus a palette, using only this component's width, height,
		/// AttachDrive and sample data.
		/// </summary>
		static void WriteGrayscaleBitmap(Stream output, DriveLayoutContextEditor component)
		{
			// RebuildAddin serves as the row length and ReplaceComponent as the row count in the
			// pixel loops below, so swapping them would scramble the image.
			var width = component.RebuildAddin;
			var height = component.ReplaceComponent;
			// The signature must come first, because every header byte after it is written at a
			// fixed position relative to it.
			WriteSignature(output);
			// A size value built from height*width, two fixed terms and a per-row term
			// height*(width % …) is split into bytes here by masking, with shifted slices on the
			// following lines.
			output.WriteByte((byte)((height * width + PaneManagerContextEditor.SaveLine(2975818) + PaneManagerContextEditor.SaveLine(2975822) + height * (width % PaneManagerContextEditor.SaveLine(2975826))) & PaneManagerContextEditor.SaveLine(2975830)));
			output.WriteByte((byte)((height * width + PaneManagerContextEditor.SaveLine(2975834) + PaneManagerContextEditor.SaveLine(2975838) + height * (width % PaneManagerContextEditor.SaveLine(2975842))) >> PaneManagerContextEditor.SaveLine(2975846) & PaneManagerContextEditor.SaveLine(2975850)));
			output.WriteByte((byte)((height * width + PaneManagerContextEditor.SaveLine(2975854) + PaneManagerContextEditor.SaveLine(2975858) + height * (width % PaneManagerContextEditor.SaveLine(2975862))) >> PaneManagerContextEditor.SaveLine(2975866) & PaneManagerContextEditor.SaveLine(2975870)));
			output.WriteByte((byte)((height * width + PaneManagerContextEditor.SaveLine(2975874) + PaneManagerContextEditor.SaveLine(2975878) + width * (width % PaneManagerContextEditor.SaveLine(2975882))) >> PaneManagerContextEditor.SaveLine(2975886) & PaneManagerContextEditor.SaveLine(2975890)));
			// Fixed header bytes that do not depend on the image; their count and order must stay
			// unchanged for the later width and height fields to land at the right positions.
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975894));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975898));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975902));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975906));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975910));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975914));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975918));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975922));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975926));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975930));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975934));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975938));
			// Width goes out byte by byte: the masked value first, then shifted and masked slices.
			output.WriteByte((byte)(width & PaneManagerContextEditor.SaveLine(2975942)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2975946)) & PaneManagerContextEditor.SaveLine(2975950)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2975954)) & PaneManagerContextEditor.SaveLine(2975958)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2975962)) & PaneManagerContextEditor.SaveLine(2975966)));
			// Height is split into bytes the same way as width, right after it.
			output.WriteByte((byte)(height & PaneManagerContextEditor.SaveLine(2975970)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2975974)) & PaneManagerContextEditor.SaveLine(2975978)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2975982)) & PaneManagerContextEditor.SaveLine(2975986)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2975990)) & PaneManagerContextEditor.SaveLine(2975994)));
			// More fixed bytes, independent of the image, between the dimensions and the
			// data-length field.
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2975998));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976002));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976006));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976010));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976014));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976018));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976022));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976026));
			// Pixel data length: height*width plus the same per-row term height*(width % …),
			// without the fixed terms added to the earlier size. For width 5 and height 3 that is
			// 15 + 3*(5 % …).
			output.WriteByte((byte)((height * width + height * (width % PaneManagerContextEditor.SaveLine(2976030))) & PaneManagerContextEditor.SaveLine(2976034)));
			output.WriteByte((byte)((height * width + height * (width % PaneManagerContextEditor.SaveLine(2976038))) >> PaneManagerContextEditor.SaveLine(2976042) & PaneManagerContextEditor.SaveLine(2976046)));
			output.WriteByte((byte)((height * width + height * (width % PaneManagerContextEditor.SaveLine(2976050))) >> PaneManagerContextEditor.SaveLine(2976054) & PaneManagerContextEditor.SaveLine(2976058)));
			output.WriteByte((byte)((height * width + height * (width % PaneManagerContextEditor.SaveLine(2976062))) >> PaneManagerContextEditor.SaveLine(2976066) & PaneManagerContextEditor.SaveLine(2976070)));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976074));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976078));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976082));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976086));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976090));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976094));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976098));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976102));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976106));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976110));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976114));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976118));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976122));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976126));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976130));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976134));
			// Default shift used when AttachDrive stays within the threshold; otherwise the block
			// below replaces it.
			int shift = PaneManagerContextEditor.SaveLine(2976138);
			// A larger AttachDrive lowers every sample by AttachDrive minus a constant, and that
			// AttachDrive is passed to the logger as a format argument.
			if ((component.AttachDrive > PaneManagerContextEditor.SaveLine(2976142)))
			{
				shift = (component.AttachDrive - PaneManagerContextEditor.SaveLine(2976146));
				var args = new object[PaneManagerContextEditor.SaveLine(2976150)];
				args[PaneManagerContextEditor.SaveLine(2976154)] = component.AttachDrive;
				logger.managerInitialized(IconConverterContextEditor.NavigateXmlFile(795570), args);
			}
			int level;
			// Palette: each level is written as three identical bytes, which makes every entry a
			// gray, followed by a fixed fourth byte.
			for (level = PaneManagerContextEditor.SaveLine(2976158); level < PaneManagerContextEditor.SaveLine(2976170); level += PaneManagerContextEditor.SaveLine(2976166))
			{
				output.WriteByte((byte)level);
				output.WriteByte((byte)level);
				output.WriteByte((byte)level);
				output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976162));
			}
			// Samples are read through lineAvailable by the flat index y*width+x, so the data is
			// row-major; with width 5, pixel x=3 on row y=2 is index 13.
			var data = component.DisposeMethod();
			// Rows are emitted from the highest y down to the lowest, so the output order is the
			// reverse of the sample rows.
			for (var y = height - PaneManagerContextEditor.SaveLine(2976174); y >= PaneManagerContextEditor.SaveLine(2976254); y -= PaneManagerContextEditor.SaveLine(2976250))
			{
				var yOffset = y * width;
				for (var x = PaneManagerContextEditor.SaveLine(2976178); x < width; x += PaneManagerContextEditor.SaveLine(2976246))
				{
					var value = data.lineAvailable(yOffset + x);
					// Scales the sample down by shift. Because % binds tighter than +, only the
					// second shifted term is reduced by the modulus before being added to the
					// first.
					value = (value >> (shift & PaneManagerContextEditor.SaveLine(2976182))) + (value >> ((shift - PaneManagerContextEditor.SaveLine(2976186)) & PaneManagerContextEditor.SaveLine(2976190))) % PaneManagerContextEditor.SaveLine(2976194);
					// Clamping before the byte cast keeps out-of-range results from wrapping, as a
					// value just past the upper bound would otherwise become a small byte.
					if (value > PaneManagerContextEditor.SaveLine(2976198)) value = PaneManagerContextEditor.SaveLine(2976202);
					else if (value < PaneManagerContextEditor.SaveLine(2976206)) value = PaneManagerContextEditor.SaveLine(2976210);
					output.WriteByte((byte)value);
					// This test marks the last pixel of a row, where the padding bytes are
					// appended.
					if ((x + PaneManagerContextEditor.SaveLine(2976214)) % width == 0)
					{
						// Padding count is the constant minus the remainder when width leaves one,
						// otherwise the default count; every padding byte has the same fixed
						// value.
						for (var z = (width % PaneManagerContextEditor.SaveLine(2976218) != 0) ? (PaneManagerContextEditor.SaveLine(2976226) - (width % PaneManagerContextEditor.SaveLine(2976230))) : PaneManagerContextEditor.SaveLine(2976222); z > PaneManagerContextEditor.SaveLine(2976242); z -= PaneManagerContextEditor.SaveLine(2976238)) output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976234));
					}
				}
			}
		}

		/// <summary>
		/// Writes three bytes per pixel from three components. Width and height come from red
		/// alone, and each channel gets its own shift from its own AttachDrive.
		/// </summary>
		static void WriteRgbBitmap(Stream output, DriveLayoutContextEditor red, DriveLayoutContextEditor green, DriveLayoutContextEditor blue)
		{
			var width = red.RebuildAddin;
			var height = red.ReplaceComponent;
			WriteSignature(output);
			// Size value: height*width times a constant, plus a scaled per-row term height*(width
			// % …) and a fixed term, split into bytes by masking here and shifting on the next
			// lines.
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976258) + PaneManagerContextEditor.SaveLine(2976262) * height * (width % PaneManagerContextEditor.SaveLine(2976266)) + PaneManagerContextEditor.SaveLine(2976270)) & PaneManagerContextEditor.SaveLine(2976274)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976278) + PaneManagerContextEditor.SaveLine(2976282) * height * (width % PaneManagerContextEditor.SaveLine(2976286)) + PaneManagerContextEditor.SaveLine(2976290)) >> PaneManagerContextEditor.SaveLine(2976294) & PaneManagerContextEditor.SaveLine(2976298)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976302) + PaneManagerContextEditor.SaveLine(2976306) * height * (width % PaneManagerContextEditor.SaveLine(2976310)) + PaneManagerContextEditor.SaveLine(2976314)) >> PaneManagerContextEditor.SaveLine(2976318) & PaneManagerContextEditor.SaveLine(2976322)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976326) + PaneManagerContextEditor.SaveLine(2976330) * height * (width % PaneManagerContextEditor.SaveLine(2976334)) + PaneManagerContextEditor.SaveLine(2976338)) >> PaneManagerContextEditor.SaveLine(2976342) & PaneManagerContextEditor.SaveLine(2976346)));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976350));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976354));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976358));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976362));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976366));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976370));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976374));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976378));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976382));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976386));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976390));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976394));
			// Width and height follow in the same byte-by-byte layout as in the grayscale writer.
			output.WriteByte((byte)(width & PaneManagerContextEditor.SaveLine(2976398)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2976402)) & PaneManagerContextEditor.SaveLine(2976406)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2976410)) & PaneManagerContextEditor.SaveLine(2976414)));
			output.WriteByte((byte)((width >> PaneManagerContextEditor.SaveLine(2976418)) & PaneManagerContextEditor.SaveLine(2976422)));
			output.WriteByte((byte)(height & PaneManagerContextEditor.SaveLine(2976426)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2976430)) & PaneManagerContextEditor.SaveLine(2976434)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2976438)) & PaneManagerContextEditor.SaveLine(2976442)));
			output.WriteByte((byte)((height >> PaneManagerContextEditor.SaveLine(2976446)) & PaneManagerContextEditor.SaveLine(2976450)));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976454));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976458));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976462));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976466));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976470));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976474));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976478));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976482));
			// Pixel data length uses the same product and per-row terms as the size above, but
			// without its fixed term.
			output.WriteByte((byte)((PaneManagerContextEditor.SaveLine(2976486) * height * width + PaneManagerContextEditor.SaveLine(2976490) * height * (width % PaneManagerContextEditor.SaveLine(2976494))) & PaneManagerContextEditor.SaveLine(2976498)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976502) + PaneManagerContextEditor.SaveLine(2976506) * height * (width % PaneManagerContextEditor.SaveLine(2976510))) >> PaneManagerContextEditor.SaveLine(2976514) & PaneManagerContextEditor.SaveLine(2976518)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976522) + PaneManagerContextEditor.SaveLine(2976526) * height * (width % PaneManagerContextEditor.SaveLine(2976530))) >> PaneManagerContextEditor.SaveLine(2976534) & PaneManagerContextEditor.SaveLine(2976538)));
			output.WriteByte((byte)((height * width * PaneManagerContextEditor.SaveLine(2976542) + PaneManagerContextEditor.SaveLine(2976546) * height * (width % PaneManagerContextEditor.SaveLine(2976550))) >> PaneManagerContextEditor.SaveLine(2976554) & PaneManagerContextEditor.SaveLine(2976558)));
			// Unlike the grayscale writer, no palette follows these fixed bytes; pixel data comes
			// directly after them.
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976562));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976566));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976570));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976574));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976578));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976582));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976586));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976590));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976594));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976598));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976602));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976606));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976610));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976614));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976618));
			output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976622));

			// Each channel starts from a default shift. A channel whose AttachDrive exceeds the
			// threshold is scaled by AttachDrive minus a constant and reported with its own
			// message format.
			int redShift = PaneManagerContextEditor.SaveLine(2976626);
			if (red.AttachDrive > PaneManagerContextEditor.SaveLine(2976630))
			{
				redShift = red.AttachDrive - PaneManagerContextEditor.SaveLine(2976634);
				var redArgs = new object[PaneManagerContextEditor.SaveLine(2976638)];
				redArgs[PaneManagerContextEditor.SaveLine(2976642)] = red.AttachDrive;
				logger.managerInitialized(IconConverterContextEditor.NavigateXmlFile(795570), redArgs);
			}

			int greenShift = PaneManagerContextEditor.SaveLine(2976646);
			if (green.AttachDrive > PaneManagerContextEditor.SaveLine(2976650))
			{
				greenShift = green.AttachDrive - PaneManagerContextEditor.SaveLine(2976654);
				var greenArgs = new object[PaneManagerContextEditor.SaveLine(2976658)];
				greenArgs[PaneManagerContextEditor.SaveLine(2976662)] = green.AttachDrive;
				logger.managerInitialized(IconConverterContextEditor.NavigateXmlFile(795673), greenArgs);
			}

			int blueShift = PaneManagerContextEditor.SaveLine(2976666);
			if (blue.AttachDrive > PaneManagerContextEditor.SaveLine(2976670))
			{
				blueShift = blue.AttachDrive - PaneManagerContextEditor.SaveLine(2976674);
				var blueArgs = new object[PaneManagerContextEditor.SaveLine(2976678)];
				blueArgs[PaneManagerContextEditor.SaveLine(2976682)] = blue.AttachDrive;
				logger.managerInitialized(IconConverterContextEditor.NavigateXmlFile(795776), blueArgs);
			}

			// All three sample sets are fetched once and indexed with the same flat position,
			// computed from red's width.
			var redData = red.DisposeMethod();
			var greenData = green.DisposeMethod();
			var blueData = blue.DisposeMethod();
			for (var y = height - PaneManagerContextEditor.SaveLine(2976686); y >= PaneManagerContextEditor.SaveLine(2976838); y -= PaneManagerContextEditor.SaveLine(2976834))
			{
				var yOffset = y * width;
				for (var x = PaneManagerContextEditor.SaveLine(2976690); x < width; x += PaneManagerContextEditor.SaveLine(2976830))
				{
					var tr = redData.lineAvailable(yOffset + x);
					// Same scaling as the grayscale writer; only the second shifted term is
					// reduced by the modulus before the addition.
					tr = (tr >> (redShift & PaneManagerContextEditor.SaveLine(2976694))) + (tr >> ((redShift - PaneManagerContextEditor.SaveLine(2976698)) & PaneManagerContextEditor.SaveLine(2976702))) % PaneManagerContextEditor.SaveLine(2976706);

					// Each channel is clamped before its byte cast so an out-of-range value cannot
					// wrap.
					if (tr > PaneManagerContextEditor.SaveLine(2976710)) tr = PaneManagerContextEditor.SaveLine(2976714);
					else if (tr < PaneManagerContextEditor.SaveLine(2976718)) tr = PaneManagerContextEditor.SaveLine(2976722);

					byte r = (byte)tr;

					var tg = greenData.lineAvailable(yOffset + x);
					tg = (tg >> (greenShift & PaneManagerContextEditor.SaveLine(2976726))) + (tg >> ((greenShift - PaneManagerContextEditor.SaveLine(2976730)) & PaneManagerContextEditor.SaveLine(2976734))) % PaneManagerContextEditor.SaveLine(2976738);

					if (tg > PaneManagerContextEditor.SaveLine(2976742)) tg = PaneManagerContextEditor.SaveLine(2976746);
					else if (tg < PaneManagerContextEditor.SaveLine(2976750)) tg = PaneManagerContextEditor.SaveLine(2976754);

					var g = (byte)tg;

					var tb = blueData.lineAvailable(yOffset + x);
					tb = (tb >> (blueShift & PaneManagerContextEditor.SaveLine(2976758))) + (tb >> ((blueShift - PaneManagerContextEditor.SaveLine(2976762)) & PaneManagerContextEditor.SaveLine(2976766))) % PaneManagerContextEditor.SaveLine(2976770);

					if (tb > PaneManagerContextEditor.SaveLine(2976774)) tb = PaneManagerContextEditor.SaveLine(2976778);
					else if (tb < PaneManagerContextEditor.SaveLine(2976782)) tb = PaneManagerContextEditor.SaveLine(2976786);

					var b = (byte)tb;

					// Channel bytes go out as blue, green, red, the reverse of the order they are
					// computed.
					output.WriteByte(b);
					output.WriteByte(g);
					output.WriteByte(r);

					// End of a row: padding bytes follow the last pixel.
					if ((x + PaneManagerContextEditor.SaveLine(2976790)) % width == 0)
					{
						// Padding here depends on width times a constant rather than on width
						// alone as in the grayscale writer; each padding byte is the same fixed
						// value.
						for (var z = (width * PaneManagerContextEditor.SaveLine(2976794) % PaneManagerContextEditor.SaveLine(2976798) != 0) ? (PaneManagerContextEditor.SaveLine(2976806) - ((width * PaneManagerContextEditor.SaveLine(2976810)) % PaneManagerContextEditor.SaveLine(2976814))) : PaneManagerContextEditor.SaveLine(2976802); z > PaneManagerContextEditor.SaveLine(2976826); z -= PaneManagerContextEditor.SaveLine(2976822)) output.WriteByte((byte)PaneManagerContextEditor.SaveLine(2976818));
					}
				}
			}
		}

		/// <summary>
		/// Encodes the signature string as ASCII and writes it at the stream's current position;
		/// both writers call this before any header field.
		/// </summary>
		static void WriteSignature(Stream output)
		{
			var bmpBytes = System.Text.Encoding.ASCII.GetBytes(IconConverterContextEditor.NavigateXmlFile(795879));
			output.Write(bmpBytes, PaneManagerContextEditor.SaveLine(2976842), bmpBytes.Length);
		}
	}
}
