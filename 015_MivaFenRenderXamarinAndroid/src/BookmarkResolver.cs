/*
 * Builds a closed rectangle path from a four-number array read as two opposite corners (x0, y0,
 * x1, y1), and overrides ViewServer to do nothing.
 */
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android;

internal class BookmarkResolver : ExtensibleGraphicPath
{
	#region Constructors

	/// <summary>
	/// handlerID needs at least four items, or the indexing below throws.
	/// </summary>
	internal BookmarkResolver(double[] handlerID)
		: base(8)
	{
		this.points[0] = handlerID[0];
		this.points[1] = handlerID[1];

		// The corners are visited as (x0,y0), (x1,y0), (x1,y1), (x0,y1); for example {0,0,10,5}
		// gives 0,0 then 10,0 then 10,5 then 0,5 before closing.
		this.points[2] = handlerID[2];
		this.points[3] = handlerID[1];

		this.points[4] = handlerID[2];
		this.points[5] = handlerID[3];

		this.points[6] = handlerID[0];
		this.points[7] = handlerID[3];

		this.pointsCount = this.points.Length;
		this.pointsStart = 0;


		this.operators[0] = PdfRenderPathOperator.MoveTo;
		this.operators[1] = PdfRenderPathOperator.LineTo;
		this.operators[2] = PdfRenderPathOperator.LineTo;
		this.operators[3] = PdfRenderPathOperator.LineTo;
		this.operators[4] = PdfRenderPathOperator.Close;

		this.operatorsCount = 5;
		this.operatorsStart = 0;
	}

	#endregion


	#region Methods

	internal override void ViewServer()
	{
	}

	#endregion
}
