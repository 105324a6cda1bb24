/*
 * Steps an integer value across a range in equal whole-number increments, spreading the division
 * remainder with an error term in the manner of Bresenham line stepping. A constructor splits the
 * range into quotient and remainder. SelectControl advances one step and PrintDisk steps back, and
 * the properties expose quotient, remainder, error and current value. The steppers change the
 * object in place and also return it.
 */
namespace SeldaZo {
    internal class CommandType {
        private int divisor;
        private int quotient;
        private int remainder;
        private int error;
        private int value;
        internal CommandType() {
        }
        /// <summary>
        /// The remainder is normalized into 1..steps, with the quotient lowered by one, so the
        /// carry test in SelectControl works for exact and negative ranges. Example: 0 to 10 in 4
        /// steps gives quotient 2, remainder 2 and error -2, and successive SelectControl calls
        /// yield 2, 5, 7, 10.
        /// </summary>
        internal CommandType(int start, int end, int steps) {
            this.divisor = steps > 0 ? steps : 1;
            this.quotient = (end - start) / this.divisor;
            this.remainder = (end - start) % this.divisor;
            this.error = this.remainder;
            this.value = start;
            if (this.error <= 0) {
                this.error += steps;
                this.remainder += steps;
                this.quotient--;
            }
            this.error -= steps;
        }
        /// <summary>
        /// Unlike the range constructor, this one leaves the error at the normalized remainder
        /// without subtracting the divisor; DeployOutline and TestAssembly shift the error by one
        /// divisor.
        /// </summary>
        internal CommandType(int numerator, int denominator) {
            this.divisor = denominator > 0 ? denominator : 1;
            this.quotient = numerator / this.divisor;
            this.remainder = numerator % this.divisor;
            this.error = this.remainder;
            this.value = 0;
            if (this.error <= 0) {
                this.error += denominator;
                this.remainder += denominator;
                this.quotient--;
            }
        }
        internal int ShowCondition {
            get {
                return this.quotient;
            }
        }
        internal int ProcessAssistant {
            get {
                return this.remainder;
            }
        }
        internal int PublishComponent {
            get {
                return this.error;
            }
        }
        internal int BatchBuildPage {
            get {
                return this.value;
            }
        }
        public static CommandType SelectControl(CommandType stepper) {
            stepper.error += stepper.remainder;
            stepper.value += stepper.quotient;
            if (stepper.error > 0) {
                stepper.error -= stepper.divisor;
                stepper.value++;
            }
            return stepper;
        }
        public static CommandType PrintDisk(CommandType stepper) {
            if (stepper.error <= stepper.remainder) {
                stepper.error += stepper.divisor;
                stepper.value--;
            }
            stepper.error -= stepper.remainder;
            stepper.value -= stepper.quotient;
            return stepper;
        }
        internal void DeployOutline() {
            this.error -= this.divisor;
        }
        internal void TestAssembly() {
            this.error += this.divisor;
        }
    }
}
