/*
 * Keeps a byte array that is replaced by a new, resized array on each edit. Edits can add a single
 * byte, insert a block at an offset or cut out a range. Each edit allocates an array sized for the
 * result and copies the kept parts around the change before swapping it in.
 */
namespace MivaFen.Inspector
{
	using System;
	internal sealed class SymbolSite : SolutionManager
	{
		//attributes-------------------------------------------------------------
		private byte[] buffer;

		//constructors-----------------------------------------------------------
		public SymbolSite (byte value)
		{
			byte[] initial = new byte [ConfigSetDomainLoader.ReplaceFile (1912)];
			initial [ConfigSetDomainLoader.ReplaceFile (1916)] = value;
			buffer = initial;
		}

		public SymbolSite (byte[] data)
		{
			if (data == null) {
				throw new ArgumentNullException (TextFileTokenDomainLoader.CloneDialog (1364));
			}

			// Cloning means later changes to the caller's array do not reach this buffer.
			buffer = (byte[]) data.Clone ();
		}
		//implementation---------------------------------------------------------
		public override long ClearFile
		{
			get
			{
				return buffer.Length;
			}
		}

		public byte[] LoadDialog
		{
			get
			{
				// Returns the live array, not a copy, so writes through it change this buffer
				// until the next edit replaces it.
				return buffer;
			}
		}

		public void BuildImage (byte value)
		{
			byte[] pdata = new byte [(long) buffer.Length + (long) ConfigSetDomainLoader.ReplaceFile (1860)];
			buffer.CopyTo (pdata, ConfigSetDomainLoader.ReplaceFile (1864));
			pdata [(long) pdata.Length - (long) ConfigSetDomainLoader.ReplaceFile (1868)] = value;
			buffer = pdata;
		}

		public void ReduceReference (byte value)
		{
			byte[] pdata = new byte [(long) buffer.Length + (long) ConfigSetDomainLoader.ReplaceFile (1872)];
			pdata [ConfigSetDomainLoader.ReplaceFile (1876)] = value;
			buffer.CopyTo (pdata, ConfigSetDomainLoader.ReplaceFile (1880));
			buffer = pdata;
		}

		/// <summary>
		/// Inserts bytes before position offset. For example, a length 5 buffer with 2 bytes at
		/// offset 3 gives length 7, with the bytes at 3..4 and the old 3..4 moved to 5..6.
		/// </summary>
		public void QuoteFile (long offset, byte[] bytes)
		{
			byte[] pdata = new byte [(long) buffer.Length + (long) bytes.Length];

			if (offset > ConfigSetDomainLoader.ReplaceFile (1884)) {
				Array.Copy ((Array) buffer, (long) ConfigSetDomainLoader.ReplaceFile (1888), (Array) pdata, (long) ConfigSetDomainLoader.ReplaceFile (1892), offset);
			}

			Array.Copy ((Array) bytes, (long) ConfigSetDomainLoader.ReplaceFile (1896), (Array) pdata, offset, (long) bytes.Length);

			if (offset < buffer.Length) {
				Array.Copy ((Array) buffer, offset, (Array) pdata, offset + ((long) bytes.Length), ((long) buffer.Length) - offset);
			}

			buffer = pdata;
		}

		/// <summary>
		/// Removes count bytes starting at offset. For example, length 10 with offset 2 and count 3
		/// gives length 7, with old 5..9 copied to 2..6.
		/// </summary>
		public override void CopyDeployment (long offset, long count)
		{
			byte[] pdata = new byte [((long) buffer.Length) - count];

			if (offset > ConfigSetDomainLoader.ReplaceFile (1900)) {
				Array.Copy ((Array) buffer, (long) ConfigSetDomainLoader.ReplaceFile (1904), (Array) pdata, (long) ConfigSetDomainLoader.ReplaceFile (1908), offset);
			}

			if (offset + count < buffer.Length) {
				Array.Copy ((Array) buffer, offset + count, (Array) pdata, offset, ((long) pdata.Length) - offset);
			}

			buffer = pdata;
		}
	}
}
