/*
 * Base for the context-matching subtables. CleanContext matches the input forward from the current
 * glyph through DriveTree.OrderContext and records positions in firstWindow. It then checks
 * lookahead and backtrack through the ToolboxTree in context.ReduceNode, and on success runs the
 * nested records in CleanBuilder. UncheckGroup is the NetworkTable counterpart and matches the
 * input only. FileInvoker and BookmarkSettings supply the SortAddin tests used by
 * DriveTree.ActionTable.
 */
using System;

namespace MivaFen.Wpf
{
	class QueueToken : EditorManager
	{
		private enum MatchKind
		{
			Glyph = 0,
			Class,
			Coverage,
		}

		/// <summary>
		/// The 64 slots are reused by every CleanContext call on this instance, so their contents
		/// only hold until the next call.
		/// </summary>
		protected int[] firstWindow = new int[64];

		public QueueToken()
			: base()
		{
		}

		/// <summary>
		/// Returns null for any ReduceLine other than 1, 2 or 3.
		/// </summary>
		internal static QueueToken UpdateWindow(DatabaseHelper subtable)
		{
			QueueToken result = null;

			switch (subtable.ReduceLine)
			{
				case 1:
					result = new BitmapService((SelectionEditor)subtable);
					break;
				case 2:
					result = new DomainLayout((SolutionStream)subtable);
					break;
				case 3:
					result = new ConnectionQueue((ReferenceStream)subtable);
					break;
			}

			return result;
		}

		protected bool UncheckGroup(NetworkTable context, int inputCount, int[] input, int inputStart, int backtrackCount, int lookaheadCount, int[] lookupRecords, TemplateCollection matchers)
		{
			// When context.SelectControl is set, only rules without backtrack and without
			// lookahead are matched. All others return false unchecked.
			if ((!context.SelectControl || (backtrackCount == 0 && lookaheadCount == 0)))
			{
				return DriveTree.CleanContext(context, inputCount, input, inputStart, matchers.BatchBuildPage, matchers.SelectControl);
			}

			return false;
		}

		protected bool CleanContext(RegistryEventArgs context, int inputCount, int[] input, int inputStart, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, TemplateCollection matchers)
		{
			// end starts at the current position, so a failed input match passes only
			// DisablePackage..DisablePackage to AddAssembly.
			int end = context.CleanBuilder.DisablePackage;

			int matchEnd = 0;

			if (DriveTree.OrderContext(context, inputCount, input, inputStart, matchers.BatchBuildPage, matchers.SelectControl, ref matchEnd, this.firstWindow, null))
			{
				end = matchEnd;

				// A matchEnd of 0 counts as no match, even when OrderContext returned true.
				if (matchEnd != 0 && OrderContext(context, matchers, lookahead, lookaheadCount, matchEnd, ref end))
				{
					// The backtrack check starts from ViewAspect and sets start to where it
					// stopped. The range start..end then goes to CopyXmlFile on failure or to
					// ClearConnection on success.
					int start = context.CleanBuilder.ViewAspect;

					if (!this.SelectControl(context, matchers, backtrack, backtrackCount, ref start))
					{
						context.CleanBuilder.CopyXmlFile(start, end);
						return false;
					}

					context.CleanBuilder.ClearConnection(start, end);

					CleanBuilder(context, inputCount + 1, this.firstWindow, lookupRecords, matchEnd);

					return true;
				}
			}

			context.CleanBuilder.AddAssembly(context.CleanBuilder.DisablePackage, end);
			return false;
		}

		protected virtual DriveTree.ActionTable ProcessAssistant()
		{
			return null;
		}

		protected virtual DriveTree.ActionTable PublishComponent()
		{
			return null;
		}

		protected virtual DriveTree.ActionTable BatchBuildPage()
		{
			return null;
		}

		/// <summary>
		/// Starts the iterator at matchEnd - 1 and steps once for each lookahead entry. end becomes
		/// one past the last lookahead glyph, or the unsafeTo position reported by a failed step.
		/// </summary>
		protected bool OrderContext(RegistryEventArgs context, TemplateCollection matchers, int[] lookahead, int lookaheadCount, int matchEnd, ref int end)
		{
			ToolboxTree iterator = context.ReduceNode;

			iterator.DeployOutline((matchEnd - 1));
			iterator.SelectControl(matchers.PrintDisk, matchers.DeployOutline);

			iterator.PrintDisk(lookahead, 0);

			int[] unsafeTo = new int[1];

			for (int i = 0; i < lookaheadCount; i++)
			{
				if (!iterator.UpdateWindow(unsafeTo))
				{
					end = unsafeTo[0];
					return false;
				}
			}

			end = iterator.PublishComponent + 1;

			return true;
		}

		/// <summary>
		/// Starts from RebuildOptions and steps back once for each backtrack entry, using the
		/// backtrack matchers. start becomes the position reached, or unsafeFrom on failure.
		/// </summary>
		protected virtual bool SelectControl(RegistryEventArgs context, TemplateCollection matchers, int[] backtrack, int backtrackCount, ref int start)
		{
			ToolboxTree iterator = context.ReduceNode;

			iterator.DeployOutline(context.CleanBuilder.RebuildOptions);
			iterator.SelectControl(matchers.ProcessAssistant, matchers.PublishComponent);

			iterator.PrintDisk(backtrack, 0);

			int[] unsafeFrom = new int[1];

			for (int i = 0; i < backtrackCount; i++)
			{
				if (!iterator.UncheckGroup(unsafeFrom))
				{
					start = unsafeFrom[0];
					return false;
				}
			}

			start = iterator.PublishComponent;

			return true;
		}

		/// <summary>
		/// Runs the records in lookupRecords, read as pairs of a sequence index and a value for
		/// ToggleActivator, each masked to 16 bits. Whenever a record changes the buffer length, it
		/// keeps matchPositions in step.
		/// </summary>
		internal static void CleanBuilder(RegistryEventArgs context, int count, int[] matchPositions, int[] lookupRecords, int matchEnd)
		{
			BuilderStream buffer = context.CleanBuilder;

			// Moves positions into output coordinates. With RebuildOptions 10 and DisablePackage
			// 12, delta is -2: positions 12, 13 and 15 become 10, 11 and 13, and end is 10 +
			// matchEnd - 12.
			int outLength = buffer.RebuildOptions;
			int end = outLength + matchEnd - buffer.DisablePackage;
			int delta = outLength - buffer.DisablePackage;

			for (int j = 0; j < count; j++)
			{
				matchPositions[j] += delta;
			}

			for (int r = 0; r < lookupRecords.Length; r += 2)
			{
				int sequenceIndex = lookupRecords[r] & 65535;

				if (sequenceIndex < count)
				{
					// lengthDelta below is the change in RebuildOptions + ProcessRegistry across
					// the ToggleActivator call.
					int originalLength = buffer.RebuildOptions + buffer.ProcessRegistry;

					if (matchPositions[sequenceIndex] < originalLength)
					{
						// If FormatDrive returns false for the recorded position, the remaining
						// records are skipped.
						if (!buffer.FormatDrive(matchPositions[sequenceIndex]))
						{
							break;
						}

						if (context.ToggleActivator(lookupRecords[r + 1] & 65535))
						{
							int lengthDelta = buffer.RebuildOptions + buffer.ProcessRegistry - originalLength;

							if (lengthDelta != 0)
							{
								end += lengthDelta;

								// end never falls before the position just processed; any excess
								// is added to lengthDelta instead.
								if (end < matchPositions[sequenceIndex])
								{
									lengthDelta += matchPositions[sequenceIndex] - end;
									end = matchPositions[sequenceIndex];
								}

								int next = sequenceIndex + 1;

								if (lengthDelta > 0)
								{
									// Growth that would take count past the 64 slots stops all
									// further records.
									if (lengthDelta + count > 64)
									{
										break;
									}
								}
								else
								{
									// Shrinkage is clamped to the number of entries after
									// sequenceIndex, and next moves so the copy starts after the
									// removed slots.
									lengthDelta = System.Math.Max(lengthDelta, next - count);
									next -= lengthDelta;
								}

								// Example: count 4, sequenceIndex 1, lengthDelta 2. Entries 2..3
								// move to 4..5 and count becomes 6. Slots 2..3 then get
								// consecutive positions after slot 1, and slots 4..5 are shifted
								// by 2.
								Array.Copy(matchPositions, next, matchPositions, next + lengthDelta, count - next);

								next += lengthDelta;
								count += lengthDelta;

								for (int p = sequenceIndex + 1; p < next; p++)
								{
									matchPositions[p] = matchPositions[p - 1] + 1;
								}

								for (; next < count; next++)
								{
									matchPositions[next] += lengthDelta;
								}
							}
						}
					}
				}
			}

			// The buffer is finally given the adjusted end through FormatDrive.
			buffer.FormatDrive(end);
		}

		/// <summary>
		/// Tests a glyph against coverages[value]. CopyAddin exposes the identity array 0..n-1, so
		/// sequence position i is checked against coverage i.
		/// </summary>
		internal class FileInvoker : DriveTree.ActionTable
		{
			StubEditor[] coverages;

			int[] indices;

			internal FileInvoker(StubEditor[] coverages)
			{
				this.coverages = coverages;

				this.indices = new int[coverages.Length];

				for (int i = 0; i < this.indices.Length; i++)
				{
					this.indices[i] = i;
				}
			}

			internal int[] CopyAddin
			{
				get
				{
					return this.indices;
				}
			}

			internal override bool SortAddin(StreamContext glyph, int value, object data)
			{
				return this.coverages[value].CloneTextFile(glyph.ListCondition);
			}
		}

		internal class BookmarkSettings : DriveTree.ActionTable
		{
			internal BookmarkSettings()
			{
			}

			/// <summary>
			/// data must be a MenuService. The test passes when its CloneActivator result for the
			/// glyph equals value.
			/// </summary>
			internal override bool SortAddin(StreamContext glyph, int value, object data)
			{
				return ((MenuService)data).CloneActivator(glyph.ListCondition) == value;
			}
		}
	}
}
