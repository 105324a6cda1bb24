/*
 * Maps a horizontal span of device pixels into image space in 8.8 fixed point. ProcessAssistant
 * transforms the span's start, and its end count pixels to the right, through the matrix, then
 * builds one CommandType per axis between those two points. Callers then alternate SelectControl,
 * which reads the current position, with BatchBuildPage, which advances both axes.
 * PublishComponent restarts the stepping from the current position toward a new end point.
 */
using MivaFen.Graphics;
using MivaFen.Core;
namespace SeldaZo
{
    internal class ConditionSet
    {
        private const int fractionBits = 8;
        private const int fixedOne = 256;
        private PdfMatrix matrix;
        private CommandType stepX;
        private CommandType stepY;
        internal ConditionSet(PdfMatrix matrix)
        {
            this.matrix = matrix;
        }
        private ConditionSet(PdfMatrix matrix, double x, double y, int count)
            : this(matrix)
        {
            ProcessAssistant(x, y, count);
        }
        internal PdfMatrix ShowCondition
        {
            get
            {
                return matrix;
            }
        }
        internal void ProcessAssistant(double x, double y, int count)
        {
            double px = x;
            double py = y;
            matrix.TransformPoint(ref px, ref py);
            // Multiplying by 256 and adding 0.5 rounds to 8.8 fixed point. For example, 3.25
            // becomes 832, with integer part 3 (832>>8) and fraction 64 (832&255).
            int startX = (int)(px * 256 + 0.5);
            int startY = (int)(py * 256 + 0.5);
            px = x + count;
            py = y;
            matrix.TransformPoint(ref px, ref py);
            int endX = (int)(px * 256 + 0.5);
            int endY = (int)(py * 256 + 0.5);
            stepX = new CommandType(startX, endX, count);
            stepY = new CommandType(startY, endY, count);
        }
        internal void PublishComponent(double x, double y, int count)
        {
            matrix.TransformPoint(ref x, ref y);
            // The new stepping starts from each axis's current value, so the span continues
            // without a jump.
            stepX = new CommandType(stepX.BatchBuildPage, (int)(x * 256 + 0.5), count);
            stepY = new CommandType(stepY.BatchBuildPage, (int)(y * 256 + 0.5), count);
        }
        /// <summary>
        /// Mutates the given instance and returns that same instance, so callers that assign the
        /// result back keep the same object.
        /// </summary>
        public static ConditionSet BatchBuildPage(ConditionSet mapper)
        {
            mapper.stepX = CommandType.SelectControl(mapper.stepX);
            mapper.stepY = CommandType.SelectControl(mapper.stepY);
            return mapper;
        }
        internal void SelectControl(ref int x, ref int y)
        {
            x = stepX.BatchBuildPage;
            y = stepY.BatchBuildPage;
        }
    }
}
