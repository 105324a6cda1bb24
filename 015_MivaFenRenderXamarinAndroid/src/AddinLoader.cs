/*
 * Holds two floats and an int that are set together; both constructors are private, so only code
 * inside this class can create an instance.
 */
using System.Runtime.CompilerServices;
using MivaFen.Content.Annotations;
using MivaFen.Content;
using MivaFen.Core.Encoding;
using MivaFen.Core;
using MivaFen.Functions;
using MivaFen.Graphics;
using MivaFen.Graphics.Text.CMap;
using MivaFen.Graphics.Text.Fonts.TrueType;
using MivaFen.Graphics.Text.Fonts;
using MivaFen.IO;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;


namespace MivaFen.Render.Xamarin.Android
{
	internal class AddinLoader
	{
		internal float uriList;
		internal float previousUserData;
		internal int nameInitialized;

		private AddinLoader()
		{
		}
		/// <summary>
		/// hc defaults to 0; x goes to uriList, y to previousUserData and hc to nameInitialized.
		/// </summary>
		private AddinLoader(float x, float y, int hc = 0)
		{
			this.uriList = x;
			this.previousUserData = y;
			this.nameInitialized = hc;
		}
	}
}
