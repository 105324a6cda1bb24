/*
 * Implements a SolutionOptions variant built on SelectionLoader.childFont. AddAssembly clamps one
 * double and writes the same byte to three positions. CopyMethod moves a single value across, and
 * DisposeGroup wraps one value in a ReferenceFactory. Equals checks only the runtime type, so any
 * two instances compare equal.
 */
using System.ComponentModel;
namespace MivaFen.Inspector
{
    public class DialogDictionary : SolutionOptions
    {
        public DialogDictionary() : base(SelectionLoader.childFont)
        {
            addressAvailable = (PaneLoader)PaneManagerContextEditor.SaveLine(1300464);
        }

        public override bool Equals(object obj)
        {
            // The is test also accepts subclasses; the level or other state of either object plays
            // no part.
            return obj is DialogDictionary;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string SaveAspect
        {
            get
            {
                return IconConverterContextEditor.NavigateXmlFile(21788);
            }
        }
        public override int SelectMenuItem
        {
            get
            {
                return PaneManagerContextEditor.SaveLine(1300384);
            }
        }
        internal override PaneLoader DisableAssistant
        {
            get
            {
                return (PaneLoader)PaneManagerContextEditor.SaveLine(1300388);
            }
        }
        /// <summary>
        /// Clamps components[offset] between two table bounds and writes the clamped value back
        /// into the caller's array. It then scales the value, shifts it and casts it to a byte.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddAssembly(double[] components, int offset, byte[] destination, int destinationOffset, int cacheIndex)
        {
            if (components[offset] < PaneManagerContextEditor.AttachDrive(1300392))
            {
                components[offset] = PaneManagerContextEditor.AttachDrive(1300400);
            }
            if (components[offset] > PaneManagerContextEditor.AttachDrive(1300408))
            {
                components[offset] = PaneManagerContextEditor.AttachDrive(1300416);
            }
            // The chained assignment stores the same byte at destinationOffset and at two table
            // offsets after it, so the three outputs always match.
            destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300428)] = destination[destinationOffset + PaneManagerContextEditor.SaveLine(1300424)] = destination[destinationOffset] = (byte)(components[offset] * PaneManagerContextEditor.AttachDrive(1300432) + PaneManagerContextEditor.AttachDrive(1300440));
        }
        internal override void CopyMethod(double[] source, int offset, double[] destination, int destinationOffset)
        {
            // Copies only the single element at offset; nothing else in source is read.
            destination[destinationOffset] = source[offset];
        }
        internal override MenuType DisposeGroup(double[] values)
        {
            // A null array, or one whose length equals a table constant, is replaced by a new
            // array of table length. Its elements are all zero, as the language fills new double
            // arrays.
            if ((values == null ? PaneManagerContextEditor.SaveLine(1300452) : (values.Length == PaneManagerContextEditor.SaveLine(1300448) ? 1 : 0)) != 0)
            {
                values = new double[PaneManagerContextEditor.SaveLine(1300456)];
            }
            // The level is taken from one table-indexed element; any other values are ignored.
            ReferenceFactory color = new ReferenceFactory(values[PaneManagerContextEditor.SaveLine(1300460)]);
            return color;
        }
    }
}
