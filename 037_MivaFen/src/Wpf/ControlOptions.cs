/*
 * Base for every parsed subtable. OrderDomain holds the type code that ActionConverter assigns to
 * the subtable. The defaults throw (SearchQueue, OpenTeltanex), return -1 (SortVector) or return
 * null (CheckCondition).
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
	internal class ControlOptions : OtfTable
	{
		private int lastNames;

		internal int OrderDomain
		{
			get { return this.lastNames; }
			set { this.lastNames = value; }
		}

		internal virtual bool SearchQueue()
		{
			throw new NotImplementedException();
		}

		internal virtual bool OpenTeltanex(Int32 handlerHeader)
		{
			throw new System.NotImplementedException();
		}

		internal virtual int SortVector(int handlerHeader)
		{
			return -1;
		}

		internal virtual ushort[] CheckCondition(params ushort[] handlerHeader)
		{
			return null;
		}
	}
}
