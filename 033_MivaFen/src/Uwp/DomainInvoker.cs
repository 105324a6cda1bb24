/*
 * Shared rule matching. IncreaseXmlFile picks the subclass for the subtable's format (1, 2 or 3,
 * otherwise null), and subclasses call CopyDevice with a rule's input, backtrack and lookahead
 * sequences. CopyDevice matches the input run into the handler array, checks lookahead after it
 * and backtrack before it with the context's MenuStack iterator, and then EnableControl applies
 * the lookup records at the matched positions.
 */
namespace MivaFen.Uwp
{
	class DomainInvoker : MenuItemProvider
	{
		/// <summary>
		/// Buffer positions of the matched input items, filled by FormatMemory and shifted by
		/// EnableControl; its 64 slots cap how far a match can grow.
		/// </summary>
		protected int[] handler = new int[64];

		public DomainInvoker()
		{
		}

		internal static DomainInvoker IncreaseXmlFile(ProjectStream subtable)
		{
			DomainInvoker rule = null;
			switch (subtable.QuoteFile)
			{
			case 1:
				rule = new PageHelper((DeploymentFactory)subtable);
				break;
			case 2:
				rule = new GroupEventArgs((ContextList)subtable);
				break;
			case 3:
				rule = new DeploymentStream((DriveToken)subtable);
				break;
			}
			return rule;
		}

		/// <summary>
		/// Matching happens only when the context's ViewSelection is false, or when there is
		/// neither backtrack nor lookahead; otherwise false is returned without trying.
		/// </summary>
		protected bool InsertActivity(DialogSite context, int inputCount, int[] input, int inputOffset, int backtrackCount, int lookaheadCount, int[] lookupRecords, ReferenceService matchers)
		{
			if (context.ViewSelection ? backtrackCount == 0 && lookaheadCount == 0 : true)
			{
				return DatabaseFactory.CopyDevice(context, inputCount, input, inputOffset, matchers.PrintActivity, matchers.ViewSelection);
			}
			return false;
		}

		protected bool CopyDevice(DiskTree context, int inputCount, int[] input, int inputOffset, int[] backtrack, int backtrackCount, int[] lookahead, int lookaheadCount, int[] lookupRecords, ReferenceService matchers)
		{
			int endIndex = context.EnableControl.LoadActivity;
			int matchEnd = 0;
			// endIndex starts at LoadActivity and becomes matchEnd after an input match; a
			// matchEnd of 0, or a failed input or lookahead step, sends the range up to endIndex
			// to ReplaceToolbar.
			if (!DatabaseFactory.FormatMemory(context, inputCount, input, inputOffset, matchers.PrintActivity, matchers.ViewSelection, ref matchEnd, this.handler, null) || ((endIndex = matchEnd) == 0 || !FormatMemory(context, matchers, lookahead, lookaheadCount, matchEnd, ref endIndex)))
			{
				context.EnableControl.ReplaceToolbar(context.EnableControl.LoadActivity, endIndex);
				return false;
			}
			int startIndex = context.EnableControl.PublishTemplate;
			// Backtrack is checked last; on failure the range from where it stopped to endIndex
			// goes to TestConfig.
			if (!ViewSelection(context, matchers, backtrack, backtrackCount, ref startIndex))
			{
				context.EnableControl.TestConfig(startIndex, endIndex);
				return false;
			}
			context.EnableControl.ExitPackage(startIndex, endIndex);
			EnableControl(context, inputCount + 1, this.handler, lookupRecords, matchEnd);
			return true;
		}

		protected virtual DatabaseFactory.ComponentHelper PublishFile()
		{
			return null;
		}

		protected virtual DatabaseFactory.ComponentHelper ShowCommand()
		{
			return null;
		}

		protected virtual DatabaseFactory.ComponentHelper PrintActivity()
		{
			return null;
		}

		protected bool FormatMemory(DiskTree context, ReferenceService matchers, int[] lookahead, int count, int start, ref int endIndex)
		{
			MenuStack iterator = context.ClearBitmap;
			iterator.ProcessCondition(start - 1);
			iterator.ViewSelection(matchers.CopyAction, matchers.ProcessCondition);
			iterator.CopyAction(lookahead, 0);
			int[] position = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!iterator.IncreaseXmlFile(position))
				{
					endIndex = position[0];
					return false;
				}
			}
			endIndex = iterator.ShowCommand + 1;
			return true;
		}

		protected virtual bool ViewSelection(DiskTree context, ReferenceService matchers, int[] backtrack, int count, ref int startIndex)
		{
			MenuStack iterator = context.ClearBitmap;
			iterator.ProcessCondition(context.EnableControl.TestForm);
			iterator.ViewSelection(matchers.PublishFile, matchers.ShowCommand);
			iterator.CopyAction(backtrack, 0);
			int[] position = new int[1];
			for (int i = 0; i < count; i++)
			{
				if (!iterator.InsertActivity(position))
				{
					startIndex = position[0];
					return false;
				}
			}
			startIndex = iterator.ShowCommand;
			return true;
		}

		internal static void EnableControl(DiskTree context, int count, int[] positions, int[] lookupRecords, int matchEnd)
		{
			DialogList buffer = context.EnableControl;
			int outLength = buffer.TestForm;
			// delta moves positions from input to output coordinates: TestForm 10 and LoadActivity
			// 4 give delta 6, and matchEnd 7 gives end 13.
			int end = outLength + matchEnd - buffer.LoadActivity;
			int delta = outLength - buffer.LoadActivity;
			for (int i = 0; i < count; i++)
			{
				positions[i] += delta;
			}
			for (int r = 0; r < lookupRecords.Length; r += 2)
			{
				// Records come in pairs: the low 16 bits of the first are an index into positions,
				// and those of the second go to EditDisk; indexes at or past count are skipped.
				int index = lookupRecords[r] & 65535;
				if (index < count)
				{
					int originalLength = buffer.TestForm + buffer.FreeSymbol;
					if (positions[index] < originalLength)
					{
						if (!buffer.AttachSelection(positions[index]))
						{
							break;
						}
						if (context.EditDisk(lookupRecords[r + 1] & 65535))
						{
							// change is how far TestForm + FreeSymbol moved during the nested
							// lookup.
							int change = buffer.TestForm + buffer.FreeSymbol - originalLength;
							if (change != 0)
							{
								end += change;
								if (end < positions[index])
								{
									change += positions[index] - end;
									end = positions[index];
								}
								int next = index + 1;
								if (change > 0)
								{
									// Growth past the 64 slots of positions stops all further
									// records.
									if (change + count > 64)
									{
										break;
									}
								}
								else
								{
									// Shrinking removes at most the count - next entries after
									// index; next moves right by the removed amount so the tail is
									// copied left over them.
									change = System.Math.Max(change, next - count);
									next -= change;
								}
								if (change < 0)
								{
									for (int j = 0; j < count - next; j++)
									{
										positions[next + change + j] = positions[next + j];
									}
								}
								else
								{
									for (int j = count - next - 1; j >= 0; j--)
									{
										positions[next + change + j] = positions[next + j];
									}
								}
								next += change;
								count += change;
								// New slots after index get consecutive positions, and later
								// entries shift by change.
								for (int k = index + 1; k < next; k++)
								{
									positions[k] = positions[k - 1] + 1;
								}
								for (; next < count; next++)
								{
									positions[next] += change;
								}
							}
						}
					}
				}
			}
			buffer.AttachSelection(end);
		}

		internal class MethodToken : DatabaseFactory.ComponentHelper
		{
			NetworkFactory[] coverages;

			int[] indices;

			internal MethodToken(NetworkFactory[] coverages)
			{
				this.coverages = coverages;
				indices = new int[coverages.Length];
				for (int i = 0; i < indices.Length; i++)
				{
					indices[i] = i;
				}
			}

			internal int[] CheckLine
			{
				get
				{
					return indices;
				}
			}

			/// <summary>
			/// value is an index into coverages; the item matches when that coverage accepts its
			/// DeleteGroup.
			/// </summary>
			internal override bool ResolveSymbol(DatabaseManager info, int value, object data)
			{
				return this.coverages[value].EditDatabase(info.DeleteGroup);
			}
		}

		internal class AddinList : DatabaseFactory.ComponentHelper
		{
			internal AddinList()
			{
			}

			internal override bool ResolveSymbol(DatabaseManager info, int value, object data)
			{
				return ((EmulatorSerializer)data).DeleteProcess(info.DeleteGroup) == value;
			}
		}

		enum DeviceDictionary
		{
			Glyphs,
			Classes,
			Coverages,
		}
	}
}
