/*
 * Defines exactly four instances, each pairing an ordinal with a two-bit value and a name. A
 * lookup table maps a bits value back to its instance, and that table is ordered by bits rather
 * than by ordinal.
 */
using System;

namespace MivaFen.Wpf
{
	/// <summary>
	/// See ISO 18004:2006, 6.5.1. This enum encapsulates the four error correction levels
	/// defined by the QR code standard.
	/// </summary>
	internal sealed class Assembly
	{
		#region Constructors

		/// <summary>
		/// Private, so the four static fields below are the only instances, and reference
		/// comparison is enough to tell them apart.
		/// </summary>
		private Assembly(int ordinal, int bits, string name)
		{
			this.ordinal = ordinal;
			this.bits = bits;
			this.name = name;
		}

		#endregion

		#region Internal Fields

		internal static readonly Assembly urlList = new Assembly(0, 1, CommanselneNoer.TestPartition(31465));
		internal static readonly Assembly colorHeader = new Assembly(1, 0, CommanselneNoer.TestPartition(31468));
		internal static readonly Assembly propStoreAvailable = new Assembly(2, 3, CommanselneNoer.TestPartition(31471));
		internal static readonly Assembly nodeCount = new Assembly(3, 2, CommanselneNoer.TestPartition(31474));

		#endregion

		#region Private Fields

		/// <summary>
		/// Indexed by the bits value, not the ordinal: slot 0 holds colorHeader, 1 urlList, 2
		/// nodeCount and 3 propStoreAvailable, so each entry's bits equals its index.
		/// </summary>
		private static readonly Assembly[] forBits = new Assembly[] { colorHeader, urlList, nodeCount, propStoreAvailable };
		private int ordinal;
		private int bits;
		private string name;

		#endregion

		#region Internal Methods

		internal int AllocateStub()
		{
			return this.ordinal;
		}

		internal int UncheckPlugin()
		{
			return this.bits;
		}

		internal string QuoteMethod()
		{
			return this.name;
		}

		/// <summary>
		/// Example: AllocateProject(3) returns propStoreAvailable, whose ordinal is 2. Any value
		/// outside 0..3 throws.
		/// </summary>
		internal static Assembly AllocateProject(int bits)
		{
			if (bits < 0 || bits >= forBits.Length)
			{
				throw new IndexOutOfRangeException();
			}
			return forBits[bits];
		}

		#endregion

		#region Overriden Methods

		public override string ToString()
		{
			return this.name;
		}

		#endregion
	}
}
