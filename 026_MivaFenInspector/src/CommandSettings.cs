/*
 * Writes ASCII text into a Stream. Number arrays are written as digit text, followed by an
 * operator string chosen by value count and stroking flag; a header built from a version string
 * and a byte-shifted comment can also be written. ReduceAspect composes a block from per-character
 * path and width tables into target.ChangePartition, rewinds that stream, replaces it with the
 * stream returned by ToolbarLayout.ReplaceConnection, and stores a value in target. Every write
 * goes through BuildDomain or the number writers, which emit one byte per character with no text
 * encoding.
 */
namespace MivaFen.Inspector {
	using System.IO;
	/// <summary>
	/// Stateless; all members are static, so the public constructor creates an empty object.
	/// </summary>
	internal class CommandSettings {
		public CommandSettings() {
		}
		/// <summary>
		/// Writes count numbers starting at offset, then one operator string picked by count and
		/// stroking. A count that matches no case writes the numbers alone, with no operator.
		/// </summary>
		internal static void AddProcess(Stream stream, double[] values, int offset, int count, bool stroking) {
			HideSolution(stream, values, offset, count);
			switch (count - PaneScopeAspectDesigner.HideSolution(1670818)) {
			case 0:
				BuildDomain(stream, stroking ? ImageOptionsAspectDesigner.BuildDomain(96836) : ImageOptionsAspectDesigner.BuildDomain(96831));
				break;
			case 2:
				BuildDomain(stream, stroking ? ImageOptionsAspectDesigner.BuildDomain(96935) : ImageOptionsAspectDesigner.BuildDomain(96928));
				break;
			case 3:
				BuildDomain(stream, stroking ? ImageOptionsAspectDesigner.BuildDomain(96882) : ImageOptionsAspectDesigner.BuildDomain(96877));
				break;
			}
		}

		/// <summary>
		/// Writes the low byte of each char, so only chars up to 0xFF survive intact; higher chars
		/// have their upper bits cut off by the cast.
		/// </summary>
		internal static void BuildDomain(Stream stream, string text) {
			byte[] bytes = new byte[text.Length];
			for (int i = PaneScopeAspectDesigner.HideSolution(1670822); i < text.Length; i += PaneScopeAspectDesigner.HideSolution(1670826)) {
				bytes[i] = (byte)text[i];
			}

			stream.Write(bytes, PaneScopeAspectDesigner.HideSolution(1670830), bytes.Length);
		}

		/// <summary>
		/// Writes the whole params array, for callers that have loose values rather than a slice.
		/// </summary>
		internal static void HideSolution(Stream stream, params double[] values) {
			HideSolution(stream, values, PaneScopeAspectDesigner.HideSolution(1670834), values.Length);
		}

		/// <summary>
		/// Formats each value right to left into a scratch buffer, then writes the used slice and a
		/// fixed trailing slice. The value is clamped to an upper constant, scaled into a long,
		/// made non-negative and divided, after which its digits are peeled off by repeated
		/// remainder and division.
		/// </summary>
		internal static void HideSolution(Stream stream, double[] values, int offset, int count) {
			byte[] buffer = new byte[PaneScopeAspectDesigner.HideSolution(1670838)];
			buffer[PaneScopeAspectDesigner.HideSolution(1670842)] = (byte)PaneScopeAspectDesigner.HideSolution(1670846);
			buffer[PaneScopeAspectDesigner.HideSolution(1670850)] = (byte)PaneScopeAspectDesigner.HideSolution(1670854);
			for (int i = PaneScopeAspectDesigner.HideSolution(1670858); i < count; i += PaneScopeAspectDesigner.HideSolution(1671014)) {
				// The clamp writes back into the caller's array, so values above the limit are
				// changed in place, not only in the output.
				if (values[i + offset] > PaneScopeAspectDesigner.ReduceAspect(1670862)) {
					values[i + offset] = PaneScopeAspectDesigner.ReduceAspect(1670870);
				}

				long scaled = (long)(values[i + offset] * PaneScopeAspectDesigner.ReduceAspect(1670878));

				// The magnitude is formatted and the sign handled separately below, using the
				// stored value rather than scaled.
				if (scaled < PaneScopeAspectDesigner.HideSolution(1670886)) {
					scaled = -scaled;
				}

				scaled /= PaneScopeAspectDesigner.HideSolution(1670890);
				// A value that scales to zero skips digit building and writes a preset slice of
				// buffer instead.
				if (scaled == PaneScopeAspectDesigner.HideSolution(1670894)) {
					stream.Write(buffer, PaneScopeAspectDesigner.HideSolution(1670898), PaneScopeAspectDesigner.HideSolution(1670902));
				} else {
					int pos = buffer.Length - PaneScopeAspectDesigner.HideSolution(1670906);
					int end = PaneScopeAspectDesigner.HideSolution(1670910);
					// Fraction digits are produced first, from the least significant one, each
					// stored one position further left; end records a position within them that
					// limits how much of the fraction is written.
					for (int digitIndex = PaneScopeAspectDesigner.HideSolution(1670914); digitIndex < PaneScopeAspectDesigner.HideSolution(1670946); digitIndex += PaneScopeAspectDesigner.HideSolution(1670942)) {
						byte fractionDigit = (byte)(scaled % PaneScopeAspectDesigner.HideSolution(1670918));
						scaled /= PaneScopeAspectDesigner.HideSolution(1670922);
						buffer[pos] = (byte)(fractionDigit + PaneScopeAspectDesigner.HideSolution(1670926));
						if ((fractionDigit == 0 ? PaneScopeAspectDesigner.HideSolution(1670934) : end == PaneScopeAspectDesigner.HideSolution(1670930) ? 1 : 0) != 0) {
							end = pos;
						}

						pos -= PaneScopeAspectDesigner.HideSolution(1670938);
					}

					// When end shows fraction digits worth keeping, a separator byte goes in front
					// of them; otherwise end is moved to pos, so the fraction is dropped and only
					// integer digits follow.
					if ((uint)end > (uint)PaneScopeAspectDesigner.HideSolution(1670950)) {
						buffer[pos] = (byte)PaneScopeAspectDesigner.HideSolution(1670954);
						pos -= PaneScopeAspectDesigner.HideSolution(1670958);
					} else {
						end = pos;
					}

					// Integer digits are emitted at least once, so a value with a zero integer
					// part still gets a leading digit before the separator.
					while (true) {
						byte integerDigit = (byte)(scaled % PaneScopeAspectDesigner.HideSolution(1670962));
						scaled /= PaneScopeAspectDesigner.HideSolution(1670966);
						buffer[pos] = (byte)(integerDigit + PaneScopeAspectDesigner.HideSolution(1670970));
						if (scaled == PaneScopeAspectDesigner.HideSolution(1670974)) {
							// Tests the clamped stored value, not scaled, because scaled was made
							// non-negative above.
							if (values[i + offset] < PaneScopeAspectDesigner.ReduceAspect(1670978)) {
								pos -= PaneScopeAspectDesigner.HideSolution(1670986);
								buffer[pos] = (byte)PaneScopeAspectDesigner.HideSolution(1670990);
							}

							break;
						}

						pos -= PaneScopeAspectDesigner.HideSolution(1670994);
					}

					// Writes from the leftmost byte produced up to end inclusive.
					stream.Write(buffer, pos, end - pos + PaneScopeAspectDesigner.HideSolution(1671002));
				}

				// Every number, including the zero case, is followed by this fixed slice from the
				// front of the buffer.
				stream.Write(buffer, PaneScopeAspectDesigner.HideSolution(1671006), PaneScopeAspectDesigner.HideSolution(1671010));
			}
		}

		/// <summary>
		/// Writes each long as digit text followed by a trailing byte; zero takes a single-byte
		/// shortcut.
		/// </summary>
		internal static void OrderPackage(Stream stream, params long[] values) {
			byte[] digits = new byte[PaneScopeAspectDesigner.HideSolution(1671018)];
			for (int i = PaneScopeAspectDesigner.HideSolution(1671022); i < values.Length; i += PaneScopeAspectDesigner.HideSolution(1671070)) {
				long value = values[i];
				if (value == PaneScopeAspectDesigner.HideSolution(1671026)) {
					stream.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1671030));
				} else {
					int pos = digits.Length;

					// Compared as unsigned, so negative values also stay in the loop until they
					// reach zero, without being negated first.
					while ((ulong)value > (ulong)(long)PaneScopeAspectDesigner.HideSolution(1671050)) {
						// Math.Abs is applied to the remainder rather than to value; the remainder
						// is always smaller in magnitude than the divisor, so long.MinValue
						// formats without overflow.
						byte digit = (byte)System.Math.Abs(value % PaneScopeAspectDesigner.HideSolution(1671034));
						value /= PaneScopeAspectDesigner.HideSolution(1671038);
						pos -= PaneScopeAspectDesigner.HideSolution(1671042);
						digits[pos] = (byte)(digit + PaneScopeAspectDesigner.HideSolution(1671046));
					}

					// Tests the original element, since value has already been divided down to
					// zero, and adds one extra leading byte for values below the constant.
					if (values[i] < PaneScopeAspectDesigner.HideSolution(1671054)) {
						pos -= PaneScopeAspectDesigner.HideSolution(1671058);
						digits[pos] = (byte)PaneScopeAspectDesigner.HideSolution(1671062);
					}

					stream.Write(digits, pos, digits.Length - pos);
				}

				stream.WriteByte((byte)PaneScopeAspectDesigner.HideSolution(1671066));
			}
		}

		/// <summary>
		/// Writes a header and then a comment line. The header array is filled by
		/// PaneScopeAspectDesigner.SplitBookmark and has three positions overwritten with
		/// characters of version, so version must be long enough for those indexes.
		/// </summary>
		internal static void Publish(Stream stream, string version) {
			byte[] header = new byte[PaneScopeAspectDesigner.HideSolution(1671074)];
			PaneScopeAspectDesigner.SplitBookmark(header, 1671078);
			header[PaneScopeAspectDesigner.HideSolution(1671089)] = (byte)version[PaneScopeAspectDesigner.HideSolution(1671093)];
			header[PaneScopeAspectDesigner.HideSolution(1671097)] = (byte)version[PaneScopeAspectDesigner.HideSolution(1671101)];
			header[PaneScopeAspectDesigner.HideSolution(1671105)] = (byte)version[PaneScopeAspectDesigner.HideSolution(1671109)];
			stream.Write(header, PaneScopeAspectDesigner.HideSolution(1671113), header.Length);
			string comment = ImageOptionsAspectDesigner.BuildDomain(506406);
			byte[] commentBytes = new byte[comment.Length + PaneScopeAspectDesigner.HideSolution(1671117)];
			commentBytes[PaneScopeAspectDesigner.HideSolution(1671121)] = (byte)PaneScopeAspectDesigner.HideSolution(1671125);
			for (int i = PaneScopeAspectDesigner.HideSolution(1671129); i < comment.Length; i += PaneScopeAspectDesigner.HideSolution(1671141)) {
				// Each comment char is shifted by a constant and cut to a byte, and is placed
				// after the leading byte set just above.
				commentBytes[i + PaneScopeAspectDesigner.HideSolution(1671133)] = (byte)(PaneScopeAspectDesigner.HideSolution(1671137) + comment[i]);
			}

			// The last two positions get fixed bytes that close the comment line.
			commentBytes[commentBytes.Length - PaneScopeAspectDesigner.HideSolution(1671145)] = (byte)PaneScopeAspectDesigner.HideSolution(1671149);
			commentBytes[commentBytes.Length - PaneScopeAspectDesigner.HideSolution(1671153)] = (byte)PaneScopeAspectDesigner.HideSolution(1671157);
			stream.Write(commentBytes, PaneScopeAspectDesigner.HideSolution(1671161), commentBytes.Length);
		}

		/// <summary>
		/// Builds a block in target.ChangePartition: preamble strings, then two runs of the same
		/// character string, each placed from bounds values. For every character, a run writes the
		/// path text and the formatted width from the tables built below. Both tables are rebuilt
		/// on each call, and any character of that string missing from either table throws
		/// KeyNotFoundException.
		/// </summary>
		internal static void ReduceAspect(ImageCollection target, DialogDictionary bounds) {
			string separator = ImageOptionsAspectDesigner.BuildDomain(506447);
			var pathByChar = new System.Collections.Generic.Dictionary<char, string>();
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671165)] = ImageOptionsAspectDesigner.BuildDomain(520351);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671169)] = ImageOptionsAspectDesigner.BuildDomain(521693);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671173)] = ImageOptionsAspectDesigner.BuildDomain(521748);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671177)] = ImageOptionsAspectDesigner.BuildDomain(522976);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671181)] = ImageOptionsAspectDesigner.BuildDomain(524828);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671185)] = ImageOptionsAspectDesigner.BuildDomain(525214);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671189)] = ImageOptionsAspectDesigner.BuildDomain(526272);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671193)] = ImageOptionsAspectDesigner.BuildDomain(528002);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671197)] = ImageOptionsAspectDesigner.BuildDomain(528168);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671201)] = ImageOptionsAspectDesigner.BuildDomain(530552);
			pathByChar[(char)PaneScopeAspectDesigner.HideSolution(1671205)] = ImageOptionsAspectDesigner.BuildDomain(532142);
			var widthByChar = new System.Collections.Generic.Dictionary<char, double>();
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671209)] = PaneScopeAspectDesigner.ReduceAspect(1671213);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671221)] = PaneScopeAspectDesigner.ReduceAspect(1671225);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671233)] = PaneScopeAspectDesigner.ReduceAspect(1671237);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671245)] = PaneScopeAspectDesigner.ReduceAspect(1671249);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671257)] = PaneScopeAspectDesigner.ReduceAspect(1671261);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671269)] = PaneScopeAspectDesigner.ReduceAspect(1671273);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671281)] = PaneScopeAspectDesigner.ReduceAspect(1671285);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671293)] = PaneScopeAspectDesigner.ReduceAspect(1671297);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671305)] = PaneScopeAspectDesigner.ReduceAspect(1671309);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671317)] = PaneScopeAspectDesigner.ReduceAspect(1671321);
			widthByChar[(char)PaneScopeAspectDesigner.HideSolution(1671329)] = PaneScopeAspectDesigner.ReduceAspect(1671333);
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(532734));
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(532765));
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(532776));
			object[] firstPositionArgs = new object[PaneScopeAspectDesigner.HideSolution(1671341)];
			// The first run is placed from bounds.HideSolution and bounds.SplitBookmark, each
			// shifted by a constant.
			firstPositionArgs[PaneScopeAspectDesigner.HideSolution(1671345)] = bounds.HideSolution + PaneScopeAspectDesigner.ReduceAspect(1671349);
			firstPositionArgs[PaneScopeAspectDesigner.HideSolution(1671357)] = bounds.SplitBookmark - PaneScopeAspectDesigner.ReduceAspect(1671361);
			BuildDomain(target.ChangePartition, string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(532883), firstPositionArgs));
			BuildDomain(target.ChangePartition, separator);
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(532954));
			// The source string is fetched again on every iteration and for the bound check,
			// instead of being read once.
			for (int i = PaneScopeAspectDesigner.HideSolution(1671369); i < ImageOptionsAspectDesigner.BuildDomain(532991).Length; i += PaneScopeAspectDesigner.HideSolution(1671389)) {
				char symbol = ImageOptionsAspectDesigner.BuildDomain(532991)[i];
				BuildDomain(target.ChangePartition, pathByChar[symbol]);
				object[] widthArgs = new object[PaneScopeAspectDesigner.HideSolution(1671373)];
				// Width offsets are formatted with the invariant culture so the decimal separator
				// does not depend on the current locale.
				widthArgs[PaneScopeAspectDesigner.HideSolution(1671377)] = widthByChar[symbol] + PaneScopeAspectDesigner.ReduceAspect(1671381);
				BuildDomain(target.ChangePartition, string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(533008), widthArgs));
			}

			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(533059));
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31232));
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(533066));
			object[] secondPositionArgs = new object[PaneScopeAspectDesigner.HideSolution(1671393)];
			secondPositionArgs[PaneScopeAspectDesigner.HideSolution(1671397)] = bounds.HideSolution + PaneScopeAspectDesigner.ReduceAspect(1671401);
			// The second run uses bounds.OrderPackage where the first used bounds.SplitBookmark,
			// so only that coordinate changes between the two runs.
			secondPositionArgs[PaneScopeAspectDesigner.HideSolution(1671409)] = bounds.OrderPackage + PaneScopeAspectDesigner.ReduceAspect(1671413);
			BuildDomain(target.ChangePartition, string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(532883), secondPositionArgs));
			BuildDomain(target.ChangePartition, separator);
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(532954));
			for (int i = PaneScopeAspectDesigner.HideSolution(1671421); i < ImageOptionsAspectDesigner.BuildDomain(532991).Length; i += PaneScopeAspectDesigner.HideSolution(1671441)) {
				char symbol = ImageOptionsAspectDesigner.BuildDomain(532991)[i];
				BuildDomain(target.ChangePartition, pathByChar[symbol]);
				object[] widthArgs = new object[PaneScopeAspectDesigner.HideSolution(1671425)];
				widthArgs[PaneScopeAspectDesigner.HideSolution(1671429)] = widthByChar[symbol] + PaneScopeAspectDesigner.ReduceAspect(1671433);
				BuildDomain(target.ChangePartition, string.Format(System.Globalization.CultureInfo.InvariantCulture, ImageOptionsAspectDesigner.BuildDomain(533008), widthArgs));
			}

			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(533059));
			BuildDomain(target.ChangePartition, ImageOptionsAspectDesigner.BuildDomain(31232));
			// Rewinds the stream before it is handed to ToolbarLayout.ReplaceConnection, so the
			// handed-over stream sits at this position rather than at the end of what was just
			// written.
			target.ChangePartition.Position = (long)PaneScopeAspectDesigner.HideSolution(1671445);
			target.ChangePartition = ToolbarLayout.ReplaceConnection((Stream)target.ChangePartition);
			target[SolutionEventArgs.uriAvailable] = (WindowLoader)SolutionEventArgs.currentMessage;
		}
	}
}
