/*
 * Steps an integer in equal parts with an error term, Bresenham style, so that a distance or a
 * quotient is spread exactly over a set number of steps. A constructor splits the distance into a
 * whole quotient and a remainder kept in 1..divisor. SortActivator advances one step and
 * CloneNetwork undoes one; both change and return the same instance.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class MemorySettings
    {
        private int counterValue;
        private int iterationIndex;
        private int windowCount;
        private int indexLocal;
        private int iterationCount;

        internal MemorySettings()
        {
        }

        internal MemorySettings(int start, int end, int precision)
        {
            this.counterValue = precision <= 0 ? 1 : precision;
            this.iterationIndex = (end - start) / this.counterValue;
            this.windowCount = (end - start) % this.counterValue;
            indexLocal = this.windowCount;
            iterationCount = start;
            // C# division truncates toward zero, so a remainder of zero or below is lifted by one
            // divisor and the quotient lowered: 6 / 3 becomes 1 rem 3, and −7 / 3 becomes −3 rem
            // 2.
            if (indexLocal <= 0)
            {
                indexLocal += precision;
                this.windowCount += precision;
                this.iterationIndex--;
            }
            // Starts the error term one divisor low. With start 0, end 7 and precision 3, the
            // steps give 2, 4 and then 7; the third step is the first where the error goes above
            // zero.
            indexLocal -= precision;
        }

        internal MemorySettings(int divident, int divisor)
        {
            this.counterValue = divisor > 0 ? divisor : 1;
            this.iterationIndex = divident / this.counterValue;
            this.windowCount = divident % this.counterValue;
            indexLocal = this.windowCount;
            iterationCount = 0;
            if (indexLocal <= 0)
            {
                indexLocal += divisor;
                this.windowCount += divisor;
                this.iterationIndex--;
            }
        }

        internal int PublishXmlFile
        {
            get
            {
                return this.iterationIndex;
            }
        }

        internal int OpenBitmap
        {
            get
            {
                return this.windowCount;
            }
        }

        internal int GeneratePage
        {
            get
            {
                return this.indexLocal;
            }
        }

        internal int CopyMethod
        {
            get
            {
                return this.iterationCount;
            }
        }

        public static MemorySettings SortActivator(MemorySettings buffer)
        {
            buffer.indexLocal += buffer.windowCount;
            buffer.iterationCount += buffer.iterationIndex;
            if (buffer.indexLocal > 0)
            {
                buffer.indexLocal -= buffer.counterValue;
                buffer.iterationCount++;
            }
            return buffer;
        }

        /// <summary>
        /// Steps the other way, borrowing one from the count when the forward step carried.
        /// </summary>
        public static MemorySettings CloneNetwork(MemorySettings buffer)
        {
            if (buffer.indexLocal <= buffer.windowCount - buffer.counterValue)
            {
                buffer.indexLocal += buffer.counterValue;
                buffer.iterationCount--;
            }
            buffer.indexLocal -= buffer.windowCount;
            buffer.iterationCount -= buffer.iterationIndex;
            return buffer;
        }

        /// <summary>
        /// SortDomain and SelectDomain move only the error term by one divisor and leave the value
        /// as it is.
        /// </summary>
        internal void SortDomain()
        {
            indexLocal -= counterValue;
        }

        internal void SelectDomain()
        {
            indexLocal += counterValue;
        }
    }
}
