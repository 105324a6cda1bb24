/*
 * Represents an integer rectangle by four public edge fields. lineAvailable and activeMessage lie
 * on one axis and managerInitialized and lastPropStore on the other, with ReplaceComponent and
 * AttachDrive giving the extent on each axis. Members order the edges, grow to cover another
 * rectangle, test overlap, split into pieces, intersect, unite and compare, mostly by choosing the
 * smaller or larger edge field by field. The intersection and union helpers return the other
 * operand when one has lineAvailable greater than activeMessage, and treat equal lineAvailable and
 * activeMessage as a special case.
 */
namespace MivaFen.Inspector
{
using System;
using System.ComponentModel;

            [EditorBrowsable(EditorBrowsableState.Never)]

    public class PartitionAttribute
    {

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int lineAvailable;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int managerInitialized;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int activeMessage;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int lastPropStore;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute()
        {
        }

        /// <summary>
        /// Each argument goes to the field of the same name. The assignment order below differs
        /// from the parameter order, but no field depends on another.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            this.lineAvailable = lineAvailable;
            this.activeMessage = activeMessage;
            this.managerInitialized = managerInitialized;
            this.lastPropStore = lastPropStore;
        }

        /// <summary>
        /// Copies the four edge values from the given instance. Nothing is shared after
        /// construction.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute(PartitionAttribute lineAvailable)
        {
            this.lineAvailable     = lineAvailable.lineAvailable;
            this.managerInitialized = lineAvailable.managerInitialized;
            this.activeMessage    = lineAvailable.activeMessage;
            this.lastPropStore    = lineAvailable.lastPropStore;
        }

        /// <summary>
        /// Converts double edges to integers through ToggleDatabase, so the edges come out ordered
        /// and rounded.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore)
        {
            ToggleDatabase(lineAvailable, managerInitialized, activeMessage, lastPropStore, out this.lineAvailable, out this.managerInitialized, out this.activeMessage, out this.lastPropStore);
        }

        /// <summary>
        /// Extent along the first axis, activeMessage minus lineAvailable. For example, edges 2 and
        /// 10 give 8, and the result is negative when the edges are out of order.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int ReplaceComponent
        {
            get
            {
                return activeMessage - lineAvailable;
            }
        }

        /// <summary>
        /// Extent along the second axis, lastPropStore minus managerInitialized.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int AttachDrive
        {
            get
            {
                return lastPropStore - managerInitialized;
            }
        }

        /// <summary>
        /// First swaps values so that the first is no greater than the third and the second no
        /// greater than the fourth. For example, (10, 2, 1, 5) becomes (1, 2, 10, 5). The lower
        /// edges are then shifted by a fixed amount and floored, and the upper edges shifted by a
        /// fixed amount and ceiled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ToggleDatabase(double lineAvailable, double managerInitialized, double activeMessage, double lastPropStore, out int childVariable, out int messageCollection, out int activeManager, out int addressAvailable)
        {
            if (lineAvailable > activeMessage)
            {
                double activeAgent = activeMessage;
                activeMessage = lineAvailable;
                lineAvailable = activeAgent;
            }

            if (managerInitialized > lastPropStore)
            {
                double lastEditor = lastPropStore;
                lastPropStore = managerInitialized;
                managerInitialized = lastEditor;
            }

            childVariable   = (int) Math.Floor(lineAvailable + PaneManagerContextEditor.AttachDrive(43641));
            messageCollection = (int) Math.Floor(managerInitialized + PaneManagerContextEditor.AttachDrive(43649));
            activeManager  = (int) Math.Ceiling(activeMessage - PaneManagerContextEditor.AttachDrive(43657));
            addressAvailable = (int) Math.Ceiling(lastPropStore - PaneManagerContextEditor.AttachDrive(43665));
        }

        /// <summary>
        /// Applies the same swap in place to the integer fields.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EditConfig()
        {
            if (lineAvailable > activeMessage)
            {
                var lrValue = activeMessage;
                activeMessage = lineAvailable;
                lineAvailable = lrValue;
            }

            if (managerInitialized > lastPropStore)
            {
                int temp = lastPropStore;
                lastPropStore = managerInitialized;
                managerInitialized = temp;
            }
        }

        /// <summary>
        /// Grows this rectangle in place to cover the given edges. For example, (0, 0, 10, 10) with
        /// (5, -3, 20, 8) becomes (0, -3, 20, 10).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void RemoveProcess(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            this.lineAvailable     = Math.Min(this.lineAvailable, lineAvailable);
            this.managerInitialized = Math.Min(this.managerInitialized, managerInitialized);
            this.activeMessage    = Math.Max(this.activeMessage, activeMessage);
            this.lastPropStore    = Math.Max(this.lastPropStore, lastPropStore);
        }

        /// <summary>
        /// Builds the overlap of the two rectangles. If the overlap has no width, a fixed value is
        /// returned; otherwise the result is whether it has positive height. For example, (0, 0,
        /// 10, 10) and (5, 5, 20, 20) overlap in (5, 5, 10, 10), so the result is true.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool DisposeMethod(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            var left   = Math.Max(this.lineAvailable, lineAvailable);
            var top    = Math.Max(this.managerInitialized, managerInitialized);
            var right  = Math.Min(this.activeMessage, activeMessage);
            var bottom = Math.Min(this.lastPropStore, lastPropStore);

            return right <= left ? PaneManagerContextEditor.SaveLine(43673) != 0 : bottom > top;
        }

        /// <summary>
        /// Returns null unless the count matches one of two fixed values. One branch splits this
        /// rectangle once into an array of the requested length. The other splits this rectangle,
        /// then splits two of the resulting pieces again, into an array of fixed size.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PartitionAttribute[] ExitAssistant(int lineAvailable)
        {
            PartitionAttribute[] result = null;

            int i = lineAvailable;
            if (i == PaneManagerContextEditor.SaveLine(43677))
            {
                result = new PartitionAttribute[lineAvailable];
                EditSymbol(this, result, PaneManagerContextEditor.SaveLine(43685));
            }
            else if (i == PaneManagerContextEditor.SaveLine(43681))
            {
                result = new PartitionAttribute[PaneManagerContextEditor.SaveLine(43689)];
                EditSymbol(this, result, PaneManagerContextEditor.SaveLine(43693));
                EditSymbol(result[PaneManagerContextEditor.SaveLine(43697)], result, PaneManagerContextEditor.SaveLine(43701));
                EditSymbol(result[PaneManagerContextEditor.SaveLine(43705)], result, PaneManagerContextEditor.SaveLine(43709));
            }

            return result;
        }

        /// <summary>
        /// Splits the source along the lineAvailable and activeMessage axis, keeping the other two
        /// edges, and writes the pieces at the given index and at a fixed step after it. The second
        /// piece's width is the total width minus the first piece's width, so it always ends at the
        /// source's activeMessage and takes any remainder from the integer division.
        /// </summary>
        private static void EditSymbol(PartitionAttribute lineAvailable, PartitionAttribute[] managerInitialized, int activeMessage)
        {
            int sizeDelta  = lineAvailable.ReplaceComponent;
            int sizeDelta2 = lineAvailable.AttachDrive;

            managerInitialized[activeMessage] =
                new PartitionAttribute(
                    lineAvailable.lineAvailable,
                    lineAvailable.managerInitialized,
                    lineAvailable.lineAvailable + sizeDelta / PaneManagerContextEditor.SaveLine(43713),
                    lineAvailable.lastPropStore);

            managerInitialized[activeMessage + PaneManagerContextEditor.SaveLine(43717)] =
                new PartitionAttribute(
                    managerInitialized[activeMessage].activeMessage,
                    lineAvailable.managerInitialized,
                    managerInitialized[activeMessage].activeMessage + (sizeDelta - managerInitialized[activeMessage].ReplaceComponent),
                    lineAvailable.lastPropStore);
        }

        /// <summary>
        /// Returns a new array holding the four edge fields at fixed indices.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double[] AttachNetwork()
        {
            double[] vec = new double[PaneManagerContextEditor.SaveLine(43721)];
            vec[PaneManagerContextEditor.SaveLine(43725)] = lineAvailable;
            vec[PaneManagerContextEditor.SaveLine(43729)] = managerInitialized;
            vec[PaneManagerContextEditor.SaveLine(43733)] = activeMessage;
            vec[PaneManagerContextEditor.SaveLine(43737)] = lastPropStore;
            return vec;
        }

        /// <summary>
        /// Intersects two rectangles. If either has lineAvailable greater than activeMessage, the
        /// other is returned as is. For example, (0, 0, 10, 10) with (5, 5, 20, 20) gives (5, 5,
        /// 10, 10).
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PartitionAttribute ReduceDialog(PartitionAttribute lineAvailable, PartitionAttribute managerInitialized)
        {
            if (lineAvailable.lineAvailable > lineAvailable.activeMessage) return managerInitialized;
            if (managerInitialized.lineAvailable > managerInitialized.activeMessage) return lineAvailable;

            int baseIndex = PaneManagerContextEditor.SaveLine(43741);
            int baseSize = PaneManagerContextEditor.SaveLine(43745);
            int delta = PaneManagerContextEditor.SaveLine(43749);

            var rect = new PartitionAttribute(baseIndex, baseSize, delta, PaneManagerContextEditor.SaveLine(43753));

            // If the first rectangle has zero width, a fixed comparison decides this branch.
            // Otherwise it is taken when the second has zero width, and the rectangle built from
            // fixed values is returned.
            if (lineAvailable.lineAvailable == lineAvailable.activeMessage ? PaneManagerContextEditor.SaveLine(43757) != 0 : managerInitialized.lineAvailable == managerInitialized.activeMessage)
            {
                return rect;
            }

            rect.lineAvailable = lineAvailable.lineAvailable < managerInitialized.lineAvailable? managerInitialized.lineAvailable : lineAvailable.lineAvailable;
            rect.managerInitialized = lineAvailable.managerInitialized < managerInitialized.managerInitialized? managerInitialized.managerInitialized : lineAvailable.managerInitialized;
            rect.activeMessage = lineAvailable.activeMessage > managerInitialized.activeMessage? managerInitialized.activeMessage : lineAvailable.activeMessage;
            rect.lastPropStore = lineAvailable.lastPropStore > managerInitialized.lastPropStore? managerInitialized.lastPropStore : lineAvailable.lastPropStore;

            // A crossed result, where the upper edge falls below the lower on either axis, is
            // reset to one fixed value on all four edges.
            if (rect.activeMessage < rect.lineAvailable ? PaneManagerContextEditor.SaveLine(43761) != 0 : rect.lastPropStore < rect.managerInitialized)
            {
                int emptyValue = PaneManagerContextEditor.SaveLine(43765);
                rect.lastPropStore      = emptyValue;
                rect.managerInitialized = emptyValue;
                rect.activeMessage     = emptyValue;
                rect.lineAvailable      = emptyValue;
            }

            return rect;
        }

        /// <summary>
        /// Writes the intersection into the given object. In the two out-of-order cases the
        /// caller's reference is replaced by one of the inputs, so the two then share one object.
        /// Otherwise the passed object's fields are overwritten, so it must be non-null.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static void ReduceDialog(PartitionAttribute lineAvailable, PartitionAttribute managerInitialized, ref PartitionAttribute activeMessage)
        {
            if (lineAvailable.lineAvailable > lineAvailable.activeMessage)
            {
                activeMessage = managerInitialized;
                return;
            }

            if (managerInitialized.lineAvailable > managerInitialized.activeMessage)
            {
                activeMessage = lineAvailable;
                return;
            }

            if (lineAvailable.lineAvailable == lineAvailable.activeMessage ? PaneManagerContextEditor.SaveLine(43769) != 0 : managerInitialized.lineAvailable == managerInitialized.activeMessage)
            {
                int emptyValue = PaneManagerContextEditor.SaveLine(43773);
                activeMessage.lineAvailable      = emptyValue;
                activeMessage.managerInitialized = emptyValue;
                activeMessage.activeMessage     = emptyValue;
                activeMessage.lastPropStore      = emptyValue;
                return;
            }

            activeMessage.lineAvailable = lineAvailable.lineAvailable < managerInitialized.lineAvailable ? managerInitialized.lineAvailable : lineAvailable.lineAvailable;
            activeMessage.managerInitialized = lineAvailable.managerInitialized < managerInitialized.managerInitialized ? managerInitialized.managerInitialized : lineAvailable.managerInitialized;
            activeMessage.activeMessage = lineAvailable.activeMessage > managerInitialized.activeMessage ? managerInitialized.activeMessage : lineAvailable.activeMessage;
            activeMessage.lastPropStore = lineAvailable.lastPropStore > managerInitialized.lastPropStore ? managerInitialized.lastPropStore : lineAvailable.lastPropStore;

            if (activeMessage.activeMessage < activeMessage.lineAvailable ? PaneManagerContextEditor.SaveLine(43777) != 0 : activeMessage.lastPropStore < activeMessage.managerInitialized)
            {
                int resetValue = PaneManagerContextEditor.SaveLine(43781);
                activeMessage.lastPropStore      = resetValue;
                activeMessage.managerInitialized = resetValue;
                activeMessage.activeMessage     = resetValue;
                activeMessage.lineAvailable      = resetValue;
            }
        }

        /// <summary>
        /// Returns the smallest rectangle covering both operands. For example, (0, 0, 10, 10) with
        /// (5, 5, 20, 20) gives (0, 0, 20, 20). The rectangle is built from fixed values before the
        /// checks and is discarded on any early return.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static PartitionAttribute JoinEmulator(PartitionAttribute lineAvailable, PartitionAttribute managerInitialized)
        {
            var rect = new PartitionAttribute(PaneManagerContextEditor.SaveLine(43785), PaneManagerContextEditor.SaveLine(43789), PaneManagerContextEditor.SaveLine(43793), PaneManagerContextEditor.SaveLine(43797));

            // An out-of-order operand is returned itself, and a zero-width operand yields the
            // other one.
            if (lineAvailable.lineAvailable > lineAvailable.activeMessage) return lineAvailable;
            if (managerInitialized.lineAvailable > managerInitialized.activeMessage) return managerInitialized;
            if (lineAvailable.lineAvailable == lineAvailable.activeMessage) return managerInitialized;
            if (managerInitialized.lineAvailable == managerInitialized.activeMessage) return lineAvailable;

            rect.lineAvailable = lineAvailable.lineAvailable < managerInitialized.lineAvailable ? lineAvailable.lineAvailable : managerInitialized.lineAvailable;
            rect.managerInitialized = lineAvailable.managerInitialized < managerInitialized.managerInitialized ? lineAvailable.managerInitialized : managerInitialized.managerInitialized;
            rect.activeMessage = lineAvailable.activeMessage > managerInitialized.activeMessage ? lineAvailable.activeMessage : managerInitialized.activeMessage;
            rect.lastPropStore = lineAvailable.lastPropStore > managerInitialized.lastPropStore ? lineAvailable.lastPropStore : managerInitialized.lastPropStore;

            return rect;
        }

        /// <summary>
        /// Compares edge by edge. If the first three edges differ, the result is a fixed comparison
        /// rather than a field test.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static bool CopyLine(PartitionAttribute lineAvailable, PartitionAttribute managerInitialized)
        {
            return (lineAvailable.lineAvailable == managerInitialized.lineAvailable &&
                    lineAvailable.managerInitialized == managerInitialized.managerInitialized &&
                    lineAvailable.activeMessage == managerInitialized.activeMessage)
                ? lineAvailable.lastPropStore == managerInitialized.lastPropStore
                : PaneManagerContextEditor.SaveLine(43801) != 0;
        }

        /// <summary>
        /// Formats the four edge fields, in field order, into a format string fetched by
        /// IconConverterContextEditor.NavigateXmlFile.
        /// </summary>
        public override string ToString()
        {
            string format = IconConverterContextEditor.NavigateXmlFile(34526);
            object[] parameters = new object[PaneManagerContextEditor.SaveLine(43805)];
            parameters[PaneManagerContextEditor.SaveLine(43809)] = this.lineAvailable;
            parameters[PaneManagerContextEditor.SaveLine(43813)] = managerInitialized;
            parameters[PaneManagerContextEditor.SaveLine(43817)] = activeMessage;
            parameters[PaneManagerContextEditor.SaveLine(43821)] = lastPropStore;
            return string.Format(format, parameters);
        }
    }
}
