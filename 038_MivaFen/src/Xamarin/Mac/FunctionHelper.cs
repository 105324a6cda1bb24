/*
 * Holds integer and boolean fields, three of them four-element arrays; the class defines no
 * behaviour of its own.
 */
using MivaFen.Core.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class FunctionHelper
	{
		internal int[] pathMap = new int[4];

		internal int nextOptions;

		internal int captionList;

		internal int currentUrl;

		internal int currentCaption;

		internal int firstTimer;

		internal bool[] optionsDisposed = new bool[4];

		internal int[] sessionCollection = new int[4];
	}
}
