/*
 * Converts a slice of a GraphicPath into an operator byte array and a coordinate array and passes
 * both to the builder through HideActivity. Each source operator code from 0 to 5 is rewritten to
 * a fixed output byte and copies a fixed number of coordinates: two for codes 0 and 1, six for
 * code 2, four for codes 3 and 4, and none for code 5.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Wpf.Aurora
{
	internal class OutlineLoader
	{
		internal static void OrderMemory(GraphicPath path, BuilderQueue builder)
		{
			byte[] operators = new byte[path.OperatorsCount];
			int operatorIndex = 0;
			double[] coordinates = new double[path.PointsCount];
			int coordinateIndex = 0;
			// pointsStart is one running cursor into path.Points shared by every case, so each
			// case must consume exactly its operand count for later operators to read their own
			// values.
			int pointsStart = path.PointsStart;
			for (int i = path.OperatorsStart; i < path.OperatorsStart + path.OperatorsCount; i++)
			{
				switch (path.Operators[i])
				{
				case 0:
					operators[operatorIndex++] = 109;
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					break;
				case 1:
					operators[operatorIndex++] = 108;
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					break;
				// For example, the codes 0, 2, 5 consume 2 + 6 + 0 = 8 coordinates and produce
				// three operator bytes.
				case 2:
					operators[operatorIndex++] = 99;
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					break;
				case 3:
					operators[operatorIndex++] = 118;
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					break;
				case 4:
					operators[operatorIndex++] = 121;
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					coordinates[coordinateIndex++] = path.Points[pointsStart++];
					break;
				case 5:
					operators[operatorIndex++] = 104;
					break;
				}
			}
			builder.HideActivity(operators, coordinates);
		}
	}
}
