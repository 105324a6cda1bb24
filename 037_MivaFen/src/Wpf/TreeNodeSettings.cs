/*
 * Parses a substitution table and applies it to ushort sequences. A PathInvoker maps an input
 * value to an index, and that index picks a replacement sequence from IncreasePlugin.
 * BatchBuildDatabase reads a ushort, the lookup's offset and a list of sequence offsets, all
 * relative to the start position, then seeks to each part. BatchBuildStub replaces every value the
 * lookup knows with its sequence and leaves the rest unchanged; DeleteSymbol tests whether the
 * lookup knows a value.
 */
using System.Collections.Generic;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;

namespace MivaFen.Wpf
{
	internal class TreeNodeSettings : ProcessDesigner
	{
		public TreeNodeSettings()
		{
		}

		internal ushort CleanPackage
		{
			get
			{
				return this.addressMap;
			}
			set
			{
				this.addressMap = value;
			}
		}

		internal ushort ReduceWindow
		{
			get
			{
				return this.childQuery;
			}
			set
			{
				this.childQuery = value;
			}
		}

		internal PathInvoker FormatContext
		{
			get
			{
				return this.pathCache;
			}
			set
			{
				this.pathCache = value;
			}
		}

		internal ushort[][] IncreasePlugin
		{
			get
			{
				return this.lineCache;
			}
			set
			{
				this.lineCache = value;
			}
		}

		/// <summary>
		/// Requires FormatContext to be set. A value counts as covered when the lookup gives any
		/// index, even one beyond the sequence list.
		/// </summary>
		internal override bool DeleteSymbol(int userDataAvailable)
		{
			return this.pathCache.OpenConnection(userDataAvailable) != -1;
		}

		internal static TreeNodeSettings BatchBuildDatabase(System.IO.Stream userDataAvailable)
		{
			long position = userDataAvailable.Position;
			TreeNodeSettings treeNodeSettings = new TreeNodeSettings();
			treeNodeSettings.addressMap = OtfTable.ExtractAssembly(userDataAvailable, ref treeNodeSettings.isValid);
			treeNodeSettings.childQuery = OtfTable.ExtractAssembly(userDataAvailable, ref treeNodeSettings.isValid);
			ushort count = OtfTable.ExtractAssembly(userDataAvailable, ref treeNodeSettings.isValid);
			ushort[] offsets = new ushort[(int)count];
			OtfTable.SortStub(userDataAvailable, offsets, ref treeNodeSettings.isValid);
			// A zero offset leaves FormatContext null, and BatchBuildStub then returns its input
			// unchanged.
			if (treeNodeSettings.childQuery > 0)
			{
				userDataAvailable.Seek(position + (long)treeNodeSettings.childQuery, System.IO.SeekOrigin.Begin);
				treeNodeSettings.pathCache = PathInvoker.BatchBuildDatabase(userDataAvailable);
			}
			treeNodeSettings.lineCache = new ushort[(int)count][];
			for (int i = 0; i < (int)count; i++)
			{
				// Each sequence is stored as a ushort length followed by that many ushorts.
				userDataAvailable.Seek(position + (long)offsets[i], System.IO.SeekOrigin.Begin);
				ushort length = OtfTable.ExtractAssembly(userDataAvailable, ref treeNodeSettings.isValid);
				treeNodeSettings.lineCache[i] = new ushort[(int)length];
				OtfTable.SortStub(userDataAvailable, treeNodeSettings.lineCache[i], ref treeNodeSettings.isValid);
			}
			return treeNodeSettings;
		}

		/// <summary>
		/// Example: if the lookup maps 20 to index 0, sequence 0 is {7, 8} and 5 is unknown, input
		/// {5, 20} becomes {5, 7, 8}. An empty sequence would drop 20 instead. A value whose index
		/// falls outside the sequence list is kept as it was.
		/// </summary>
		internal override ushort[] BatchBuildStub(params ushort[] userDataAvailable)
		{
			List<ushort> list = new List<ushort>(userDataAvailable.Length);
			if (this.pathCache != null)
			{
				for (int i = 0; i < userDataAvailable.Length; i++)
				{
					int index = this.pathCache.OpenConnection((int)userDataAvailable[i]);
					if (index >= 0 && index < this.lineCache.Length)
					{
						list.AddRange(this.lineCache[index]);
					}
					else
					{
						list.Add(userDataAvailable[i]);
					}
				}
				// A new array is returned only when a lookup exists; otherwise the caller's own
				// array comes back.
				userDataAvailable = list.ToArray();
			}
			return userDataAvailable;
		}

		public override string ToString()
		{
			return VectorContext.CloneMenu(131260);
		}

		private ushort addressMap;

		private ushort childQuery;

		private PathInvoker pathCache;

		private ushort[][] lineCache;
	}
}
