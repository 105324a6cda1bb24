/*
 * Carries the state shared while writing a document to one stream: a mode and option fixed at
 * construction, a replaceable formatter and security handler, and an object offset table plus
 * current offset that callers update as they write.
 */
using System;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Wpf
{
	internal class DocumentWriteContext
	{
		private PdfStandardFormatter formatter;
		private int mode;
		private Stream outputStream;
		private PdfSecurityHandler securityHandler;
		private long[] objectOffsets;
		private long currentOffset;
		private bool option;

		internal DocumentWriteContext (int mode, Stream outputStream, PdfSecurityHandler securityHandler, bool option)
		{
			this.mode = mode;
			this.outputStream = outputStream;
			this.option = option;
			this.securityHandler = securityHandler;
		}

		internal PdfStandardFormatter Formatter
		{
			get
			{ return formatter; }
			set
			{ formatter = value; }
		}

		internal int Mode
		{
			get
			{ return mode; }
		}

		internal Stream OutputStream
		{
			get
			{ return outputStream; }
		}

		internal PdfSecurityHandler SecurityHandler
		{
			get
			{ return securityHandler; }
			set
			{ securityHandler = value; }
		}

		internal long[] ObjectOffsets
		{
			get
			{ return objectOffsets; }
			set
			{ objectOffsets = value; }
		}

		internal long CurrentOffset
		{
			get
			{ return currentOffset; }
			set
			{ currentOffset = value; }
		}

		internal bool Option
		{
			get
			{ return option; }
		}

		internal void ResizeObjectOffsets (long maxIndex)
		{
			// Resizes the table so that maxIndex is a valid index and keeps existing entries; for
			// example, maxIndex 9 gives 10 slots, and a null table becomes a new array.
			Array.Resize (ref objectOffsets, (int)(maxIndex + 1));
		}
	}
}
