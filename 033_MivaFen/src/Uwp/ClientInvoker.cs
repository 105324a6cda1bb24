/*
 * Abstract base holding several integer fields and a flag, with subclasses supplying
 * ProcessSelection and SelectSymbol; AttachNode maps the four kind constants to sizes of 8, 16 or
 * 32.
 */
using System;

namespace MivaFen.Uwp
{
	internal abstract class ClientInvoker
	{


		internal const int timer = 0;
		internal const int nextContainer = 4;
		internal const int valuesMap = 3;
		internal const int captionEnabled = 1;

		protected ClientInvoker() { }


		internal int containerID;


		internal int cancelMap;

		internal int windowLength;


		internal bool keywordsList;


		internal int childUserData;


		internal int rootQuery;


		internal int previousColor;



		internal abstract int ProcessSelection
		{
			get;
		}


		internal static int AttachNode(int kind)
		{
			switch (kind)
			{
				case ClientInvoker.timer:
					return 8;
				case ClientInvoker.captionEnabled:
					return 16;
				case ClientInvoker.valuesMap:
				case ClientInvoker.nextContainer:
					return 32;
				default:
					// Kind 2 has no constant, so it ends up here along with any other unlisted
					// value.
					throw new ArgumentException();
			}
		}


		internal abstract object SelectSymbol
		{
			get;
			set;
		}
	}

}
