using System.Collections.Generic;

namespace MivaFen.Inspector
{
    /// <summary>
    /// The metrics of a Type 1 font as its metrics file gives them (PFM: PageTree, AFM:
    /// ReferenceContext), which EmulatorInvoker turns into the font and descriptor dictionaries.
    /// </summary>
    internal class TreeNode
    {
        private Dictionary<int, double> widths = new Dictionary<int, double>();

        /// <summary>Encoding scheme and weight, as the AFM file names them (PFM gives neither).</summary>
        internal string encodingScheme;
        internal string weight;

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
        /// The descriptor flags: fixed pitch (bit 1), standard-encoded (bit 6) or not (bit 3), italic
        /// (bit 7, negative angle), small caps (bit 18, a name with "Caps" or ending in "SC") and bold
        /// (bit 19, weight "Bold").
        /// </summary>
        internal int QuoteComponent
        {
            get
            {
                int flags = 0;
                if (ExitToolbar) flags |= 1 << 0;
                if (encodingScheme == "AdobeStandardEncoding" || encodingScheme == "StandardEncoding")
                    flags |= 1 << 5;
                else
                    flags |= 1 << 2;
                if (OrderComponent < 0) flags |= 1 << 6;
                if (AddAssembly.IndexOf("Caps") >= 0 || AddAssembly.EndsWith("SC")) flags |= 1 << 17;
                if (weight == "Bold") flags |= 1 << 18;
                return flags;
            }
        }
    }
}
