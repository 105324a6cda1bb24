/*
 * Two glyph-substitution tables are read from a stream and applied to glyph arrays. Each parser
 * reads a coverage table and a two-level array of rule records, measuring every offset from the
 * stream position at entry, then seeks to each record and hands its parsing to the record type. At
 * apply time GenerateProject walks the input glyphs, asks the coverage for each glyph's index,
 * tries the rules stored at that index in order, and copies unmatched glyphs through.
 * ActionManager checks context glyphs before and after a run and maps glyphs through other
 * lookups; DialogFactory replaces a run of glyphs with a single glyph.
 */
using System;
using System.Runtime.CompilerServices;

namespace MivaFen.Mono {
	internal class ActionManager : StreamContext {
		private StreamStream categoryEnabled;
		private SelectionLoader[][] cancelHeader;

		internal ActionManager() {
		}

		internal StreamStream DisableContext {
			get { return categoryEnabled; }
		}

		internal SelectionLoader[][] PublishTextFile {
			get { return cancelHeader; }
		}

		/// <summary>
		/// Expects the stream to be positioned at the table's start. The coverage, each rule set
		/// and each rule are reached by seeking to that start plus their offsets, so the stream
		/// ends wherever the last rule ended. All reads share the one isValid field by reference.
		/// </summary>
		internal static ActionManager InsertConfig(System.IO.Stream activeNode) {
			long start = activeNode.Position;
			ActionManager table = new ActionManager();
			table.firstData = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			ushort coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			ushort lookupCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			ushort[] lookupOffsets = new ushort[(int)lookupCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.InsertDomain(activeNode, lookupOffsets, ref table.isValid);
			// A zero coverage offset leaves categoryEnabled null.
			if (coverageOffset > 0) {
				long lookupList = activeNode.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
				table.categoryEnabled = StreamStream.ProcessWindow(activeNode);
			}

			// Sets whose offset is zero are skipped below and leave their slot null.
			table.cancelHeader = new SelectionLoader[(int)lookupCount][];
			int subtableIndex;
			{
				ushort subtableCount;
				for (int i = 0; i < lookupCount; i++) {
					// Seek to lookup table
					if (lookupOffsets[i] != 0) {
						long lookupTable = activeNode.Seek(start + lookupOffsets[i], System.IO.SeekOrigin.Begin);
						//	subtableCount 	Number of Subtables for this lookup
						subtableCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
						//	subtableOffset 	Array of offsets to Subtable equals subtableCount
						ushort[] subtableOffsets = new ushort[(int)subtableCount];
						MivaFen.Graphics.Fonts.Otf.OtfTable.InsertDomain(activeNode, subtableOffsets, ref table.isValid);
						table.cancelHeader[i] = new SelectionLoader[(int)subtableCount];
						// Rule offsets are relative to their rule set, so the set offset and the
						// rule offset are both added to start.
						for (subtableIndex = 0; subtableIndex < subtableCount; subtableIndex++) {
							// Seek to lookup table subtable
							long subtableStart = activeNode.Seek(start + lookupOffsets[i] + subtableOffsets[subtableIndex], System.IO.SeekOrigin.Begin);
							table.cancelHeader[i][subtableIndex] = SelectionLoader.ProcessWindow(activeNode);
						}
					}
				}
			}

			return table;
		}

		/// <summary>
		/// Builds a new array instead of editing the input.
		/// </summary>
		internal override ushort[] GenerateProject(params ushort[] activeNode) {
			System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>(activeNode.Length);
			{
				bool substituted;
				for (int i = 0; i < activeNode.Length; i++) {
					substituted = false;
					// A result of -1 is treated as not covered, and the glyph is copied unchanged.
					int coverageIndex = categoryEnabled.BatchBuildQueue(activeNode[i]);
					if (coverageIndex != -1) {
						if (coverageIndex < cancelHeader.Length) {
							// Rules are tried in stored order. The first rule whose three
							// sequences all match wins.
							foreach (SelectionLoader liga3Lookup in cancelHeader[coverageIndex]) {
								int matched = 0;
								int position;
								// DisableGroup holds the glyphs that must follow position i.
								// Running off the end of the input leaves matched short, so the
								// rule fails.
								for (position = i + 1; position < activeNode.Length && matched < liga3Lookup.DisableGroup.Length; position++, matched++) {
									if (activeNode[position] != liga3Lookup.DisableGroup[matched]) {
										break;
									}
								}

								if (matched == liga3Lookup.DisableGroup.Length) {
									matched = 0;
									// BatchBuildAssembly is compared walking backwards from the
									// glyph just before i, so its first element matches the
									// nearest preceding glyph.
									position = i - 1;
									while (position >= 0 && matched < liga3Lookup.BatchBuildAssembly.Length) {
										if (activeNode[position] != liga3Lookup.BatchBuildAssembly[matched]) {
											break;
										}

										position--;
										matched++;
									}

									if (matched == liga3Lookup.BatchBuildAssembly.Length) {
										matched = 0;
										// RemoveOutline is matched starting right after the input
										// run, past the covered glyph and its DisableGroup.
										position = i + liga3Lookup.DisableGroup.Length + 1;
										for (; position < activeNode.Length && matched < liga3Lookup.RemoveOutline.Length; position++, matched++) {
											if (activeNode[position] != liga3Lookup.RemoveOutline[matched]) {
												break;
											}
										}

										if (matched == liga3Lookup.RemoveOutline.Length) {
											// ToggleVector is read as pairs of sequence index and
											// lookup index. Each pair emits one glyph, so the
											// output for this run has as many glyphs as there are
											// pairs.
											int[] records = liga3Lookup.ToggleVector;
											matched = 0;
											for (; matched < records.Length; matched += 2) {
												int sequenceIndex = records[matched];
												int lookupListIndex = records[matched + 1];
												// Index 0 names the covered glyph itself, and index
												// n names DisableGroup[n - 1].
												int glyph = sequenceIndex == 0 ? activeNode[i] : liga3Lookup.DisableGroup[sequenceIndex - 1];
												// The chosen glyph is mapped by the NodeEventArgs
												// entry at lookupListIndex in
												// DisconnectTreeNode.EditLine.SaveLine.
												glyph = (ushort)((NodeEventArgs)DisconnectTreeNode.EditLine.SaveLine[lookupListIndex]).CloseConnection(glyph);

												result.Add((ushort)glyph);
											}

											substituted = true;
											// With the loop's own increment, this steps past the
											// covered glyph and its whole DisableGroup; the
											// context glyphs are not consumed. Example: input [a,
											// b, c, d] with b covered, and a rule with
											// DisableGroup [c], BatchBuildAssembly [a],
											// RemoveOutline [d] and records [0, k, 1, m]. This
											// gives [a, b', c', d], where b' and c' are mapped by
											// lookups k and m.
											i += liga3Lookup.DisableGroup.Length;
											break;
										}
									}
								}
							}
						}
					}

					if (!substituted) {
						result.Add(activeNode[i]);
					}
				}
			}

			return result.ToArray();
		}

		/// <summary>
		/// The coverage test is delegated to the coverage table read in InsertConfig.
		/// </summary>
		internal override bool DisposeXmlFile(int activeNode) {
			return categoryEnabled.DisposeXmlFile(activeNode);
		}

		public override string ToString() {
			return FunctionProvider.UpdateDrive(130405);
		}
	}

	internal class DialogFactory : TemplateContext {
		private StreamStream categoryEnabled;
		private TemplateTable[][] categoryInitialized;

		public DialogFactory() {
		}

		internal StreamStream DisableContext {
			get { return categoryEnabled; }
			set { categoryEnabled = value; }
		}

		internal TemplateTable[][] ExitIcon {
			get { return categoryInitialized; }
			set { categoryInitialized = value; }
		}

		/// <summary>
		/// Uses the same offset scheme as InsertConfig: set offsets count from the table start, and
		/// ligature offsets count from their set. The first value read is kept only in a local.
		/// </summary>
		internal static DialogFactory ProcessWindow(System.IO.Stream activeNode) {
			long start = activeNode.Position;
			DialogFactory table = new DialogFactory();
			ushort offset = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			int coverageOffset = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			ushort setCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
			ushort[] setOffsets = new ushort[(int)setCount];
			MivaFen.Graphics.Fonts.Otf.OtfTable.InsertDomain(activeNode, setOffsets, ref table.isValid);
			if (coverageOffset > 0) {
				long doubleOffset = activeNode.Seek(start + coverageOffset, System.IO.SeekOrigin.Begin);
				table.categoryEnabled = StreamStream.ProcessWindow(activeNode);
			}

			table.categoryInitialized = new TemplateTable[(int)setCount][];
			int ligatureIndex;
			{
				ushort ligatureCount;
				for (int i = 0; i < setCount; i++) {
					// Every entry of categoryInitialized[i] comes from the set at start +
					// setOffsets[i].
					long nestedData = activeNode.Seek(start + setOffsets[i], System.IO.SeekOrigin.Begin);
					ligatureCount = MivaFen.Graphics.Fonts.Otf.OtfTable.ExtractSelection(activeNode, ref table.isValid);
					ushort[] ligatureOffsets = new ushort[(int)ligatureCount];
					MivaFen.Graphics.Fonts.Otf.OtfTable.InsertDomain(activeNode, ligatureOffsets, ref table.isValid);
					table.categoryInitialized[i] = new TemplateTable[(int)ligatureCount];
					for (ligatureIndex = 0; ligatureIndex < ligatureCount; ligatureIndex++) {
						long ligatureStart = activeNode.Seek(start + setOffsets[i] + ligatureOffsets[ligatureIndex], System.IO.SeekOrigin.Begin);
						table.categoryInitialized[i][ligatureIndex] = TemplateTable.ProcessWindow(activeNode);
					}
				}
			}

			return table;
		}

		internal override bool DisposeXmlFile(int activeNode) {
			return categoryEnabled.DisposeXmlFile(activeNode);
		}

		/// <summary>
		/// Without a coverage table, the input array is returned as is. Otherwise a new array is
		/// built, in which each covered glyph may absorb the glyphs after it.
		/// </summary>
		internal override ushort[] GenerateProject(params ushort[] activeNode) {
			if (categoryEnabled != null) {
				System.Collections.Generic.List<ushort> result = new System.Collections.Generic.List<ushort>();
				{
					bool substituted;
					for (int i = 0; i < activeNode.Length; i++) {
						int coverageIndex = categoryEnabled.BatchBuildQueue(activeNode[i]);
						if ((coverageIndex >= 0) && (coverageIndex < categoryInitialized.Length)) {
							TemplateTable[] ligatures = categoryInitialized[coverageIndex];
							substituted = false;
							// Entries are tried in stored order, so the first one whose OpenEditor
							// list matches the following glyphs wins.
							for (int ligatureIndex = 0; ligatureIndex < ligatures.Length; ligatureIndex++) {
								int matched = 0;
								int position = i + 1;
								// OpenEditor lists the glyphs expected after the covered one and
								// does not include the covered glyph.
								while (position < activeNode.Length && matched < ligatures[ligatureIndex].OpenEditor.Length) {
									if (activeNode[position] != ligatures[ligatureIndex].OpenEditor[matched]) {
										break;
									}

									position++;
									matched++;
								}

								if (matched == ligatures[ligatureIndex].OpenEditor.Length) {
									substituted = true;
									// Example: input [f, i, x], with f covered by an entry whose
									// OpenEditor is [i] and DetachXmlFile is L. matched becomes 1,
									// L is added, and i advances to 1 and then to 2, giving [L,
									// x].
									result.Add((ushort)ligatures[ligatureIndex].DetachXmlFile);
									i += matched;
									break;
								}
							}

							if (!substituted) {
								result.Add(activeNode[i]);
							}
						} else {
							result.Add(activeNode[i]);
						}
					}
				}

				activeNode = result.ToArray();
			}

			return activeNode;
		}

		public override string ToString() {
			return FunctionProvider.UpdateDrive(130794);
		}
	}
}
