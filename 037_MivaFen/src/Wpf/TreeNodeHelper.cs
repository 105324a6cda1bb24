/*
 * Holds a dictionary whose S, P/TF, N, CT and D entries are read and written through its members.
 * The constructor fills S and a P dictionary containing a single TF string.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
	internal class TreeNodeHelper
	{
		PdfCosDictionaryContainer _header;
		ReferenceSerializer _href;

		internal TreeNodeHelper()
		{
			_header = new PdfCosDictionaryContainer();
			_header[PdfNames.S] = PdfNames.MCD;

			PdfCosDictionary p = new PdfCosDictionary();

			p[PdfNames.TF] = new PdfCosString(Symbols.Star);

			_header[PdfNames.P] = p;
		}

		internal PdfCosDictionaryContainer Header
		{
			get
			{
				return _header;
			}
			set
			{
				// A new Header is used as given, and entries written to the old dictionary,
				// including D, are not carried over.
				_header = value;
			}
		}

		internal String Name
		{
			get
			{
				return _header.GetContextAsString(PdfNames.N, String.Empty);
			}
			set
			{
				_header[PdfNames.N] = new PdfCosString(value);
			}
		}

		public String Type
		{
			get
			{
				return _header.GetContextAsString(PdfNames.CT, String.Empty);
			}
			set
			{
				_header[PdfNames.CT] = new PdfCosString(value);
			}
		}

		internal ReferenceSerializer Destination
		{
			get
			{
				return _href;
			}
			set
			{
				// The helper object is kept alongside its Header under D, and null removes D.
				_href = value;

				if (_href != null)
				{
					_header[PdfNames.D] = _href.Header;
				}
				else
				{
					_header[PdfNames.D] = null;
				}
			}
		}
	}
}
