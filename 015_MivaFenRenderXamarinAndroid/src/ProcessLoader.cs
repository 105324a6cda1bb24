/*
 * Holds an int and two doubles, with a copy constructor and a constructor that sets all three.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;


namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessLoader
	{
		internal int uriList;
		internal double previousUserData;
		internal double nameInitialized;
		internal ProcessLoader()
		{
		}

		internal ProcessLoader(ProcessLoader other)
		{
			this.uriList = other.uriList;
			this.previousUserData = other.previousUserData;
			this.nameInitialized = other.nameInitialized;
		}

		/// <summary>
		/// The parameters map out of order: xa goes to previousUserData, ya to nameInitialized and
		/// a to uriList.
		/// </summary>
		internal ProcessLoader(double xa, double ya, int a)
		{
			this.uriList = a;
			this.previousUserData = xa;
			this.nameInitialized = ya;
		}
	}
}
