/*
 * Steps an integer from a start toward an end in count near-equal increments using only integer
 * arithmetic. The leftover of the division is carried in an error term. InsertXmlFile moves one
 * step forward and ResolveClient one step back, both on the instance passed in. ListPartition and
 * GenerateActivator shift only the error term by the divisor.
 */
namespace SeldaZo
{
    internal class StreamCollection
    {
        private int divisor;
        private int quotient;
        private int remainder;
        private int error;
        private int value;

        internal StreamCollection()
        {
        }

        internal StreamCollection(int start, int end, int count)
        {
            // A count of zero or less divides by 1 instead.
            this.divisor = ((count > 0) ? count : 1);
            this.quotient = (end - start) / this.divisor;
            this.remainder = (end - start) % this.divisor;
            this.error = this.remainder;
            this.value = start;
            // Keeps the remainder positive by borrowing one from the quotient. For start 0, end
            // -3, count 2, C# truncation gives quotient -1 and remainder -1, which become -2 and
            // 1.
            if (this.error <= 0)
            {
                this.error += count;
                this.remainder += count;
                this.quotient--;
            }
            // Example start 0, end 10, count 4: quotient 2, remainder 2, error 2 - 4 = -2. Four
            // steps then give 2, 5, 7, 10.
            this.error -= count;
        }

        internal StreamCollection(int length, int count)
        {
            this.divisor = ((count <= 0) ? 1 : count);
            this.quotient = length / this.divisor;
            this.remainder = length % this.divisor;
            this.error = this.remainder;
            // Unlike the three-argument form, the error is not lowered by count, so it starts at
            // the remainder.
            this.value = 0;
            if (this.error <= 0)
            {
                this.error += count;
                this.remainder += count;
                this.quotient--;
            }
        }

        internal int CopyAssistant
        {
            get { return this.quotient; }
        }

        internal int GenerateTeltanex
        {
            get { return this.remainder; }
        }

        internal int ChangeVector
        {
            get { return this.error; }
        }

        internal int ReduceBuilder
        {
            get { return this.value; }
        }

        // Advances the value by one step.
        public static StreamCollection InsertXmlFile(StreamCollection stepper)
        {
            // Adds the quotient each step, plus one whenever the accumulated error turns positive.
            // The same object is returned.
            stepper.error += stepper.remainder;
            stepper.value += stepper.quotient;
            if (stepper.error > 0)
            {
                stepper.error -= stepper.divisor;
                stepper.value++;
            }
            return stepper;
        }

        // Moves the value back by one step.
        public static StreamCollection ResolveClient(StreamCollection stepper)
        {
            // Reverses a forward step. In the example, from value 5 and error -2 it returns to
            // value 2 and error 0.
            if (stepper.error + stepper.divisor <= stepper.remainder)
            {
                stepper.error += stepper.divisor;
                stepper.value--;
            }
            stepper.error -= stepper.remainder;
            stepper.value -= stepper.quotient;
            return stepper;
        }

        internal void ListPartition()
        {
            this.error -= this.divisor;
        }

        internal void GenerateActivator()
        {
            this.error += this.divisor;
        }
    }
}
