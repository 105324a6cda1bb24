/*
 * Holds two integers and a reference to another instance of the same class, so instances can be
 * chained into a singly linked list; the constructor sets only the integers.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
	internal class ActionStream
	{
		private ActionStream activeContext;

		private int area;

		private int host;

		internal ActionStream OpenXmlFile
		{
			get
			{
				return activeContext;
			}
			set
			{
				activeContext = value;
			}
		}

		internal int UpdateReference
		{
			get
			{
				return area;
			}
			set
			{
				area = value;
			}
		}

		internal int QuoteForm
		{
			get
			{
				return host;
			}
			set
			{
				host = value;
			}
		}

		internal ActionStream(int X1, int X2)
		{
			area = X1;
			host = X2;
		}
	}
}
