/*
 * Holds a pair of integers, first and second, set once by the constructor.
 */
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Views;

using MivaFen;

namespace MivaFen.View.Xamarin.Android
{
	class CommanselneNoer
	{
		internal int first;

		internal int second;

		internal CommanselneNoer(int first, int second)
		{
			this.first = first;

			this.second = second;
		}
	}
}
