/*
 * Builds an eight-value rectangle path from an array read as opposite corners (x0, y0, x1, y1),
 * listing (x0,y0), (x1,y0), (x1,y1), (x0,y1) with five operator codes; RegisterSymbol does
 * nothing.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using System.Windows.Media.Effects;
namespace SeldaZo
{
	internal class ReferenceStream : ExtensibleGraphicPath
	{
		internal ReferenceStream(double[] generator)
			: base(8)
		{
			points[0] = generator[0];
			points[1] = generator[1];
			points[2] = generator[2];
			points[3] = generator[1];
			points[4] = generator[2];
			points[5] = generator[3];
			points[6] = generator[0];
			points[7] = generator[3];
			pointsCount = points.Length;
			pointsStart = 0;
			operators[0] = 0;
			operators[1] = 1;
			operators[2] = 1;
			operators[3] = 1;
			operators[4] = 5;
			operatorsCount = 5;
			operatorsStart = 0;
		}
		internal override void RegisterSymbol()
		{
		}
	}
}
