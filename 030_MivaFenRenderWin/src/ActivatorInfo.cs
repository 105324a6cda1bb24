using MivaFen;
using MivaFen.Actions;
using MivaFen.Core;
using MivaFen.Core.Annotations;
using MivaFen.Core.Collections;
using MivaFen.Core.FileStructure;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Rendering;
using System.Drawing.Imaging;
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering.Colors;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// This class represents a vector internally. Vector can have direction and x, y co-ordinate. 
	/// </summary>
	internal class ActivatorInfo
	{
		/// <summary>
		/// X component value of the vector.
		/// </summary>
		internal int userDataCount;

		/// <summary>
		/// Y component value of the vector.
		/// </summary>
		internal int previousUserData;

		/// <summary>
		/// Horizontal direction component of the vector.
		/// </summary>
		internal int propStoreID;

		/// <summary>
		/// Vertical direction component of the vector.
		/// </summary>
		internal int optionsPosition;

		/// <summary>
		/// Reference to the previous vector in the <b>PdfActiveEdgeList</b>.
		/// </summary>
		internal ActivatorInfo firstHandler;

		/// <summary>
		/// Reference to the next vector in the <b>PdfActiveEdgeList</b>.
		/// </summary>
		internal ActivatorInfo activeColor;

		/// <summary>
		/// Reference to the next vertex in  outoforder <b>PdfDrawOperationVertexList</b>.
		/// </summary>
		internal ActivatorInfo userDataInitialized;

		/// <summary>
		/// Initializes new instance of the vector class by passing the X, and Y component value and its direction.
		/// </summary>
		/// <param name="x">X component value of the vector.</param>
		/// <param name="y">Y component value of the vector.</param>
		/// <param name="dirX">Horizontal direction component of the vector.</param>
		/// <param name="dirY">Vertical direction component of the vector.</param>
		internal ActivatorInfo(int x, int y, int dirX, int dirY)
		{
			this.userDataCount = x;
			this.previousUserData = y;
			// The constructor and BuildDialog take dirX before dirY in their arguments, yet store
			// dirY first; the order of stores has no effect.
			this.optionsPosition = dirY;
			this.propStoreID = dirX;
		}

		/// <summary>
		/// Initializes already existent instance of the vector class by passing the X, and Y component value and its direction.
		/// </summary>
		/// <param name="x">X component value of the vector.</param>
		/// <param name="y">Y component value of the vector.</param>
		/// <param name="dirX">Horizontal direction component of the vector.</param>
		/// <param name="dirY">Vertical direction component of the vector.</param>
		internal void BuildDialog(int x, int y, int dirX, int dirY)
		{
			this.userDataCount = x;
			this.previousUserData = y;
			this.optionsPosition = dirY;
			this.propStoreID = dirX;
		}

		/// <summary>
		/// Initializes already existent instance of the vertex class by passing the X, and Y component value for the
		/// vertex point.
		/// </summary>
		/// <param name="nextX">X component value of the vertex.</param>
		/// <param name="nextY">Y component value of the vertex.</param>
		internal void HideEmulator(int nextX, int nextY)
		{
			// Moves the point only; the direction and list links stay as they were.
			this.userDataCount = nextX;
			this.previousUserData = nextY;
		}
		/// <summary>
		/// Sets the direction of this vector.
		/// </summary>
		/// <param name="dirX">Horizontal direction component of the vector.</param>
		/// <param name="dirY">Vertical direction component of the vector.</param>
		internal void FormatPath(int dirX, int dirY)
		{
			optionsPosition = dirY;
			propStoreID = dirX;
		}

		/// <summary>
		/// Adds to the direction instead of replacing it, unlike FormatPath; for example (2, 3)
		/// plus (1, -1) gives (3, 2).
		/// </summary>
		internal void QuoteFunction(int dirX, int dirY)
		{
			optionsPosition += dirY;
			propStoreID += dirX;
		}
	}
}
