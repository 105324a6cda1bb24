/*
 * Steps a cursor, m_index, through the entries of the reader's table directory and sorts each
 * entry into a match, a failure or a skip, as judged by an ActivatorCollection. GenerateToolbar
 * must run first: it binds the reader and sets up a fresh collection. IncreaseSelection and
 * ConnectMemory then move m_index forwards or backwards. An optional selector array, read at the
 * cursor m_rangeShift, supplies one value per decision, and the cursor moves on each match.
 */
using System;

namespace MivaFen.Win
{
	internal class ConditionConverter
	{
		private ResourceResolver m_fontFileReader;
		private ActivatorCollection m_idxTable;
		/// <summary>
		/// When this is null there are no selectors: ChangePlugin yields 0, and EditDatabase and
		/// DisposeSymbol leave m_rangeShift alone.
		/// </summary>
		private int[] m_entrySelectors;
		private int m_rangeShift;
		private int m_end;
		private int m_index;

		public ConditionConverter() { }

		internal void GenerateToolbar(ResourceResolver fontFileReader, bool format12)
		{
			m_fontFileReader = fontFileReader;
			// m_end is the directory's SortControl, and it sets the upper bound of the forward
			// scan in IncreaseSelection.
			m_end = m_fontFileReader.DisposeSymbol.SortControl;
			m_entrySelectors = null;

			m_idxTable = new ActivatorCollection();
			m_idxTable.OrderEditor(null, null);
			m_idxTable.BatchBuildDatabase(m_fontFileReader.SortControl);

			m_idxTable.FindComponent(m_fontFileReader.EnableTemplate == 1 || (format12 && m_fontFileReader.ListComponent));
			m_idxTable.ReduceGroup(format12 || m_fontFileReader.AttachSolution);
			m_idxTable.OpenRegistry(format12 ? -1 :
				m_fontFileReader.AttachStream);
			m_idxTable.DisconnectFile(m_fontFileReader.EnableTemplate == 0 && m_fontFileReader.ReplaceStream);
			m_idxTable.AllocatePartition(0);
		}

		internal int FindTemplate => m_index;

		internal void SelectDisk(int step)
		{
			m_idxTable.BatchBuildDatabase(step);
		}

		internal void FindComponent(ActivatorCollection.SolutionQueue searchRanges, object entrySelectors)
		{
			m_idxTable.OrderEditor(searchRanges, entrySelectors);
		}

		internal void ReduceGroup(int[] entrySelectors, int value)
		{
			m_entrySelectors = entrySelectors;
			m_rangeShift = value;
		}

		internal void BatchBuildDatabase(int index)
		{
			m_index = index;
			m_end = m_fontFileReader.DisposeSymbol.SortControl;

			// A byte from QuoteDeployment is passed only when index equals the directory's
			// EnableTemplate; every other index passes 0.
			m_idxTable.AllocatePartition(index == m_fontFileReader.DisposeSymbol.EnableTemplate ? m_fontFileReader.DisposeSymbol.QuoteDeployment().DisposeSymbol : (byte)0);
		}

		internal void OpenRegistry(int index)
		{
			m_index = index;
		}

		internal void DisconnectFile()
		{
			DisposeSymbol();
		}

		internal ActivatorCollection.DeploymentContext AllocatePartition(OutlineDesigner i_char)
		{
			return m_idxTable.ConnectMemory(m_fontFileReader, i_char);
		}

		/// <summary>
		/// The first result of type lastPath gives NextChar without a second call. A result of Ok
		/// needs IncreaseSelection to return lastPath, or wrapperCount with a zero context. Any
		/// other zero context gives Fail, and the rest give NextChar.
		/// </summary>
		internal ReferenceDesigner OrderEditor(OutlineDesigner i_char)
		{
			ActivatorCollection.DeploymentContext c = m_idxTable.ConnectMemory(m_fontFileReader, i_char);

			if (c == ActivatorCollection.DeploymentContext.lastPath)
				return ReferenceDesigner.NextChar;

			ActivatorCollection.GroupSerializer rb = m_idxTable.IncreaseSelection(i_char, ChangePlugin());
			if (rb == ActivatorCollection.GroupSerializer.lastPath || (rb == ActivatorCollection.GroupSerializer.wrapperCount && c == 0))
				return ReferenceDesigner.Ok;

			if (c == 0)
				return ReferenceDesigner.Fail;

			return ReferenceDesigner.NextChar;
		}

		/// <summary>
		/// Example: with m_index 2 and m_end 5, entries 3 and 4 are tried. A Fail at 3 writes 4
		/// into position, and a scan that reaches no decision writes 5.
		/// </summary>
		internal bool IncreaseSelection(int[] position)
		{
			int bound = m_end - 1;

			while (m_index < bound)
			{
				++m_index;

				switch (OrderEditor(m_fontFileReader.DisposeSymbol.AttachStream[m_index]))
				{
					case ReferenceDesigner.Ok:
						EditDatabase();

						return true;

					case ReferenceDesigner.Fail:
						if (position != null)
							position[0] = m_index + 1;

						return false;

					default:
						continue;
				}
			}

			if (position != null)
				position[0] = m_end;

			return false;
		}
		/// <summary>
		/// This scans AttachSolution downwards from m_index-1 to 0. A Fail at 3 writes 2, and a
		/// Fail at 0 writes 0 because Math.Max clamps it. Running out of entries writes 0.
		/// </summary>
		internal bool ConnectMemory(int[] position)
		{
			int bound = 0;
			while (m_index > bound)
			{
				--m_index;

				switch (OrderEditor(m_fontFileReader.DisposeSymbol.AttachSolution[m_index]))
				{
					case ReferenceDesigner.Ok:
						EditDatabase();

						return true;

					case ReferenceDesigner.Fail:
						if (position != null)
							position[0] = Math.Max(1, m_index) - 1;

						return false;

					default:
						continue;
				}
			}


			if (position != null)
				position[0] = 0;

			return false;
		}

		internal int ChangePlugin()
		{
			// There is no bounds check here, so the caller must keep m_rangeShift inside the array
			// given to ReduceGroup.
			return (m_entrySelectors == null ? 0 : m_entrySelectors[m_rangeShift]);
		}

		internal void EditDatabase()
		{
			if (m_entrySelectors != null)
				++m_rangeShift;
		}

		/// <summary>
		/// Undoes one EditDatabase step; DisconnectFile uses it to back out one accepted entry.
		/// </summary>
		internal void DisposeSymbol()
		{
			if (m_entrySelectors != null)
				--m_rangeShift;
		}

		internal enum ReferenceDesigner
		{
			Ok, Fail, NextChar
		}
	}
}
