/*
 * Keeps parallel per-entry arrays of code keys, start offsets, path-length bytes and TextFileType
 * notes, plus a DockingPaneConverter kind and a boolean flag. One constructor fills the arrays
 * from NetworkType records and the other slices a range out of existing arrays. ShowDeployment
 * splits the entries into runs, and other members sum the notes or test for a single nonzero path
 * length.
 */
using System;
using System.Collections.Generic;
namespace MivaFen.Uwp
{
	internal class NodeScope
	{
		/// <summary>
		/// Takes the first nCodes entries of codes and header, so both must hold at least that
		/// many.
		/// </summary>
		internal NodeScope(NetworkType[] codes, TextFileType[] header, int nCodes)
		{
			this._kind = DockingPaneConverter.syncObject;
			this._CodesKeys = new int[nCodes];
			this._headerKeys = new int[nCodes];
			this._PathLengths = new byte[nCodes];
			for (int i = 0; i < this._CodesKeys.Length; i++)
			{
				this._CodesKeys[i] = codes[i].InsertDialog;
				this._headerKeys[i] = codes[i].ShowDeployment;
				this._PathLengths[i] = codes[i].DisposeTextFile;
			}
			this._Notes = new TextFileType[nCodes];
			Array.Copy(header, 0, this._Notes, 0, nCodes);
		}

		/// <summary>
		/// Copies count entries starting at start from each of the four source arrays, keeping them
		/// aligned by index.
		/// </summary>
		internal NodeScope(int[] CodesKeys, int[] StartOffsets, byte[] PathLengths, TextFileType[] Notes, int start, int count)
		{
			this._kind = DockingPaneConverter.syncObject;
			this._CodesKeys = new int[count];
			this._headerKeys = new int[count];
			this._PathLengths = new byte[count];
			Array.Copy(CodesKeys, start, this._CodesKeys, 0, count);
			Array.Copy(StartOffsets, start, this._headerKeys, 0, count);
			Array.Copy(PathLengths, start, this._PathLengths, 0, count);
			this._Notes = new TextFileType[count];
			Array.Copy(Notes, start, this._Notes, 0, count);
		}

		internal DockingPaneConverter ToggleControl
		{
			get
			{
				return this._kind;
			}
			set
			{
				this._kind = value;
			}
		}

		internal byte[] ConnectEditor
		{
			get
			{
				return this._PathLengths;
			}
			
		}

		internal int[] PublishFunction
		{
			get
			{
				return this._CodesKeys;
			}
			
		}

		internal int[] ProcessXmlFile
		{
			get
			{
				return this._headerKeys;
			}
			
		}

		internal TextFileType[] CleanStub
		{
			get
			{
				return this._Notes;
			}
			
		}

		/// <summary>
		/// Adds up the PublishFunction value of every note; an empty scope gives 0.0.
		/// </summary>
		internal double QuoteStream
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < this._Notes.Length; i++)
				{
					num += (double)this._Notes[i].PublishFunction;
				}
				return num;
			}
		}

		/// <summary>
		/// True only for a scope with exactly one entry whose path length is nonzero, which is how
		/// ShowDeployment builds its single-entry scopes.
		/// </summary>
		internal bool ResolvePage
		{
			get
			{
				return this._PathLengths.Length == 1 && this._PathLengths[0] != 0;
			}
		}

		internal bool DisposeTextFile
		{
			get
			{
				return this._GlyphId;
			}
			set
			{
				this._GlyphId = value;
			}
		}

		/// <summary>
		/// Walks the entries in order, giving each entry with a nonzero path length its own scope
		/// and grouping consecutive zero-length entries into one scope. For example, path lengths
		/// [0,0,3,0] give scopes covering entries 0–1, 2 and 3. Grouped scopes copy the boolean
		/// flag and kind, while single-entry scopes copy only the kind.
		/// </summary>
		internal List<NodeScope> ShowDeployment()
		{
			List<NodeScope> list = new List<NodeScope>();
			int num = 0;
			int num2 = 0;
			for (int i = 0; i < this._headerKeys.Length; i++)
			{
				if (this._PathLengths[i] != 0)
				{
					// Emits the pending zero-length run before the current entry so the output
					// keeps the input order.
					if (num2 > 0)
					{
						list.Add(new NodeScope(this._CodesKeys, this._headerKeys, this._PathLengths, this._Notes, num, num2)
						{
							DisposeTextFile = this._GlyphId,
							_kind = this._kind
						});
						num2 = 0;
					}
					list.Add(new NodeScope(this._CodesKeys, this._headerKeys, this._PathLengths, this._Notes, i, 1)
					{
						_kind = this._kind
					});
				}
				else
				{
					if (num2 == 0)
					{
						num = i;
					}
					num2++;
				}
			}
			// Emits a zero-length run that reaches the last entry, since no later nonzero entry
			// triggers it.
			if (num2 > 0)
			{
				list.Add(new NodeScope(this._CodesKeys, this._headerKeys, this._PathLengths, this._Notes, num, num2)
				{
					DisposeTextFile = this._GlyphId,
					_kind = this._kind
				});
				num2 = 0;
			}
			return list;
		}

		private DockingPaneConverter _kind;

		private byte[] _PathLengths;

		private int[] _CodesKeys;

		private int[] _headerKeys;

		private TextFileType[] _Notes;

		private bool _GlyphId;
	}
}
