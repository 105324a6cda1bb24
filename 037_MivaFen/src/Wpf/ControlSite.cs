/*
 * Base for byte encoders: by default QuoteAction returns null and SearchEditor returns
 * Int32.MaxValue.
 */
using System;

namespace MivaFen.Wpf
{
	internal class ControlSite
	{
		public ControlSite()
		{
		}

		internal virtual byte[] QuoteAction(byte[] data)
		{
			return null;
		}

		internal virtual int SearchEditor(byte[] data)
		{
			return Int32.MaxValue;
		}
	}
}
