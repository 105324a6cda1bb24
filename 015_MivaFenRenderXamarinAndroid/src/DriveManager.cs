/*
 * Integer stepper that spreads a difference over a number of steps without floating point. Each
 * step advances value by lift, plus one extra unit whenever the accumulated remainder in modulus
 * turns positive. AttachControl steps forward and ShowControl steps back; both change the passed
 * instance in place and return it. The properties expose lift, remainder, modulus and value.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DriveManager
    {
        private int count;
        private int lift;
        private int remainder;
        private int modulus;
        private int value;
        internal DriveManager()
        {
        }
        /// <summary>
        /// A steps value of 0 or less divides by 1. When the remainder is 0 or negative, lift drops
        /// by one and steps is added to remainder, so the positive-modulus test still reaches the
        /// right total. Example: 0 to 10 in 4 steps gives lift 2, remainder 2 and modulus -2, and
        /// AttachControl then yields 2, 5, 7, 10.
        /// </summary>
        internal DriveManager(int start, int end, int steps)
        {
            this.count = ((steps > 0) ? steps : 1);
            this.lift = (end - start) / this.count;
            this.remainder = (end - start) % this.count;
            modulus = this.remainder;
            value = start;
            if (modulus <= 0)
            {
                modulus += steps;
                this.remainder += steps;
                this.lift--;
            }
            modulus -= steps;
        }
        /// <summary>
        /// Same split of total into steps, starting at value 0, but modulus is not shifted down by
        /// steps. FormatAssembly and ReduceTreeNode move it by count.
        /// </summary>
        internal DriveManager(int total, int steps)
        {
            this.count = ((steps > 0) ? steps : 1);
            this.lift = total / this.count;
            remainder = total % this.count;
            modulus = remainder;
            value = 0;
            if (modulus <= 0)
            {
                modulus += steps;
                remainder += steps;
                this.lift--;
            }
        }
        internal int DisconnectAssistant
        {
            get
            {
                return lift;
            }
        }
        internal int CheckComponent
        {
            get
            {
                return remainder;
            }
        }
        internal int Replace
        {
            get
            {
                return modulus;
            }
        }
        internal int CloneDockingPane
        {
            get
            {
                return value;
            }
        }
        public static DriveManager AttachControl(DriveManager interpolator)
        {
            interpolator.modulus += interpolator.remainder;
            interpolator.value += interpolator.lift;
            if (interpolator.modulus > 0)
            {
                interpolator.modulus -= interpolator.count;
                interpolator.value++;
            }
            return interpolator;
        }
        /// <summary>
        /// Moves value back by lift. When modulus is not above remainder, it first borrows one
        /// extra unit and adds count to modulus.
        /// </summary>
        public static DriveManager ShowControl(DriveManager interpolator)
        {
            if (interpolator.modulus <= interpolator.remainder)
            {
                interpolator.modulus += interpolator.count;
                interpolator.value--;
            }
            interpolator.modulus -= interpolator.remainder;
            interpolator.value -= interpolator.lift;
            return interpolator;
        }
        internal void FormatAssembly()
        {
            modulus -= count;
        }
        internal void ReduceTreeNode()
        {
            modulus += count;
        }
    }
}
