/*
 * Matches a context rule around the current item and, when it matches, applies the records tied to
 * the matched positions. SearchActivity first runs PaneList.IncreaseTextFile over the input, then
 * IncreaseTextFile forward from the end of the input and RemoveDirectory from the buffer's
 * DisconnectPlugin, all through the shared ListAddin layout. It then passes the positions held in
 * versionSet to SaveProcess. ExtractDeployment picks the subclass from ShowCommand.
 * FunctionFactory and RegistryStack are the two PageConverter checks the layout can use.
 */
using System;
using MivaFen;

namespace MivaFen.Xamarin.iOS
{
	class ConnectionSettings : OutlineTree
	{
		/// <summary>
		/// Position array shared by PaneList.IncreaseTextFile and SaveProcess; SaveProcess stops
		/// growing the position count once it would pass these 64 slots.
		/// </summary>
		protected int[] versionSet;

		public ConnectionSettings ()
		: base ()
		{
			versionSet = new int [64];

			return;
		}

		private enum ServerDesigner
		{
			activeValues,
			urlDisposed,
			keywordsMap
		}

		/// <summary>
		/// Any ShowCommand other than 1, 2 or 3 yields null; the cast through object lets one
		/// argument be taken as the concrete type each case needs.
		/// </summary>
		internal static ConnectionSettings ExtractDeployment (DeploymentType activeValues)
		{
			ConnectionSettings result = null;
			switch (activeValues.ShowCommand)
			{
				case 1:
					result = new DiskDictionary ((PackageManager)(object)activeValues);
					break;
				case 2:
					result = new PartitionToken ((VectorDictionary)(object)activeValues);
					break;
				case 3:
					result = new RegistryEventArgs ((Toolbox)(object)activeValues);
					break;
			}
			return result;
		}

		protected bool CheckTextFile (PaneQueue activeValues, int urlDisposed, int[] keywordsMap, int versionSet, int valuesLength, int nextData, int[] variable, WindowToken handlerInstance)
		{
			// Matching is delegated only when the RemoveDirectory flag is off or both valuesLength
			// and nextData are zero; otherwise the result is false.
			if (!activeValues.RemoveDirectory || (valuesLength == 0 && nextData == 0))
			{
				return PaneList.SearchActivity (activeValues, urlDisposed, keywordsMap, versionSet, handlerInstance.OpenContext, handlerInstance.RemoveDirectory);
			}
			return false;
		}

		protected bool SearchActivity (IconEventArgs activeValues, int urlDisposed, int[] keywordsMap, int versionSet, int[] valuesLength, int nextData, int[] variable, int handlerInstance, int[] namesSet, WindowToken lastUrl)
		{
			int endIndex;
			int matchLength;
			endIndex = activeValues.BatchBuildEditor.AllocateTreeNode;
			matchLength = 0;
			// On success matchLength holds the end of the input run, and this.versionSet has been
			// filled for SaveProcess.
			if (PaneList.IncreaseTextFile (activeValues, urlDisposed, keywordsMap, versionSet, lastUrl.OpenContext, lastUrl.RemoveDirectory, ref matchLength, this.versionSet, null))
			{
				endIndex = matchLength;
				// The forward scan starts at matchLength and moves endIndex to one past its last
				// match, or to the failing position.
				if (matchLength != 0 && IncreaseTextFile (activeValues, lastUrl, variable, handlerInstance, matchLength, ref endIndex))
				{
					DriveResolver buffer = activeValues.BatchBuildEditor;
					int startIndex = buffer.GeneratePlugin;
					if (RemoveDirectory (activeValues, lastUrl, valuesLength, nextData, ref startIndex))
					{
						buffer.IncreaseMenu (startIndex, endIndex);
						// urlDisposed is one less than the input count, so +1 gives the number of
						// positions SaveProcess adjusts.
						SaveProcess (activeValues, urlDisposed + 1, this.versionSet, namesSet, matchLength);
						return true;
					}
					activeValues.BatchBuildEditor.JoinRegistry (startIndex, endIndex);
					return false;
				}
			}
			activeValues.BatchBuildEditor.ExitView (activeValues.BatchBuildEditor.AllocateTreeNode, endIndex);
			return false;
		}

		protected virtual PaneList.PageConverter OpenPlugin ()
		{
			return null;
		}

		protected virtual PaneList.PageConverter ReplaceToolbar ()
		{
			return null;
		}

		protected virtual PaneList.PageConverter OpenContext ()
		{
			return null;
		}

		protected bool IncreaseTextFile (IconEventArgs activeValues, WindowToken urlDisposed, int[] keywordsMap, int versionSet, int valuesLength, ref int nextData)
		{
			PaneLayout layout;
			int[] unmatched;
			int index;
			layout = activeValues.ListAddin;
			// The layout is placed at valuesLength - 1 and given the matcher pair and values
			// array; each pass asks for one more match, versionSet times, so a count of zero
			// succeeds at once.
			layout.FindXmlFile (valuesLength - 1);
			layout.RemoveDirectory (urlDisposed.ShowActivity, urlDisposed.FindXmlFile);
			layout.ShowActivity (keywordsMap, 0);
			unmatched = new int[1];
			for (index = 0; index < versionSet; ++index)
			{
				if (layout.ExtractDeployment (unmatched))
				{
					continue;
				}

				nextData = unmatched[0];
				return false;
			}
			nextData = layout.ReplaceToolbar + 1;
			return true;
		}

		protected virtual bool RemoveDirectory (IconEventArgs activeValues, WindowToken urlDisposed, int[] keywordsMap, int versionSet, ref int valuesLength)
		{
			PaneLayout layout;
			int index;
			layout = activeValues.ListAddin;
			// Same steps as IncreaseTextFile, but starting at DisconnectPlugin and using
			// CheckTextFile; success stores ReplaceToolbar without the +1.
			layout.FindXmlFile (activeValues.BatchBuildEditor.DisconnectPlugin);
			layout.RemoveDirectory (urlDisposed.OpenPlugin, urlDisposed.ReplaceToolbar);
			layout.ShowActivity (keywordsMap, 0);
			int[] unmatched = new int[1];
			for (index = 0; index < versionSet; index++)
			{
				if (!layout.CheckTextFile (unmatched))
				{
					valuesLength = unmatched[0];
					return false;
				}
			}

			valuesLength = layout.ReplaceToolbar;
			return true;
		}

		/// <summary>
		/// Moves the urlDisposed stored positions by shift = DisconnectPlugin - AllocateTreeNode.
		/// Then, for each record pair, the low 16 bits of the first word pick a stored position and
		/// the low 16 bits of the second go to DisposeImage. Example: AllocateTreeNode 5,
		/// DisconnectPlugin 3 and valuesLength 8 give a shift of -2 and an end of 6.
		/// </summary>
		internal static void SaveProcess (IconEventArgs activeValues, int urlDisposed, int[] keywordsMap, int[] versionSet, int valuesLength)
		{
			DriveResolver buffer;
			int start;
			int end;
			int shift;
			buffer = activeValues.BatchBuildEditor;
			start = buffer.DisconnectPlugin;
			end = start + valuesLength - buffer.AllocateTreeNode;
			shift = start - buffer.AllocateTreeNode;

			for (int index = 0; index < urlDisposed; index++)
			{
				keywordsMap[index] += shift;
			}

			for (int record = 0; record < versionSet.Length; record += 2)
			{
				int matchIndex = versionSet[record] & 65535;
				if (matchIndex >= urlDisposed)
				{
					continue;
				}

				/// <summary>
				/// This is the length before the record runs; a stored position at or past it is
				/// skipped.
				/// </summary>
				int originalLength = buffer.DisconnectPlugin + buffer.TestDrive;
				if (keywordsMap[matchIndex] >= originalLength)
				{
					continue;
				}

				if (!buffer.ReplaceTextFile (keywordsMap[matchIndex]))
				{
					break;
				}
				if (!activeValues.DisposeImage (versionSet[record + 1] & 65535))
				{
					continue;
				}

				int delta = buffer.DisconnectPlugin + buffer.TestDrive - originalLength;
				if (delta == 0)
				{
					continue;
				}

				end += delta;
				/// <summary>
				/// end may not fall before the record's own position; when it would, delta grows by
				/// the gap and end is set to that position.
				/// </summary>
				if (end < keywordsMap[matchIndex])
				{
					delta += keywordsMap[matchIndex] - end;
					end = keywordsMap[matchIndex];
				}
				int next = matchIndex + 1;
				if (delta > 0)
				{
					// Growth that would take the count past the 64 slots stops the loop.
					if (delta + urlDisposed > 64)
					{
						break;
					}
				}
				else
				{
					// Shrinking removes at most the entries after matchIndex, so delta is floored
					// at next - urlDisposed (count 3 and matchIndex 0 give -2).
					delta = Math.Max (delta, next - urlDisposed);
					next -= delta;
				}
				/// <summary>
				/// Growing copies the tail from the back and shrinking copies it from the front, so
				/// no entry is overwritten before it is read. Example: positions [10,11,12] with
				/// matchIndex 0 and delta +2 end as [10,11,12,13,14].
				/// </summary>
				if (delta > 0)
				{
					for (int offset = urlDisposed - next - 1; offset >= 0; offset--)
					{
						keywordsMap[next + delta + offset] = keywordsMap[next + offset];
					}
				}
				else
				{
					for (int offset = 0; offset < urlDisposed - next; offset++)
					{
						keywordsMap[next + delta + offset] = keywordsMap[next + offset];
					}
				}
				next += delta;
				urlDisposed += delta;
				for (int slot = matchIndex + 1; slot < next; slot++)
				{
					keywordsMap[slot] = keywordsMap[slot - 1] + 1;
				}
				for (; next < urlDisposed; next++)
				{
					keywordsMap[next] += delta;
				}
			}
			buffer.ReplaceTextFile (end);
			return;
		}

		internal class FunctionFactory : PaneList.PageConverter
		{
			private NetworkService[] activeValues;
			/// <summary>
			/// Identity indices 0..n-1, exposed by CopyPackage, so position i is checked against
			/// service i.
			/// </summary>
			private int[] urlDisposed;

			internal FunctionFactory (NetworkService[] activeValues)
			: base ()
			{
				int index;
				this.activeValues = activeValues;
				urlDisposed = new int[activeValues.Length];
				for (index = 0; index < urlDisposed.Length; index++)
				{
					urlDisposed[index] = index;
				}
				return;
			}

			internal int[] CopyPackage
			{
					get
					{
						return urlDisposed;
					}
			}

			internal override bool CheckVector (FileProvider activeValues, int urlDisposed, object keywordsMap)
			{
				return this.activeValues[urlDisposed].DisconnectEmulator (activeValues.EditIcon);
			}
		}

		internal class RegistryStack : PaneList.PageConverter
		{
			internal RegistryStack ()
			: base ()
			{
				return;
			}

			internal override bool CheckVector (FileProvider activeValues, int urlDisposed, object keywordsMap)
			{
				// keywordsMap must be a RegistryDesigner; the check passes when its value for the
				// EditIcon equals urlDisposed.
				return (((RegistryDesigner)keywordsMap).ToggleNetwork (activeValues.EditIcon)) == urlDisposed;
			}
		}
	}
}
