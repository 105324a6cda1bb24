/*
 * Holds a string, an ImageContext and a PdfBlendMode. The default constructor sets Normal
 * blending, and the copy constructor builds a new ImageContext from the other's and copies the
 * blend mode.
 */
using System.Runtime.CompilerServices;
using MivaFen.Graphics;
namespace MivaFen.Render.Xamarin.iOS
{
	internal class ContextTable
	{
		#region Internal Fields
		internal string nodeInitialized;
		internal ImageContext nextData;
		internal PdfBlendMode childId;
		#endregion Internal Fields
		#region Internal Constructors
		internal ContextTable()
		{
			childId = PdfBlendMode.Normal;
		}
		internal ContextTable(ContextTable other)
		{
			nextData = new ImageContext(other.nextData);
			childId = other.childId;
		}
		#endregion Internal Constructors
	}
}
