/*
 * Builds a closed rectangular path from four numbers by filling the base path's point and operator
 * arrays. It overrides CloneView with an empty body.
 */
using System.Diagnostics.CodeAnalysis;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Mono
{
	//this is a closed graphic path
	[SuppressMessage("Microsoft.MSInternal", "CA903:InternalNamespaceShouldNotContainPublicTypes")]
	internal class SymbolDesigner : ExtensibleGraphicPath
	{
		internal SymbolDesigner(double[] rootPath)
			: base((byte)8)
		{
			// rootPath needs at least four values: {1,2,5,7} gives the corner points (1,2), (5,2),
			// (5,7) and (1,7), in that order.
			points[0] = rootPath[0];
			points[1] = rootPath[1];
			points[2] = rootPath[2];
			points[3] = rootPath[1];
			points[4] = rootPath[2];
			points[5] = rootPath[3];
			points[6] = rootPath[0];
			points[7] = rootPath[3];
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
		internal override void CloneView()
		{
		}
	}
}
