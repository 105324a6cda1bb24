/*
 * Steps an integer from a start toward an end over a fixed number of steps using only integer
 * arithmetic, in the manner of Bresenham's line algorithm. Each step adds the whole quotient of
 * the range over the divisor, and the remainder builds up in an error term that adds one extra
 * unit whenever it turns positive. The static methods move the given instance one step forward or
 * back and return it.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class Activator
    {
        private int modulus;

        private int quotient;

        private int remainder;

        private int error;

        private int current;

        internal Activator()
        {

        }

        internal Activator(int start, int end, int divisor)
        {
            this.modulus = divisor > 0 ? divisor : 1;
            this.quotient = (end - start) / this.modulus;
            this.remainder = (end - start) % this.modulus;
            this.error = this.remainder;
            this.current = start;
            // C# division truncates, so for a positive divisor a zero or negative remainder is
            // moved up by one divisor and the quotient down by one, keeping the remainder in 1 to
            // divisor; 8 over 4 becomes quotient 1, remainder 4.
            if (this.error <= 0)
            {
                this.error += divisor;
                this.remainder += divisor;
                this.quotient--;
            }
            // For 0 to 10 over 4 (quotient 2, remainder 2) the error starts at -2, and four
            // forward steps give 2, 5, 7 and 10.
            this.error -= divisor;
        }

        internal Activator(int total, int divisor)
        {
            this.modulus = divisor <= 0 ? 1 : divisor;
            this.quotient = total / this.modulus;
            this.remainder = total % this.modulus;
            this.error = this.remainder;
            this.current = 0;
            if (this.error <= 0)
            {
                this.error += divisor;
                this.remainder += divisor;
                this.quotient--;
            }
        }

        internal int BuildComponent
        {
            get
            {
                return this.quotient;
            }
        }

        internal int DeployIcon
        {
            get
            {
                return this.remainder;
            }
        }

        internal int InsertStore
        {
            get
            {
                return this.error;
            }
        }

        internal int ResolveAddin
        {
            get
            {
                return current;
            }
        }

        public static Activator PublishMenuItem(Activator item)
        {
            item.error += item.remainder;
            item.current += item.quotient;
            if (item.error > 0)
            {
                item.error -= item.modulus;
                item.current++;
            }
            return item;
        }

        public static Activator AllocateTextFile(Activator item)
        {
            if (item.error <= item.remainder)
            {
                item.error += item.modulus;
                item.current--;
            }
            item.error -= item.remainder;
            item.current -= item.quotient;
            return item;
        }

        internal void OrderConnection()
        {
            this.error -= modulus;
        }

        internal void PrintAction()
        {
            this.error += modulus;
        }
    }
}
