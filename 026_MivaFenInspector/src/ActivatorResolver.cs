/*
 * Looks up records of integers in flat tables and copies either the matching record or a default
 * array into a caller's double buffer. Each table holds fixed-width records, and the width equals
 * the length of the matching default array. The constructor fills two of those defaults. The
 * record tables CloneMenuItem and ResolveNetwork start null, so searches against them yield the
 * default record until they are assigned. ChangeDomain separately remaps an integer through
 * OrderComponent, ShowConnection and the SelectProcess array.
 */
using System;
using System.Linq.Expressions;

namespace MivaFen.Inspector
{
    internal class ActivatorResolver
    {
        /// <summary>
        /// Initializes a new instance of the ActivatorResolver class.
        /// </summary>
        internal ActivatorResolver()
        {
            ActivatorResolver macroVariable = this;

            // BuildBitmap is the fallback record for CloneMenuItem searches; two of its positions
            // are set from table values and any others stay zero.
            int[] operand = new int[PaneManagerContextEditor.SaveLine(82433)];
            operand[PaneManagerContextEditor.SaveLine(82437)] = PaneManagerContextEditor.SaveLine(82441);
            operand[PaneManagerContextEditor.SaveLine(82445)] = PaneManagerContextEditor.SaveLine(82449);
            macroVariable.BuildBitmap = operand;

            ActivatorResolver stringVariable = this;

            // DetachRegistry is the fallback record for ResolveNetwork searches; ToggleDatabase
            // fills it in place using the 82457 argument.
            int[] expDelimiter = new int[PaneManagerContextEditor.SaveLine(82453)];
            PaneManagerContextEditor.ToggleDatabase(expDelimiter, 82457);
            stringVariable.DetachRegistry = expDelimiter;

            // DetachVector is only sized here, so its elements start at zero; SelectProcess and
            // the two record tables are not assigned by the constructor.
            DetachVector = new UInt16[PaneManagerContextEditor.SaveLine(82478)];
            EditBuilder = PaneManagerContextEditor.SaveLine(82482) != 0;
        }

        #region Properties

        internal Int32 ProcessMenu { get; set; }

        internal double SelectMenuItem { get; set; }

        internal double DisableAssistant { get; set; }

        internal double AddAssembly { get; set; }

        internal double CopyMethod { get; set; }

        internal double DisposeGroup { get; set; }

        internal double SaveAspect { get; set; }

        internal ContextService OrderComponent { get; set; }

        internal bool ExitToolbar { get; set; }

        internal bool EditBuilder { get; set; }

        internal XmlFileLayout FreeView { get; set; }

        internal XmlFileLayout RemoveGroup { get; set; }

        internal XmlFileLayout ShowConnection { get; set; }

        internal UInt16[] SelectProcess { get; set; }

        internal UInt16[] DetachVector { get; set; }

        internal Int32[] BuildBitmap { get; set; }

        internal Int32[] CloneMenuItem { get; set; }

        internal Int32[] DetachRegistry { get; set; }

        internal Int32[] ResolveNetwork { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Finds the entry for the value using binary search.
        /// </summary>
        /// <param name="lineAvailable">The value.</param>
        /// <param name="managerInitialized">The destination.</param>
        /// <returns>The output.</returns>
        internal bool ViewVector(Int32 lineAvailable, double[] managerInitialized)
        {
            // Searches CloneMenuItem with BuildBitmap as the fallback, so the destination needs
            // room for BuildBitmap.Length values; the result is the flag QuoteComponent returns.
            return QuoteComponent(lineAvailable, managerInitialized, CloneMenuItem, BuildBitmap);
        }

        internal void LoadReference(Int32 lineAvailable, double[] managerInitialized)
        {
            // The first stage writes the ResolveNetwork record, or DetachRegistry, straight into
            // the destination; the second search runs only when the returned flag equals the
            // tested value.
            if (QuoteComponent(lineAvailable, managerInitialized, ResolveNetwork, DetachRegistry) == (PaneManagerContextEditor.SaveLine(82353) != 0))
            {
                // The CloneMenuItem record goes into a scratch buffer so the first stage's output
                // is kept apart from the one slot written below; the buffer must hold a
                // BuildBitmap-width record or Array.Copy throws.
                double[] quality = new double[PaneManagerContextEditor.SaveLine(82357)];

                if (QuoteComponent(lineAvailable, quality, CloneMenuItem, BuildBitmap) == (PaneManagerContextEditor.SaveLine(82373) != 0))
                {
                    double arrayIndex = PaneManagerContextEditor.SaveLine(82361);

                    // One element of the second record, divided by a fixed divisor, overwrites a
                    // single slot of the destination.
                    managerInitialized[PaneManagerContextEditor.SaveLine(82365)] = quality[PaneManagerContextEditor.SaveLine(82369)] / arrayIndex;
                }
            }
        }

        /// <summary>
        /// Finds the entry for the value using binary search.
        /// </summary>
        /// <param name="lineAvailable">The value.</param>
        /// <param name="managerInitialized">The destination.</param>
        /// <param name="activeMessage">The source.</param>
        /// <param name="lastPropStore">The lookup.</param>
        /// <returns>The output.</returns>
        internal bool QuoteComponent(Int32 lineAvailable, double[] managerInitialized, Int32[] activeMessage, Int32[] lastPropStore)
        {
            // Record width is taken from the fallback array, so a match and the fallback copy the
            // same number of values.
            Int32 segventId = lastPropStore.Length;
            bool data = PaneManagerContextEditor.SaveLine(82377) != 0;

            // Without a table the fallback is copied and the flag keeps its initial value.
            if (activeMessage == null)
            {
                Array.Copy(lastPropStore, managerInitialized, segventId);
            }
            else
            {
                Int32 activityName = PaneManagerContextEditor.SaveLine(82381);
                // The upper index comes from the record count, found by integer division, less a
                // fixed adjustment; for example, a table of 10 values with width 4 gives 2 whole
                // records, and the last 2 values are never searched.
                Int32 distribution = (activeMessage.Length / segventId) - PaneManagerContextEditor.SaveLine(82385);

                while ((activityName > distribution) == (PaneManagerContextEditor.SaveLine(82413) != 0))
                {
                    // The midpoint is the sum of the bounds shifted right; a record begins at
                    // segventId * midpoint with its lower key, and its upper key sits at a fixed
                    // offset after it, so with width 3 and midpoint 2 the record starts at index
                    // 6.
                    Int32 annotation = (activityName + distribution) >> PaneManagerContextEditor.SaveLine(82389);

                    if (lineAvailable < activeMessage[segventId * annotation])
                    {
                        distribution = annotation - PaneManagerContextEditor.SaveLine(82393);
                    }
                    else if (lineAvailable > activeMessage[segventId * annotation + PaneManagerContextEditor.SaveLine(82397)])
                    {
                        activityName = annotation + PaneManagerContextEditor.SaveLine(82401);
                    }
                    else
                    {
                        // A match copies the whole record, key fields included, and needs
                        // segventId free slots after the fixed start offset in the destination.
                        Array.Copy(activeMessage, segventId * annotation, managerInitialized, PaneManagerContextEditor.SaveLine(82405), segventId);

                        data = PaneManagerContextEditor.SaveLine(82409) != 0;
                        break;
                    }
                }

                if (data == (PaneManagerContextEditor.SaveLine(82417) != 0))
                {
                    Array.Copy(lastPropStore, managerInitialized, segventId);
                }
            }

            return data;
        }

        /// <summary>
        /// OrderComponent is read before any null check, so it must be set first; when its
        /// RemoveProcess is null the input is returned unchanged.
        /// </summary>
        internal Int32 ChangeDomain(Int32 lineAvailable)
        {
            if (OrderComponent.RemoveProcess != null)
            {
                // The value passes through ShowConnection and then RemoveProcess only when
                // ShowConnection exists; otherwise the raw input reaches the range check.
                if (ShowConnection != null)
                {
                    lineAvailable = ShowConnection.HidePartition(lineAvailable);

                    lineAvailable = OrderComponent.RemoveProcess.ProcessMethod(lineAvailable);
                }

                // The null and length tests keep the SelectProcess read in bounds in the first
                // branch; otherwise inRange comes from a fixed value.
                bool inRange = SelectProcess != null && lineAvailable < SelectProcess.Length
                    ? (lineAvailable < PaneManagerContextEditor.SaveLine(82421)) == (PaneManagerContextEditor.SaveLine(82425) != 0)
                    : PaneManagerContextEditor.SaveLine(82429) != 0;

                if (inRange)
                {
                    // A value found in the table is replaced by its entry; otherwise the possibly
                    // remapped value is returned.
                    return SelectProcess[lineAvailable];
                }
            }

            return lineAvailable;
        }

        #endregion Methods
    }
}
