/*
 * Translates one slice of a GraphicPath, its operators and their coordinates, into two flat
 * arrays: a byte code per operator and the doubles those operators consume. Both arrays are then
 * handed to containerToken.BuildControl.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class RegistryConverter
	{
		internal static void AllocateAssistant(GraphicPath previousFont, AssemblyDictionary containerToken)
		{
			// Holds one type byte per operator in the slice; an operator value outside 0 to 5
			// writes nothing, so its slot keeps the default 0.
			byte[] pathTypes = new byte[previousFont.OperatorsCount];

			int pathTypesStep = 0;

			// Sized by PointsCount, so the operators in the slice are expected to consume exactly
			// that many doubles.
			double[] points = new double[previousFont.PointsCount];

			int pointsStep = 0;

			// Despite its name, this is the read index into previousFont.Points, starting at
			// PointsStart and advanced by each operator's coordinates.
			int pointsCount = previousFont.PointsStart;

			// Example: operators 0, 1, 5 read 2, 2 and 0 doubles, so pathTypes receives three
			// bytes and points receives four doubles.
			for (int i = previousFont.OperatorsStart; i < previousFont.OperatorsStart + previousFont.OperatorsCount; i++)
			{
				switch (previousFont.Operators[i])
				{
					case 0: // MoveTo
						pathTypes[pathTypesStep++] = 109;
						points[pointsStep++] = previousFont.Points[pointsCount++]; // x 
						points[pointsStep++] = previousFont.Points[pointsCount++]; // y 
						break;
					case 1: // LineTo
						pathTypes[pathTypesStep++] = 108;
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						break;
					case 2: // BeziewCurve
						// Reads six doubles, three x,y pairs, while codes 3 and 4 read only two
						// pairs each.
						pathTypes[pathTypesStep++] = 99;
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						break;
					case 3: // BeziewCurve v
						pathTypes[pathTypesStep++] = 118;
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						break;
					case 4: // BeziewCurve y
						pathTypes[pathTypesStep++] = 121;
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						points[pointsStep++] = previousFont.Points[pointsCount++];
						break;
					case 5: // CloseSubpath
						pathTypes[pathTypesStep++] = 104;
						break;
				}
			}

			containerToken.BuildControl(pathTypes, points);
		}

	}
}
