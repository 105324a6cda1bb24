/*
 * Reads a class-based contextual rule table and applies it to a glyph sequence. SortSymbol records
 * the table start, reads a format word, a coverage offset, a class-definition offset and a
 * per-class array of rule-set offsets, then seeks to each part. ReduceToolbox walks the input
 * glyphs. For a covered glyph it uses its class to pick a rule set, matches the following glyphs'
 * classes against each rule, and on a match rewrites positions through other lookups. ProcessIcon
 * asks only the coverage table.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
	internal class EmulatorSettings : PackageInvoker
	{
		private AspectService captionDisposed;
		private ImageSerializer childLog;
		private MethodStack[][] fontMap;
		internal EmulatorSettings () {}

		internal ImageSerializer InsertTextFile {
			get { return childLog; }
		}

		internal MethodStack [] [] CheckLine {
			get { return fontMap; }
		}

		internal static EmulatorSettings SortSymbol (Stream wrapperHeader)
		{
			// All offsets read below are relative to this position, so it must be captured before
			// any reads.
			long start = wrapperHeader.Position;
			EmulatorSettings settings = new EmulatorSettings ();

			settings.currentValues = OtfTable.FreeDrive (wrapperHeader, ref settings.isValid);

			ushort coverageOffset = OtfTable.FreeDrive (wrapperHeader, ref settings.isValid);
			ushort classDefOffset = OtfTable.FreeDrive (wrapperHeader, ref settings.isValid);
			ushort setCount = OtfTable.FreeDrive (wrapperHeader, ref settings.isValid);

			ushort [] langOffset = new ushort [setCount];
			// The whole offset array is read before any seek, because the seeks move the stream
			// away from the header.
			OtfTable.CloseForm (wrapperHeader, langOffset, ref settings.isValid);

			// A zero offset skips the read and leaves the field null.
			if (coverageOffset > 0) {
				wrapperHeader.Seek (start + coverageOffset, SeekOrigin.Begin);
				settings.captionDisposed = AspectService.DisconnectSolution (wrapperHeader);
			}

			if (classDefOffset > 0) {
				wrapperHeader.Seek (start + classDefOffset, SeekOrigin.Begin);
				settings.childLog = ImageSerializer.DisconnectSolution (wrapperHeader);
			}

			settings.fontMap = new MethodStack [setCount] [];
			for (int i = 0; i < setCount; ++i) {
				// A zero offset leaves this class's slot null, and ReduceToolbox skips such slots.
				if (langOffset [i] != 0) {
					wrapperHeader.Seek (start + langOffset [i], SeekOrigin.Begin);
					ushort ruleCount = OtfTable.FreeDrive (wrapperHeader, ref settings.isValid);
					ushort [] offsets = new ushort [ruleCount];
					OtfTable.CloseForm (wrapperHeader, offsets, ref settings.isValid);

					settings.fontMap [i] = new MethodStack [ruleCount];
					for (int j = 0; j < ruleCount; ++j) {
						// Rule offsets are relative to their rule set's offset, not to the table
						// start.
						wrapperHeader.Seek (start + langOffset [i] + offsets [j], SeekOrigin.Begin);
						settings.fontMap [i] [j] = MethodStack.DisconnectSolution (wrapperHeader);
					}
				}
			}

			return settings;
		}

		internal override bool ProcessIcon (int wrapperHeader) {
			return captionDisposed.ProcessIcon (wrapperHeader);
		}

		internal override ushort[] ReduceToolbox (params ushort[] wrapperHeader) {
			System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort> (wrapperHeader.Length);
			for (int i = 0; i < wrapperHeader.Length; ++i) {
				bool substituted = false;
				// A result of -1 means the glyph is not covered, so it is copied unchanged.
				int coverageIndex = captionDisposed.DetachPath (wrapperHeader [i]);
				if (coverageIndex != -1) {
					int classIndex = childLog.AttachMethod (wrapperHeader [i]);
					// The class index must fall inside fontMap and point at a non-null rule set
					// before it is used.
					if (classIndex >= 0 && classIndex < fontMap.Length && fontMap [classIndex] != null) {
						MethodStack [] rules = fontMap [classIndex];
						foreach (MethodStack rule in rules) {
							if (rule == null)
								continue;
							int matched = 0;
							int next = i + 1;

							// Compares the classes of the glyphs after position i with the rule's
							// expected classes, one by one, and stops at the first mismatch or at
							// the end of the input.
							while (next < wrapperHeader.Length && matched < rule.FindImage.Length) {
								classIndex = childLog.AttachMethod (wrapperHeader [next]);

								if (classIndex != rule.FindImage [matched])
									break;

								next++;
								matched++;
							}

							// A full match means the input holds FindImage.Length + 1 glyphs
							// starting at i. For example, with two expected classes, glyphs i, i+1
							// and i+2 are copied into sequence.
							if (matched == rule.FindImage.Length) {
								int [] records = rule.DeployCondition;
								ushort [] sequence = new ushort [rule.FindImage.Length + 1];
								System.Array.Copy (wrapperHeader, i, sequence, 0, sequence.Length);

								// DeployCondition is read as (sequence index, lookup index) pairs;
								// a trailing unpaired entry is ignored.
								for (matched = 0; matched + 1 < records.Length; matched += 2) {
									int sequenceIndex = records [matched];
									int lookupIndex = records [matched + 1];

									// The sequence index may equal FindImage.Length, because
									// sequence holds one more entry than the matched classes.
									if (sequenceIndex < 0 || sequenceIndex > rule.FindImage.Length || lookupIndex < 0)
										continue;

									int glyph = sequence [sequenceIndex];
									// The lookup is fetched from the shared list
									// GenerateForm.UncheckContext.OpenMethod and cast to FormSet,
									// which maps the single glyph.
									glyph = (ushort) (GenerateForm.UncheckContext.OpenMethod [lookupIndex] as FormSet).EnableXmlFile (glyph);
									sequence [sequenceIndex] = (ushort) glyph;
								}
								result.AddRange (sequence);

								substituted = true;
								// Skips the consumed glyphs; together with the loop's ++i, the
								// next pass starts right after the matched sequence.
								i += rule.FindImage.Length;
								break;
							}
						}
					}
				}

				if (!substituted) {
					result.Add (wrapperHeader [i]);
				}
			}

			return result.ToArray ();
		}

		public override string ToString () {
			return ActivatorInfo.CheckClient (130689);
		}
	}
}
