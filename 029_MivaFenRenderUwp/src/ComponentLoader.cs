/*
 * Steps an integer value across a range in whole increments and spreads the division remainder
 * through an error term, as a line-drawing stepper does. The constructors split the difference
 * into a quotient and a remainder. The static forward step adds the quotient, plus one extra unit
 * whenever the error turns positive, and the reverse step undoes that. For start 0, end 10 and 4
 * steps, the successive values are 2, 5, 7 and 10.
 */
namespace MivaFen.Render.Uwp
{
    internal class ComponentLoader
    {
        private int divisor;
        private int quotient;
        private int remainder;
        private int error;
        private int value;

        internal ComponentLoader()
        {

        }

        internal ComponentLoader(int start, int end, int steps)
        {
            divisor = steps > 0 ? steps : 1;
            quotient = (end - start) / divisor;
            remainder = (end - start) % divisor;
            error = remainder;
            value = start;
            // In C# the remainder takes the sign of the dividend, so a zero or negative remainder
            // is raised by one step and the quotient lowered to match. For a difference of -10
            // over 4 steps this gives quotient -3 and remainder 2.
            if (error <= 0)
            {
                error += steps;
                remainder += steps;
                quotient--;
            }
            // Starting the error one step below the remainder delays the first extra unit. With
            // remainder 2 over 4 steps, the error starts at -2.
            error -= steps;
        }

        /// <summary>
        /// Ratio form: the value starts at 0 and the error starts at the remainder, without the
        /// one-step offset that the range form applies.
        /// </summary>
        internal ComponentLoader(int numerator, int denominator)
        {
            divisor = denominator > 0 ? denominator : 1;
            quotient = numerator / divisor;
            remainder = numerator % divisor;
            error = remainder;
            value = 0;
            if (error <= 0)
            {
                error += denominator;
                remainder += denominator;
                quotient--;
            }
        }

        internal int CheckAspect
        {
            get
            {
                return quotient;
            }
        }

        internal int QuoteBitmap
        {
            get
            {
                return remainder;
            }
        }

        internal int BuildReference
        {
            get
            {
                return error;
            }
        }

        internal int BuildStream
        {
            get
            {
                return value;
            }
        }

        public static ComponentLoader ToggleToolbar(ComponentLoader loader)
        {
            loader.error += loader.remainder;
            loader.value += loader.quotient;
            // A positive error means the carried remainder has reached a full unit, so one divisor
            // is taken back and the value gets the extra unit.
            if (loader.error > 0)
            {
                loader.error -= loader.divisor;
                loader.value++;
            }

            return loader;
        }

        public static ComponentLoader PrintPackage(ComponentLoader loader)
        {
            // Undoes one forward step. The extra unit is removed first when the error shows it was
            // added.
            if (loader.error <= loader.remainder - loader.divisor)
            {
                loader.error += loader.divisor;
                loader.value -= 1;
            }
            loader.error -= loader.remainder;
            loader.value -= loader.quotient;

            return loader;
        }

        internal void ExitOutline()
        {
            error -= divisor;
        }

        internal void UnregisterActivity()
        {
            error += divisor;
        }
    }
}
