/*
 * Holds per-write state that RegisterImage overrides receive as their writer. The constructor sets
 * the position, stream, enabled flag and security handler. Only the formatter, the security
 * handler, the offsets array and the current offset have setters.
 */
using System;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;
namespace MivaFen.Wpf
{
	internal class ActionEventArgs
	{
		private PdfStandardFormatter formatter;

		private int position;

		private Stream stream;

		private PdfSecurityHandler securityHandler;

		private long[] offsets;

		private long currentOffset;

		private bool enabled;

		internal PdfStandardFormatter BuildToolbar
		{
			get
			{
				return this.formatter;
			}
			set
			{
				this.formatter = value;
			}
		}

		internal int IncreaseConfig
		{
			get
			{
				return this.position;
			}
		}

		internal Stream LoadSolution
		{
			get
			{
				return this.stream;
			}
		}

		internal PdfSecurityHandler FormatDrive
		{
			get
			{
				return this.securityHandler;
			}
			set
			{
				this.securityHandler = value;
			}
		}

		internal long[] ChangeDomain
		{
			get
			{
				return this.offsets;
			}
			set
			{
				this.offsets = value;
			}
		}

		internal long FindSymbol
		{
			get
			{
				return this.currentOffset;
			}
			set
			{
				this.currentOffset = value;
			}
		}

		internal bool ChangeTreeNode
		{
			get
			{
				return this.enabled;
			}
		}

		internal ActionEventArgs(int position, Stream stream, PdfSecurityHandler securityHandler, bool enabled)
		{
			this.position = position;
			this.stream = stream;
			this.enabled = enabled;
			this.securityHandler = securityHandler;
		}

		/// <summary>
		/// Sets the offsets array length to index + 1 and keeps the existing entries. For example,
		/// index 4 gives a length of 5, and a null array becomes a new zeroed one.
		/// </summary>
		internal void ReplaceEditor(long index)
		{
			Array.Resize<long>(ref this.offsets, (int)(index + 1L));
		}
	}
}
