/*
 * Holds a string, a ServerTable and a PdfBlendMode. The copy constructor builds a fresh
 * ServerTable from the source's and copies its blend mode, while the string stays unset.
 */
using MivaFen.Graphics;
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConnectionList
	{
		internal String activeOptions;

		internal ServerTable parentFilter;

		internal PdfBlendMode messageCount;

		internal ConnectionList()
		{
			messageCount = default(PdfBlendMode);
		}

		internal ConnectionList(ConnectionList activeOptions)
		{
			parentFilter = new ServerTable(activeOptions.parentFilter);
			messageCount = activeOptions.messageCount;
		}
	}
}
