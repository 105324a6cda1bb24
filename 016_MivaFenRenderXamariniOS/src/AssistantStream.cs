/*
 * Steps an integer from a start to an end in a fixed number of equal steps using only integer
 * arithmetic, carrying the remainder so the fractional part is spread evenly. The constructors
 * split the distance into a quotient and a positive remainder. ++ and -- move one step forward or
 * back, and DetachAspect and ListRegistry shift the remainder accumulator by one divisor.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class AssistantStream
    {
        private int increment;
        private int integerY;
        private int modulusY;
        private int rest;

        private int bitmapY;

        internal AssistantStream()
        {
        }

        internal AssistantStream(int startValue, int endValue, int divisor)
        {
            this.increment = divisor > 0 ? divisor : 1;
            this.integerY = (endValue - startValue) / this.increment;
            this.modulusY = (endValue - startValue) % this.increment;
            this.rest = this.modulusY;

            this.bitmapY = startValue;

            // Keeps the remainder positive by borrowing one from the quotient, so truncating
            // division still steps correctly: start 0, end −3 and divisor 2 give quotient −2 and
            // remainder 1.
            if (this.rest <= 0)
            {
                this.rest += divisor;
                this.modulusY += divisor;
                this.integerY--;
            }

            this.rest -= divisor;
        }

        internal AssistantStream(int startValue, int endValue)
        {
            this.increment = endValue <= 0 ? 1 : endValue;
            this.integerY = startValue / this.increment;
            this.modulusY = startValue % this.increment;
            this.rest = this.modulusY;

            this.bitmapY = 0;

            if (this.rest <= 0)
            {
                this.rest += endValue;
                this.modulusY += endValue;
                this.integerY--;
            }
        }

        /// <summary>
        /// Returns the per-step quotient, not the divisor.
        /// </summary>
        internal int Increment
        {
            get
            {
                return this.integerY;
            }
        }

        internal int ModulusY
        {
            get
            {
                return this.modulusY;
            }
        }

        internal int Rest
        {
            get
            {
                return this.rest;
            }
        }

        internal int Y
        {
            get
            {
                return this.bitmapY;
            }
        }

        /// <summary>
        /// Example: 0 to 10 in 4 steps has quotient 2, remainder 2 and rest starting at −2; Y goes
        /// 2, 5, 7, 10.
        /// </summary>
        public static AssistantStream operator ++(AssistantStream scan)
        {
            scan.rest += scan.modulusY;

            scan.bitmapY += scan.integerY;

            if (scan.rest > 0)
            {
                scan.rest -= scan.increment;
                scan.bitmapY++;
            }

            return scan;
        }

        /// <summary>
        /// Reverses ++ exactly, undoing the carry first when rest shows that one was taken.
        /// </summary>
        public static AssistantStream operator --(AssistantStream scan)
        {
            if (scan.rest <= scan.modulusY - scan.increment)
            {
                scan.rest += scan.increment;
                scan.bitmapY--;
            }

            scan.rest -= scan.modulusY;

            scan.bitmapY -= scan.integerY;

            return scan;
        }

        internal void DetachAspect()
        {
            this.rest -= this.increment;
        }

        internal void ListRegistry()
        {
            this.rest += this.increment;
        }
    }
}
