#nullable disable
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Integer stepper that moves a value by a rational step with no division per step, carrying
    /// the remainder in an error term.
    /// </summary>
    internal class LineInterpolator
    {
        private int count;

        private int left;

        private int remainder;

        private int modulo;

        private int y;

        internal LineInterpolator()
        {
        }

        internal LineInterpolator(int y1, int y2, int count)
        {
            // A divisor of zero or less becomes 1, so the divisions below cannot throw.
            this.count = ((count <= 0) ? 1 : (count));
            this.left = (y2 - y1) / this.count;
            this.remainder = (y2 - y1) % this.count;
            modulo = this.remainder;
            y = y1;
            // C# division truncates toward zero. This step moves the remainder into 1..divisor and
            // floors the quotient: -7 / 3 gives -2 rem -1, which becomes -3 rem 2.
            if (modulo <= 0)
            {
                modulo += count;
                this.remainder += count;
                this.left--;
            }

            // The error starts one divisor below the remainder, so it crosses 0 on the right
            // steps. From 0 to 10 in 3 steps: quotient 3, remainder 1, error -2; Increment then
            // yields 3, 6, 10.
            modulo -= count;
        }

        internal LineInterpolator(int y, int count)
        {
            this.count = ((count <= 0) ? 1 : (count));
            this.left = y / this.count;
            remainder = y % this.count;
            modulo = remainder;
            this.y = 0;
            if (modulo <= 0)
            {
                modulo += count;
                remainder += count;
                this.left--;
            }
        }

        internal int Left => left;

        internal int Remainder => remainder;

        internal int Modulo => modulo;

        internal int Y => y;

        /// <summary>
        /// One forward step. When the error passes 0 it wraps by the divisor and the value gains
        /// one extra unit.
        /// </summary>
        public static LineInterpolator Increment(LineInterpolator instance)
        {
            instance.modulo += instance.remainder;
            instance.y += instance.left;
            if (instance.modulo > 0)
            {
                instance.modulo -= instance.count;
                instance.y++;
            }

            return instance;
        }

        /// <summary>
        /// Exact inverse of Increment.
        /// </summary>
        public static LineInterpolator Decrement(LineInterpolator instance)
        {
            if (instance.modulo <= instance.remainder - instance.count)
            {
                instance.modulo += instance.count;
                instance.y--;
            }

            instance.modulo -= instance.remainder;
            instance.y -= instance.left;
            return instance;
        }

        internal void AdjustForward()
        {
            // Shifts the error by one divisor without touching the value; AdjustBackward undoes it.
            modulo -= count;
        }

        internal void AdjustBackward()
        {
            modulo += count;
        }
    }
}
