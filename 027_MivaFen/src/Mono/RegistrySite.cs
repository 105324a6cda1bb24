/*
 * Writes check values into the tail of an int array using a field object and a growing cache of
 * generator values. Entry d of the cache is built from entry d-1 and the pair {1,
 * field.FormatControl(d-1)}. UncheckDevice treats all but the last count entries as input and
 * overwrites those last entries with the result.
 */
using System.Collections.Generic;

namespace MivaFen.Mono
{
    #region (class)RegistrySite

    internal sealed class RegistrySite
    {
        private ConditionTree field;
        private List<SolutionOptions> generators;

        #region (.ctor)RegistrySite(field)

        internal RegistrySite(ConditionTree field)
        {
            bool eq = ConditionTree.generatorToken.Equals(field);
            this.field = field;
            this.generators = new List<SolutionOptions>();
            // Entry 0 is the constant {1}, so building any higher entry always starts from an
            // existing last element.
            this.generators.Add(new SolutionOptions(field, new int[] { 1 }));
        }

        #endregion

        #region (func)BuildGenerator(degree)

        private SolutionOptions BuildGenerator(int degree)
        {
            // Missing degrees are built in order and kept, so each degree is computed only once
            // per instance.
            if (degree >= this.generators.Count)
            {
                SolutionOptions last = this.generators[this.generators.Count - 1];

                for (int index = this.generators.Count; index <= degree; index++)
                {
                    SolutionOptions current = last.ExitAssembly(new SolutionOptions(this.field, new int[] { 1, this.field.FormatControl(index - 1) }));

                    this.generators.Add(current);

                    last = current;
                }
            }

            return this.generators[degree];
        }

        #endregion

        #region (action)UncheckDevice(inputSet, count)

        internal void UncheckDevice(int[] inputSet, int count)
        {
            // Returns without change when count is 0 or leaves no input entries.
            if (count == 0) return;

            int length = inputSet.Length - count;

            if (length <= 0) return;

            SolutionOptions powerSet = BuildGenerator(count);
            int[] subset = new int[length];

            System.Array.Copy(inputSet, 0, subset, 0, length);

            SolutionOptions left = new SolutionOptions(this.field, subset);
            int[] oneSubset = left.ChangeRegistry(count, 1).FormatControl(powerSet)[1].HidePackage();
            // A result shorter than count is right-aligned with zeros before it: for count 10 and
            // 7 values, three zeros go in first and the values follow.
            int offset = count - oneSubset.Length;
            for (int i = 0; i < offset; i++)
            {
                inputSet[length + i] = 0;
            }
            System.Array.Copy(oneSubset, 0, inputSet, length + offset, oneSubset.Length);
        }

        #endregion
    }

    #endregion
}
