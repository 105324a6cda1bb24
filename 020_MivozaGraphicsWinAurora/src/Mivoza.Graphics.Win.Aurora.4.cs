/*
 * Converts a GraphicPath's window of operator codes and point values into two flat arrays. Each
 * operator becomes one byte, followed by the coordinates that operator consumes. Both arrays are
 * then passed to MenuManager.EditMethod in a single call.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ImageAttribute
	{
		internal static void JoinMemory(GraphicPath path, MenuManager builder)
		{
			// Sized to OperatorsCount, so each source operator has one output slot; a code outside
			// 0 to 5 writes nothing and leaves its slot at 0.
			byte[] operators = new byte[path.OperatorsCount];
			int operatorIndex = 0;
			// Sized to PointsCount, and the switch consumes points in step: for example, operators
			// 0, 1, 5 take 2, 2 and 0 values, so a PointsCount of 4 fills it exactly.
			double[] coordinates = new double[path.PointsCount];
			int coordinateIndex = 0;
			int pointIndex = path.PointsStart;
			int index = path.OperatorsStart;
			while (index < path.OperatorsStart + path.OperatorsCount)
			{
				switch (path.Operators[index])
				{
				case 0:
					operators[operatorIndex++] = 109;
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					break;
				case 1:
					operators[operatorIndex++] = 108;
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					break;
				// Code 2 consumes six values, codes 3 and 4 take four, codes 0 and 1 take two, and
				// code 5 takes none.
				case 2:
					operators[operatorIndex++] = 99;
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					break;
				case 3:
					operators[operatorIndex++] = 118;
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					break;
				case 4:
					operators[operatorIndex++] = 121;
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					coordinates[coordinateIndex++] = path.Points[pointIndex++];
					break;
				case 5:
					operators[operatorIndex++] = 104;
					break;
				}
				index++;
			}
			builder.EditMethod(operators, coordinates);
		}
	}
}
