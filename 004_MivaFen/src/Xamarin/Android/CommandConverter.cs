/*
 * Holds the state for one stream: a number, the stream, a flag and a security handler, set at
 * construction, plus a formatter, an offsets array and one offset that callers can replace later.
 */
using System;
using System.IO;

using MivaFen.Standards;
using MivaFen.Core.Security;

namespace MivaFen.Xamarin.Android
{
	internal class CommandConverter
	{
		internal CommandConverter(int number, Stream stream, PdfSecurityHandler securityHandler, bool option)
		{
			this.number = number;
			this.stream = stream;
			this.option = option;
			this.securityHandler = securityHandler;
		}

		internal PdfStandardFormatter RebuildToolbar
		{
			get { return formatter; }
			set { formatter = value; }
		}

		internal int NavigateRegistry
		{
			get { return number; }
		}

		internal Stream RemoveStream
		{
			get { return stream; }
		}

		internal PdfSecurityHandler SplitTextFile
		{
			get { return securityHandler; }
			set { securityHandler = value; }
		}

		internal long[] AttachDatabase
		{
			get { return offsets; }
			set { offsets = value; }
		}

		internal long ExtractMethod
		{
			get { return offset; }
			set { offset = value; }
		}

		internal bool OpenTreeNode
		{
			get { return option; }
		}

		/// <summary>
		/// Grows or shrinks offsets to length lastIndex + 1, so index 4 gives length 5; entries
		/// that fit are kept and new ones are zero. Values at or above int.MaxValue are rejected
		/// because that length would not fit in an int.
		/// </summary>
		internal void OpenReference(long lastIndex)
		{
			if (lastIndex < 0 || lastIndex >= int.MaxValue)
				throw new ArgumentOutOfRangeException("lastIndex");

			Array.Resize(ref offsets, (int)(lastIndex + 1));
		}

		#region Internal fields

		private PdfStandardFormatter formatter;
		private int number;
		private Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] offsets;
		private long offset;
		private bool option;

		#endregion
	}
}
