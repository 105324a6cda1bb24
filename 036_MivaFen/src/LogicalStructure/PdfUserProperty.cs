/*
 * Wraps one user property dictionary with the entries N (name), V (value), F (formatted value) and
 * H (hidden). Each property reads or writes the dictionary directly, so the dictionary is the only
 * state. A new instance gets initial N and V strings from ActivatorEditor.ConnectActivity.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Win;

namespace MivaFen.LogicalStructure
{
	public class PdfUserProperty
	{
		private PdfCosDictionary cosDictionary;

		public PdfUserProperty()
		{
			cosDictionary = new PdfCosDictionary();
			cosDictionary[PdfNames.N] = new PdfCosString(ActivatorEditor.ConnectActivity(27140));
			cosDictionary[PdfNames.V] = new PdfCosString(ActivatorEditor.ConnectActivity(27153));
		}

		internal PdfUserProperty(PdfCosDictionary cosDictionary)
		{
			this.cosDictionary = cosDictionary;
		}

		internal PdfCosDictionary CosDictionary
		{
			get { return cosDictionary; }
		}

		public string Name
		{
			get { return cosDictionary.GetKeyValueAsString(PdfNames.N, null); }
			set
			{
				// Null and empty names are both rejected with ArgumentNullException.
				if (String.IsNullOrEmpty(value))
					throw new ArgumentNullException("value");

				cosDictionary[PdfNames.N] = new PdfCosString(value);
			}
		}

		public PdfCosObject Value
		{
			get { return cosDictionary[PdfNames.V]; }
			set
			{
				// Null values are rejected, so V cannot be cleared through this setter.
				if (value == null)
					throw new ArgumentNullException("value");

				cosDictionary[PdfNames.V] = value;
			}
		}

		public string FormattedValue
		{
			get { return cosDictionary.GetKeyValueAsString(PdfNames.F, null); }
			// Assigning null writes null for F instead of a string.
			set { cosDictionary[PdfNames.F] = value != null ? new PdfCosString(value) : null; }
		}

		public bool Hidden
		{
			// Returns false when H is absent.
			get { return cosDictionary.GetKeyValueAsBool(PdfNames.H, false); }
			set { cosDictionary[PdfNames.H] = new PdfCosBoolean(value); }
		}
	}
}
