/*
 * Integer interpolator that splits a span into count steps without floating point: step holds the
 * whole quotient, remainder the leftover, and error accumulates remainders so value gains an extra
 * 1 whenever error turns positive. BatchBuildActivity advances one step and GenerateComponent
 * steps back; both mutate and return the same instance, and the four properties expose step,
 * remainder, error and value.
 */
namespace MivaFen.Render.Mono
{
    internal class ImageTable
    {
        private int count;
        private int step;
        private int remainder;
        private int error;
        private int value;
        
        internal ImageTable()
        {
        }
        internal ImageTable(int start, int end, int count)
        {
            this.count = (count>0) ? count : 1;
            this.step = (end - start) / this.count;
            this.remainder = (end - start) % this.count;
            this.error = this.remainder;
            this.value = start;
            // When the remainder is not positive (exact division, or C# truncation toward zero on
            // a negative span) step drops by one and count is added, keeping remainder in
            // 1..count. Example: 0 to -10 over 4 gives step -2, remainder -2, then step -3,
            // remainder 2.
            if (this.error <= 0)
            {
                this.error += count;
                this.remainder += count;
                this.step--;
            }
            // Biasing error by -count makes the first advance come out right: 0 to 10 over 4
            // yields 2, 5, 7, 10.
            this.error -= count;
               
        }
        /// <summary>
        /// Divides value into count parts starting from 0; unlike the other constructor, error is
        /// left unbiased, within 1..count for positive count.
        /// </summary>
        internal ImageTable(int value, int count)
        {
            this.count = (count > 0) ? count : 1;
            this.step = value / this.count;
            remainder = value % this.count;
            error = remainder;
            this.value = 0;
            if (error <= 0)
            {
                error += count;
                remainder += count;
                this.step--;
            } 
            
        }
        internal int ChangePlugin { get { return step; } }
        internal int RegisterMethod { get { return remainder; } }
        internal int Delete { get { return error; } }
        internal int RebuildTextFile { get { return value; } }
        public static ImageTable BatchBuildActivity(ImageTable table)
        { 
            table.error += table.remainder;
            table.value += table.step;
            if (table.error > 0)
            {
                table.error -= table.count;
                table.value++; 
            }
            return table;
        }
        public static ImageTable GenerateComponent(ImageTable table)
        { 
            // Undoes one BatchBuildActivity while error stays in (-count, 0]: the test holds only
            // when that forward step had carried.
            if (table.error + table.count <= table.remainder)
            {
                table.error += table.count;
                table.value--; 
            }
            table.error -= table.remainder;
            table.value -= table.step;
            return table;
        }
        internal void SplitConnection() { error -= count; }
        internal void ListView() { error += count; } 
    }
}
