/*
 * Holds state for one numbered stream: the number, stream and enabled flag are fixed at
 * construction, while the formatter, security handler, offsets array and position can be replaced
 * later.
 */
using System;
using System.IO;
using MivaFen.Core.Security;
using MivaFen.Standards;

namespace MivaFen.Uwp
{
	internal class QueueScope
	{
		PdfStandardFormatter formatter;
		int number;
		Stream stream;
		PdfSecurityHandler securityHandler;
		long[] offsets;
		long position;
		bool enabled;

		internal QueueScope(int number, Stream stream, PdfSecurityHandler securityHandler, bool enabled)
		{
			this.number = number;
			this.stream = stream;
			this.enabled = enabled;
			this.securityHandler = securityHandler;
		}


		internal PdfStandardFormatter ConnectEditor
		{
			get
			{
				return formatter;
			}

			set
			{
				formatter = value;
			}
		}


		internal int PublishFunction
		{
			get
			{
				return number;
			}
		}


		internal Stream ProcessXmlFile
		{
			get
			{
				return stream;
			}
		}


		internal PdfSecurityHandler CleanStub
		{
			get
			{
				return securityHandler;
			}

			set
			{
				securityHandler = value;
			}
		}


		internal long[] QuoteStream
		{
			get
			{
				return offsets;
			}

			set
			{
				offsets = value;
			}
		}


		internal long ResolvePage
		{
			get
			{
				return position;
			}

			set
			{
				position = value;
			}
		}


		internal bool DisposeTextFile
		{
			get
			{
				return enabled;
			}
		}


		/// <summary>
		/// Array.Resize keeps existing entries and fills new ones with zero, leaving maxIndex + 1
		/// slots; a null array becomes a new one.
		/// </summary>
		internal void ShowDeployment(long maxIndex)
		{
			Array.Resize(ref offsets, (int)(maxIndex + 1L));
		}
	}
}
