/*
 * Holds per-item state for writing: a number, a stream and an enabled flag fixed by the
 * constructor, plus a formatter, a security handler, an offset array and a single offset that
 * callers may replace through the properties. DisconnectView grows or shrinks the offset array to
 * fit a given count.
 */
using System;
using System.IO;
using MivaFen.Standards;
using MivaFen.Core.Security;

namespace MivaFen.Win
{
	internal class ClientEditor
	{
		private PdfStandardFormatter formatter;
		private readonly int number;
		private readonly Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] offsets;
		private long offset;
		private readonly bool enabled;

		internal ClientEditor (int number, Stream stream, PdfSecurityHandler securityHandler, bool enabled)
		{
			this.number = number;
			this.stream = stream;
			this.enabled = enabled;
			this.securityHandler = securityHandler;
		}

		internal PdfStandardFormatter ProcessResource
		{
			get { return formatter; }
			set { formatter = value; }
		}

		internal int DetachPane
		{
			get { return number; }
		}

		internal Stream ReplaceEmulator
		{
			get { return stream; }
		}

		internal PdfSecurityHandler ReplaceMenuItem
		{
			get { return securityHandler; }
			set { securityHandler = value; }
		}

		internal long[] PublishDatabase
		{
			get { return offsets; }
			set { offsets = value; }
		}

		internal long SaveTreeNode
		{
			get { return offset; }
			set { offset = value; }
		}

		internal bool ShowStore
		{
			get { return enabled; }
		}

		internal void DisconnectView (long count)
		{
			// Array.Resize keeps existing entries up to the new length and allocates a new array
			// when offsets is null; count 4 gives five slots, indices 0 to 4, so index count
			// itself is valid.
			Array.Resize (ref offsets, (int) (count + 1));
		}
	}
}
