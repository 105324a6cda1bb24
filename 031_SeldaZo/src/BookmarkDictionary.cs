/*
 * Builds a closed rectangular path from a four-value rectangle, as one move, three lines and a
 * subpath close over its corners.
 */
namespace SeldaZo
{
	internal class BookmarkDictionary : Rendering.Core.ExtensibleGraphicPath
	{
		internal BookmarkDictionary(double[] rectangle) : base(8)
		{
			// The rectangle is read as x1, y1, x2, y2, with corners in the order (x1,y1), (x2,y1),
			// (x2,y2), (x1,y2); fewer than four values throw.
			points[0] = rectangle[0];
			points[1] = rectangle[1];

			points[2] = rectangle[2];
			points[3] = rectangle[1];

			points[4] = rectangle[2];
			points[5] = rectangle[3];

			points[6] = rectangle[0];
			points[7] = rectangle[3];

			pointsCount = points.Length;
			pointsStart = 0;

			operators[0] = (byte)Rendering.Core.PdfGraphicPathOperator.MoveTo;
			operators[1] = (byte)Rendering.Core.PdfGraphicPathOperator.LineTo;
			operators[2] = (byte)Rendering.Core.PdfGraphicPathOperator.LineTo;
			operators[3] = (byte)Rendering.Core.PdfGraphicPathOperator.LineTo;
			operators[4] = (byte)Rendering.Core.PdfGraphicPathOperator.SubpathClose;
	
			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void CloneXmlFile()
		{
		}
	}
}
