/*
 * Carries settings and shared state through one parse. The stream, the lazy-loading threshold and
 * the implicit-operators flag are fixed at construction. The formatter, security handler,
 * object-stream number table and reference end can be replaced later by whoever drives the parse.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Xamarin.iOS
{
	class ParsingContext
	{
		private PdfStandardFormatter standard;
		private int lazyLoadingThreshold;
		private Stream stream;
		private PdfSecurityHandler securityHandler;
		private long[] objectStreamNumbers;
		private long referenceEnd;
		private bool implicitOperators;

		internal ParsingContext(int lazyLoadingThreshold, Stream stream, PdfSecurityHandler securityHandler, bool implicitOperators)
		{
			this.lazyLoadingThreshold = lazyLoadingThreshold;
			this.stream = stream;
			this.implicitOperators = implicitOperators;
			this.securityHandler = securityHandler;
		}
		
		internal PdfStandardFormatter Standard
		{
			set { standard = value; }
			get { return standard; }
		}

		internal int LazyLoadingThreshold
		{
			get { return lazyLoadingThreshold; }
		}

		internal Stream Stream
		{
			get { return stream; }
		}

		internal PdfSecurityHandler SecurityHandler
		{
			set { securityHandler = value; }
			get { return securityHandler; }
		}

		internal long[] ObjectStreamNumbers
		{
			set { objectStreamNumbers = value; }
			get { return objectStreamNumbers; }
		}

		internal long ReferenceEnd
		{
			set { referenceEnd = value; }
			get { return referenceEnd; }
		}

		internal bool ImplicitOperators
		{
			get { return implicitOperators; }
		}

		/// <summary>
		/// Resizes the table to maxNumber + 1 entries so that index maxNumber is valid. Existing
		/// values that fit are kept, new slots start at 0, and a null table is created fresh.
		/// Example: maxNumber 9 gives 10 entries.
		/// </summary>
		internal void ResizeObjectStreamNumbers(long maxNumber)
		{
			Array.Resize<long>(ref objectStreamNumbers, (int)maxNumber + 1);
		}
	}
}
