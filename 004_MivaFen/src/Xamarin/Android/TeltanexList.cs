/*
 * Parses an offset-based table from a stream and uses it to rewrite a sequence of 16-bit codes by
 * context-matched rules. AddFunction reads four offsets and an array of rule-set offsets, all
 * measured from the table start, and follows each nonzero offset to build an EditorTree, three
 * StoreFactory class maps and a jagged array of PluginEventArgs rules. DeleteMemory walks the
 * codes left to right, picks a rule set by class for codes the EditorTree accepts, and tests
 * input, backtrack and lookahead classes. A full match emits codes mapped through lookups and
 * skips the consumed input; otherwise the code is copied unchanged.
 */
using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen;

namespace MivaFen.Xamarin.Android
{
	internal class TeltanexList : PackageEditor
	{
		private EditorTree urlCollection;
		private StoreFactory syncObjectCache;
		private StoreFactory timerHeader;
		private StoreFactory activeLine;
		private PluginEventArgs[][] handlerInitialized;

		internal TeltanexList()
		{
		}

		#region Configuration
		internal EditorTree RemoveActivator
		{
			get { return urlCollection; }
		}

		internal StoreFactory ReduceQueue
		{
			get { return syncObjectCache; }
		}

		internal StoreFactory SelectPath
		{
			get { return timerHeader; }
		}

		internal StoreFactory TestDatabase
		{
			get { return activeLine; }
		}

		internal PluginEventArgs[][] ConnectDockingPane
		{
			get { return handlerInitialized; }
		}
		#endregion Configuration

		#region Static Methods
		internal static TeltanexList AddFunction(Stream keywordsInstance)
		{
			long tableStart = keywordsInstance.Position;
			TeltanexList layoutTable = new TeltanexList();

			// Header fields are read in stream order, and the first is stored in the inherited
			// childWindow. A zero offset below means that part is absent, so its field stays null.
			layoutTable.childWindow = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort scriptListOffset = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort featureListOffset = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort lookupListOffset = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort featureVariationsOffset = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort setCount = ChangePartition(keywordsInstance, ref layoutTable.isValid);
			ushort[] setOffsets = new ushort[setCount];
			// Fills setOffsets with setCount values; when setCount is 0 the array is empty and no
			// rule sets are parsed.
			FormatAssistant(keywordsInstance, setOffsets, ref layoutTable.isValid);

			#region Called Once
			if (scriptListOffset > 0)
			{
				keywordsInstance.Seek(tableStart + scriptListOffset, SeekOrigin.Begin);
				layoutTable.urlCollection = EditorTree.CleanConfig(keywordsInstance);
			}

			if (featureListOffset > 0)
			{
				long clientsTable = keywordsInstance.Seek(tableStart + featureListOffset, SeekOrigin.Begin);
				layoutTable.syncObjectCache = StoreFactory.CleanConfig(keywordsInstance);
			}

			if (lookupListOffset > 0)
			{
				keywordsInstance.Seek(tableStart + lookupListOffset, SeekOrigin.Begin);
				layoutTable.timerHeader = StoreFactory.CleanConfig(keywordsInstance);
			}

			if (featureVariationsOffset > 0)
			{
				long filtersTable = keywordsInstance.Seek(tableStart + featureVariationsOffset, SeekOrigin.Begin);
				layoutTable.activeLine = StoreFactory.CleanConfig(keywordsInstance);
			}
			#endregion Called Once

			#region Called repeatedly
			ushort lookupCount;
			// One slot per set offset. Slots whose offset is 0 stay null, which DeleteMemory
			// checks before using a set.
			layoutTable.handlerInitialized = new PluginEventArgs[setCount][];
			for (int i = 0; i < setCount; ++i)
			{
				if (setOffsets[i] != 0)
				{
					long recordTable = keywordsInstance.Seek(tableStart + setOffsets[i], SeekOrigin.Begin);

					lookupCount = ChangePartition(keywordsInstance, ref layoutTable.isValid);
					// Rule offsets are relative to the start of their rule set, not the table,
					// hence the sum tableStart + setOffsets[i] + lookupOffset[j] below.
					ushort[] lookupOffset = new ushort[lookupCount];
					FormatAssistant(keywordsInstance, lookupOffset, ref layoutTable.isValid);

					layoutTable.handlerInitialized[i] = new PluginEventArgs[lookupCount];
					for (int j = 0; j < lookupCount; ++j)
					{
						long defTable = keywordsInstance.Seek(tableStart + setOffsets[i] + lookupOffset[j], SeekOrigin.Begin);

						layoutTable.handlerInitialized[i][j] = PluginEventArgs.CleanConfig(keywordsInstance);
					}
				}
			}
			#endregion Called repeatedly

			return layoutTable;
		}
		#endregion Static Methods

		#region Methods
		/// <summary>
		/// Applies the chained contextual substitution rules to a sequence of glyph codes.
		/// </summary>
		/// <param name="keywordsInstance">Glyph codes.</param>
		/// <returns>The codes after applying substitution data.</returns>
		internal override ushort[] DeleteMemory(params ushort[] keywordsInstance)
		{
			List<ushort> buffersInfo = new List<ushort>(keywordsInstance.Length);

			for (int i = 0; i < keywordsInstance.Length; ++i)
			{
				bool bAlreadyAdded = false;
				// A result of -1 means the EditorTree does not accept the code, so no rule applies
				// and it is copied as is.
				int a1 = urlCollection.ConnectToolbar(keywordsInstance[i]);
				if (a1 != -1)
				{
					// The class from timerHeader indexes the rule sets; a class that is -1, out of
					// range, or points at a null set leaves the code unchanged.
					int s1 = timerHeader.EditRegistry(keywordsInstance[i]);
					if (s1 != -1 && s1 < handlerInitialized.Length && handlerInitialized[s1] != null)
					{
						foreach (PluginEventArgs gsuet in handlerInitialized[s1])
						{
							int j = 0;
							// Compares the classes of the codes after i with OrderPlugin. If the
							// input ends first, j stays short of the length and the rule fails.
							for (int k = i + 1; k < keywordsInstance.Length && j < gsuet.OrderPlugin.Length; ++j, ++k)
							{
								s1 = timerHeader.EditRegistry(keywordsInstance[k]);
								if (s1 != gsuet.OrderPlugin[j])
								{
									break;
								}
							}
							if (j == gsuet.OrderPlugin.Length)
							{
								j = 0;
								//Having a streng substring sequence match is not enough, need to back track to make sure the preceding glyph is an actual match
								for (int k = i - 1; k >= 0 && j < gsuet.RegisterSolution.Length; --k, ++j)
								{
									s1 = syncObjectCache.EditRegistry(keywordsInstance[k]);
									if (s1 != gsuet.RegisterSolution[j])
									{
										break;
									}
								}
								if (j == gsuet.RegisterSolution.Length)
								{
									j = 0;
									// Lookahead starts after the current code and its
									// OrderPlugin.Length followers. For example, with codes
									// [a,b,c,d], i = 1 and one entry in each list, c is the input
									// match, a the backtrack match, and d is checked at index 1 +
									// 1 + 1 = 3.
									for (int k = i + gsuet.OrderPlugin.Length + 1; k < keywordsInstance.Length && j < gsuet.GeneratePath.Length; ++j, ++k)
									{
										s1 = activeLine.EditRegistry(keywordsInstance[k]);
										if (s1 != gsuet.GeneratePath[j])
										{
											break;
										}
									}
									if (j == gsuet.GeneratePath.Length)
									{
										//a match was found, apply substitution
										//we now need to create the new ushorts
										int[] startIndxLookup = gsuet.ChangeAspect;
										// ChangeAspect holds flat (sequence index, lookup index)
										// pairs. Index 0 refers to the current glyph, and higher
										// indices refer to the input glyphs that follow it.
										for (j = 0; j < startIndxLookup.Length; j += 2)
										{
											// Only codes named by these pairs are emitted. Any
											// other code in the matched input window is dropped,
											// including the current one when index 0 is absent.
											int index = startIndxLookup[j];
											int lookup = startIndxLookup[j + 1];
											int keyword = keywordsInstance[i + index];
											// Each lookup index selects an entry from
											// JoinReference.ViewEmulator.HideSolution, which is
											// cast to NodeHelper to map the code.
											keyword = (ushort)(JoinReference.ViewEmulator.HideSolution[lookup] as NodeHelper).GenerateProject(keyword);
											buffersInfo.Add((ushort)keyword);
										}
										bAlreadyAdded = true;
										// Skips the matched input codes; together with the loop's
										// ++i, the example above resumes at d. The break stops
										// trying further rules for this position.
										i += gsuet.OrderPlugin.Length;
										break;
									}
								}
							}
						}
					}
				}
				if (!bAlreadyAdded)
				{
					// Codes with no matching rule pass through unchanged, so the output keeps
					// input order.
					buffersInfo.Add(keywordsInstance[i]);
				}
			}

			return buffersInfo.ToArray();
		}

		internal override bool EnableAspect(int keywordsInstance)
		{
			return urlCollection.EnableAspect(keywordsInstance);
		}

		public override string ToString()
		{
			return PluginStack.ListDevice(130471);
		}
		#endregion Methods
	}
}
