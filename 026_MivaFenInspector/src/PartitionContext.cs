/*
 * Keeps a list of SolutionHelper items in step with a flat array stored under previousFilter in a
 * dictionary. Each item takes two array slots, a ControlConverter holding its name followed by its
 * dictionary. The list overrides write to or remove from the array before or after calling the
 * base list operation. Inserts and replacements are gated on a -1 result from SortConfig for the
 * new item's dictionary, so an item that fails the check changes neither the list nor the array.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Inspector
{
    public class PartitionContext : Collection<SolutionHelper>
    {
        /// <summary>
        /// The dictionary that owns the pair array. BuildDomain exposes it.
        /// </summary>
        QueueType firstContainer;

        internal PartitionContext()
        {
            // The parameterless constructor starts from a new ActivityAttribute holding an empty
            // array, which the overrides below rely on being present.
            this.firstContainer = new ActivityAttribute();

            this.firstContainer[SolutionEventArgs.previousFilter] = new QueueOptions();
        }

        internal PartitionContext(QueueType firstContainer)
        {
            this.firstContainer = firstContainer;

            QueueOptions previousFilter = firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;

            if (previousFilter == null)
            {
                previousFilter = new QueueOptions();

                // A missing array is created and attached, so the overrides always find one under
                // previousFilter.
                firstContainer[SolutionEventArgs.previousFilter] = previousFilter;
            }

            int index = 0;

            // Pairs are read two slots at a time, so an odd trailing slot is ignored. For example,
            // a count of 5 gives 5 / 2 = 2 pairs, from slots 0–1 and 2–3. A pair whose slots have
            // the wrong types is skipped.
            for (int i = 0; i < previousFilter.AttachAspect / 2; i++)
            {
                ControlConverter type = previousFilter[2 * i] as ControlConverter;

                if (type != null)
                {
                    QueueType firstContainer2 = previousFilter[2 * i + 1] as QueueType;

                    if (firstContainer2 != null)
                    {
                        SolutionHelper element = new SolutionHelper(type.DisconnectToolbar, firstContainer2);

                        // base.InsertItem adds to the list without touching the array, since these
                        // pairs are already stored there.
                        base.InsertItem(index++, element);
                    }
                }
            }
        }

        internal QueueType BuildDomain
        {
            get { return firstContainer; }
        }

        protected override void InsertItem(int index, SolutionHelper newItem)
        {
            QueueOptions generatorEnabled = firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;

            if (generatorEnabled.SortConfig(newItem.BuildDomain.HideSolution) == -1)
            {
                // The pair goes to slots 2 * index and 2 * index + 1. For example, index 1 writes
                // the name to slot 2 and the dictionary to slot 3.
                generatorEnabled.DeleteProject(2 * index, new ControlConverter(newItem.HideSolution));

                generatorEnabled.DeleteProject(2 * index + 1, newItem.BuildDomain.HideSolution);

                base.InsertItem(index, newItem);
            }
        }

        protected override void SetItem(int index, SolutionHelper newItem)
        {
            QueueOptions generatorEnabled = firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;

            if (generatorEnabled.SortConfig(newItem.BuildDomain.HideSolution) == -1)
            {
                // The pair is found by the replaced item's dictionary, since array slots can
                // differ from list positions after a skipped pair.
                int valueIndex = generatorEnabled.SortConfig(this[index].BuildDomain.HideSolution);

                generatorEnabled[valueIndex - 1] = new ControlConverter(newItem.HideSolution);

                generatorEnabled[valueIndex] = newItem.BuildDomain.HideSolution;

                base.SetItem(index, newItem);
            }
        }

        protected override void RemoveItem(int index)
        {
            QueueOptions generatorEnabled = firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;

            // The pair is found by the item's dictionary, since array slots can differ from list
            // positions after a skipped pair.
            int valueIndex = generatorEnabled.SortConfig(this[index].BuildDomain.HideSolution);

            base.RemoveItem(index);

            // The value slot is removed before the key slot so removing valueIndex first leaves
            // valueIndex - 1 pointing at the key.
            generatorEnabled.ReplaceTemplate(valueIndex);

            generatorEnabled.ReplaceTemplate(valueIndex - 1);
        }

        protected override void ClearItems()
        {
            QueueOptions generatorEnabled = firstContainer[SolutionEventArgs.previousFilter] as QueueOptions;

            // DeployPartition is applied to the array before the list is emptied.
            generatorEnabled.DeployPartition();

            base.ClearItems();
        }
    }
}
