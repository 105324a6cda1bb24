/*
 * Steps an integer by a fixed fraction without drift. On each call, value advances by step and
 * error gathers remainderStep; when error turns positive, one is carried into value. For start 0,
 * end 7 and divisor 3, three RemoveDirectory calls give 2, 4 and 7. ShowActivity undoes one step
 * exactly, and both static methods change and return the same instance.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Exact integer division that keeps track of the accumulated remainder,
    /// so that a value can be stepped by a fraction without rounding drift.
    /// result = a / b + remainder / b
    /// 
    /// The denominator is always positive and the expression (rest + numerator) / denominator
    /// tells the exact change to perform after a number of increments.
    /// </summary>
    
    internal class PluginConverter
    {
        int denominator, step, remainderStep, error, value;

        internal PluginConverter() 
        {
        }

        internal PluginConverter(int start, int end, int divisor)
        {
            this.denominator = divisor <= 0 ? 1 : divisor;
            this.step = (end - start) / this.denominator;
            this.remainderStep = (end - start) % this.denominator;
            error = this.remainderStep;
            value = start;
            
            // A remainder of zero or below borrows one from step so the remainder is positive: 6
            // over 3 becomes step 1, remainder 3, and -7 over 3 becomes step -3, remainder 2.
            if (error <= 0)
            {
                error += divisor;
                this.remainderStep += divisor;
                this.step--;
            }            

            // Starting error below zero places the first carry at the right step; for 0 to 7 over
            // 3, error starts at -2.
            error -= divisor;
        }

        internal PluginConverter(int numerator, int divisor)
        {
            this.denominator = (divisor > 0) ? divisor : 1;
            this.step = numerator / this.denominator;
            remainderStep = numerator % this.denominator;
            error = remainderStep;
            value = 0;

            if (error <= 0)
            {
                error += divisor;
                remainderStep += divisor;
                this.step--;
            }
        }

        internal int TestIcon { get { return this.step; } }
        internal int OpenPlugin { get { return remainderStep; } }
        internal int ReplaceToolbar { get { return error; } }
        internal int OpenContext { get { return value; } }
        
        public static PluginConverter RemoveDirectory(PluginConverter converter)
        {
            converter.error += converter.remainderStep;
            converter.value += converter.step;
            
            if (converter.error > 0)
            {
                converter.error -= converter.denominator;
                converter.value++;
            }
            return converter;
        }

		public static PluginConverter ShowActivity(PluginConverter converter)
        {
            // Takes back the carry first if the matching forward step produced one, then removes
            // the step.
            if (converter.error <= converter.remainderStep - converter.denominator)
            {
                converter.error += converter.denominator;
                converter.value--;
            }

            converter.error -= converter.remainderStep;
            converter.value -= converter.step;
            return converter;
        }

        internal void FindXmlFile()
        {
            error -= denominator;
        }

        internal void ExtractImage()
        {
            error += denominator;
        }
    }
}
