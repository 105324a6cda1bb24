/*
 * Turns a GraphicPath into two buffers and passes both to the QueueLoader's RemoveContext once the
 * loop ends. The first buffer holds one command byte for each operator. The second holds a flat
 * list of coordinates, taken from the path's points in the same order.
 */
using MivaFen.Rendering.Core;

namespace Mivoza.Graphics.Win.Aurora
{
	internal class ConnectionList
	{
		internal static void AllocateTextFile (GraphicPath path, QueueLoader output)
		{
			// The buffers are sized by OperatorsCount and PointsCount, so they cover only the
			// slice of the path from each Start offset up to Start plus Count.
			byte[] commands = new byte[path.OperatorsCount];
			var commandIndex = 0;
			double[] coordinates = new double[path.PointsCount];
			var coordinateIndex = 0;
			// The read indexes begin at the path's Start offsets, while the write indexes begin at
			// zero, so the output is rebased to the slice.
			var pointIndex = path.PointsStart;
			var operatorIndex = path.OperatorsStart;
			while (operatorIndex < (path.OperatorsStart + path.OperatorsCount)) {
				// Codes 0 to 5 become m, l, c, v, y and h, and they use 2, 2, 6, 4, 4 and 0 point
				// values. For example, operators 0, 2, 5 give the commands "mch" with 8
				// coordinates.
				switch (path.Operators [operatorIndex]) {
				case 0:
					commands [commandIndex++] = (byte)'m';
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					break;
				case 1:
					commands [commandIndex++] = (byte)'l';
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					break;
				case 2:
					commands [commandIndex++] = (byte)'c';
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					break;
				case 3:
					commands [commandIndex++] = (byte)'v';
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					break;
				case 4:
					commands [commandIndex++] = (byte)'y';
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					coordinates [coordinateIndex++] = path.Points [pointIndex++];
					break;
				case 5:
					commands [commandIndex++] = (byte)'h';
					break;
				}
				operatorIndex++;
			}
			output.RemoveContext(commands, coordinates);
		}
	}
}
