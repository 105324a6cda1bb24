/*
 * Holds a point as two doubles and measures its straight-line distance to another point, keeping
 * the last distance in screenSpeed.
 */
namespace SeldaZo
{
    using System;

    internal class AssistantInvoker
    {
        /// <summary>
        /// Distances at or below this threshold count as no movement in FindStub.
        /// </summary>
        internal const double IconStub = 9.9999998245167E-15;

        internal double firstOffset;
        internal double secondOffset;
        /// <summary>
        /// Zero until FindStub runs; then the last distance it computed.
        /// </summary>
        internal double screenSpeed;

        internal AssistantInvoker(double firstCol, double secondCol)
        {
            this.firstOffset = firstCol;
            this.secondOffset = secondCol;
            this.screenSpeed = 0;
        }

        /// <summary>
        /// Example: from (0,0) to (3,4) the distance is 5 and the result is true; for the same
        /// point it is 0 and false. A null argument throws.
        /// </summary>
        internal bool FindStub(AssistantInvoker supportAddress)
        {
            Double x = supportAddress.firstOffset - this.firstOffset;
            Double y = supportAddress.secondOffset - this.secondOffset;
            this.screenSpeed = Math.Sqrt(x * x + y * y);
            return this.screenSpeed > IconStub;
        }
    }
}
