using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The metrics of a Type 1 font as its metrics file gives them (PFM: PageTree, AFM:
    /// ReferenceContext), which EmulatorInvoker turns into the font and descriptor dictionaries
    /// (as 002's DatabaseLayout).
    /// </summary>
    internal class TreeNode
    {
        private Dictionary<int, double> widths = new Dictionary<int, double>();

        /// <summary>Font name.</summary>
        internal string AddAssembly { get; set; }

        /// <summary>Fixed pitch.</summary>
        internal bool ExitToolbar { get; set; }

        /// <summary>Ascender.</summary>
        internal double CloneMenuItem { get; set; }

        /// <summary>Cap height.</summary>
        internal double DetachVector { get; set; }

        /// <summary>Descender.</summary>
        internal double DetachRegistry { get; set; }

        /// <summary>Font bounding box.</summary>
        internal double[] FreeView { get; set; }

        /// <summary>Italic angle.</summary>
        internal double OrderComponent { get; set; }

        /// <summary>Vertical stem width.</summary>
        internal double ViewVector { get; set; }

        /// <summary>x-height.</summary>
        internal double BuildBitmap { get; set; }

        /// <summary>First and last character code.</summary>
        internal int ClearResource { get; set; }

        internal int ResolveImage { get; set; }

        /// <summary>Width by character code.</summary>
        internal Dictionary<int, double> LoadReference
        {
            get { return widths; }
        }

        /// <summary>Width of the characters the file gives none for (the space's width).</summary>
        internal double ChangeDomain { get; set; }

        /// <summary>
        /// The descriptor flags (fixed pitch, standard-encoded or not, italic, small caps, bold). Their
        /// bit values and the encoding and weight names they test are numbers and strings this part
        /// reads from its hidden table (PageTree reads its own through it), so it throws that the
        /// table is not shipped.
        /// </summary>
        internal int QuoteComponent
        {
            get { throw HiddenTable.NotShipped(); }
        }
    }
}
