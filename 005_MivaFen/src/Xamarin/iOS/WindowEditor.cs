/*
 * Holds parallel arrays of values, positions, flags and items, one entry per element, and splits
 * them into runs. ReduceSolution walks the flags: each element with a non-zero flag becomes its
 * own one-element editor, and each stretch of zero-flag elements between them becomes one editor.
 * Slices copy the mode, and only the zero-flag runs also copy isSplit.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Xamarin.iOS
{
	internal class WindowEditor
	{
		private AddinEditor mode;
		private byte[] flags;
		private int[] values;
		private int[] positions;
		private DialogList[] items;
		private bool isSplit;

		/// <summary>
		/// Reads the first count entries of sources and items, so both must hold at least count
		/// elements.
		/// </summary>
		internal WindowEditor( ReferenceManager[] sources, DialogList[] items, int count )
		{
			this.mode = AddinEditor.idLength;
			positions = new int[count];
			this.values = new int[count];
			this.flags = new byte[count];
			for ( int i = 0; i < positions.Length; i++ )
			{
				this.values[i] = sources[i].ConnectCondition;
				positions[i] = sources[i].UncheckPane;
				this.flags[i] = sources[i].JoinContext;
			}
			this.items = new DialogList[count];
			Array.Copy( items, 0, this.items, 0, count );
		}

		/// <summary>
		/// Copies the slice from start through start + length - 1 of each array into new arrays of
		/// its own.
		/// </summary>
		internal WindowEditor( int[] values, int[] positions, byte[] flags, DialogList[] items, int start, int length )
		{
			this.mode = AddinEditor.idLength;
			this.values = new int[length];
			this.positions = new int[length];
			this.flags = new byte[length];
			Array.Copy( values, start, this.values, 0, length );
			Array.Copy( positions, start, this.positions, 0, length );
			Array.Copy( flags, start, this.flags, 0, length );
			this.items = new DialogList[length];
			Array.Copy( items, start, this.items, 0, length );
		}

		internal AddinEditor BatchBuildTreeNode
		{
			get
			{
				return mode;
			}
			set
			{
				mode = value;
			}
		}

		internal byte[] LoadComponent
		{
			get
			{
				return flags;
			}
		}

		internal int[] SortProcess
		{
			get
			{
				return values;
			}
		}

		internal int[] ExitOptions
		{
			get
			{
				return positions;
			}
		}

		internal DialogList[] QuoteSymbol
		{
			get
			{
				return items;
			}
		}

		/// <summary>
		/// Sums the SortProcess values of all items; an editor with no items gives 0.
		/// </summary>
		internal double SaveMenu
		{
			get
			{
				double visited = 0;
				for ( int i = 0; i < items.Length; i++ )
				{
					visited += items[i].SortProcess;
				}
				return visited;
			}
		}

		/// <summary>
		/// True only for a one-element editor whose flag is non-zero, which is the shape
		/// ReduceSolution gives flagged elements.
		/// </summary>
		internal bool TestTreeNode
		{
			get
			{
				return flags.Length == 1 && flags[0] != 0;
			}
		}

		internal bool NavigateView
		{
			get
			{
				return isSplit;
			}
			set
			{
				isSplit = value;
			}
		}

		/// <summary>
		/// Example: flags {0, 0, 1, 0} give three editors covering indexes 0-1, 2 and 3; an editor
		/// with no elements gives an empty list.
		/// </summary>
		internal List<WindowEditor> ReduceSolution()
		{
			var result = new List<WindowEditor>();
			WindowEditor visited;
			int start = 0;
			int length = 0;
			for ( int i = 0; i < positions.Length; i++ )
			{
				if ( flags[i] != 0 )
				{
					if ( length > 0 )
					{
						visited = new WindowEditor( values, positions, flags, items, start, length );
						visited.NavigateView = isSplit;
						visited.mode = mode;
						result.Add( visited );
						length = 0;
					}
					visited = new WindowEditor( values, positions, flags, items, i, 1 );
					visited.mode = mode;
					result.Add( visited );
				}
				else
				{
					if ( length == 0 )
					{
						start = i;
					}
					length++;
				}
			}
			if ( length > 0 )
			{
				visited = new WindowEditor( values, positions, flags, items, start, length );
				visited.NavigateView = isSplit;
				visited.mode = mode;
				result.Add( visited );
				length = 0;
			}
			return result;
		}
	}
}
