#if NETFX40 || NET20 || NET40

using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class AssemblyType : ExtensibleGraphicPath
	{
		internal AssemblyType(double[] lastFont)
			: base(8)
		{
			points[0] = lastFont[0];
			points[1] = lastFont[1];
			points[2] = lastFont[2];
			points[3] = lastFont[1];
			points[4] = lastFont[2];
			points[5] = lastFont[3];
			points[6] = lastFont[0];
			points[7] = lastFont[3];
			pointsCount = points.Length;
			pointsStart = 0;
			operators[0] =0;
			operators[1] =1;
			operators[2] =1;
			operators[3] =1;
			operators[4] =5;
			operatorsCount = 5;
			operatorsStart = 0;
		}

		internal override void GenerateToolbar()
		{
		}
	}
}

#endif
