using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Rendering.Core;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;
using System.Security.Cryptography;
using MivaFen.Rendering.GlyphCache;
using MivaFen.PdfFunctions;
using MivaFen;
using MivaFen.VectorGraphics;
using MivaFen.Core.Text;
using MivaFen.Core.Data;
using CoreGraphics;

namespace Mivoza.Graphics.Xamarin.Mac.CoreGraphics
{
	/// <summary>
	/// Context of triangle domain
	/// </summary>
	internal class DomainContext
	{
		/// <summary>
		/// coordinatex
		/// </summary>
		internal double keywords;

		/// <summary>
		/// coordinatey
		/// </summary>
		internal double valuesInitialized;

		/// <summary>
		/// R
		/// </summary>
		internal double windowEnabled;

		/// <summary>
		/// G
		/// </summary>
		internal double lineSet;

		/// <summary>
		/// B
		/// </summary>
		internal double reasonMap;


		/// <summary>
		/// A mesh vertex: a position after transformation and a colour whose channels run from 0 to
		/// 1. The fields are filled in place through ref parameters by ProjectEditor.
		/// </summary>
		public DomainContext() {
		}
	}
}
