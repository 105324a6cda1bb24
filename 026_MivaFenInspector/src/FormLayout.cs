using System.ComponentModel;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// Wraps a StubDictionary as a form whose pixel data is written straight from that dictionary.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class FormLayout : FormAttribute
    {
        private bool option;
        private StubDictionary source;
        private bool copied;

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormLayout(StubDictionary dictionary, bool option)
        {
            this.option = option;
            source = dictionary;

            SolutionOptions options = dictionary.ResolveNetwork;

            // When ResolveNetwork is null the constant alone decides; otherwise a kind check
            // decides whether to read the nested options instead.
            if ((dictionary.ResolveNetwork == null ? PaneManagerContextEditor.SaveLine(34625) : ((int)dictionary.ResolveNetwork.ResolveNetwork == PaneManagerContextEditor.SaveLine(34621) ? 1 : 0)) != 0)
            {
                // The "as" cast yields null when ResolveNetwork is not an EditorManager, and
                // dereferencing it would then throw.
                options = ((object)dictionary.ResolveNetwork as EditorManager).CleanComponent;
            }

            // Falls back to a constant when no options are present.
            addressAvailable = options?.SelectMenuItem ?? PaneManagerContextEditor.SaveLine(34629);

            // The option flag is compared with a constant to decide whether extra value is added
            // to addressAvailable.
            if ((option ? 1 : 0) == PaneManagerContextEditor.SaveLine(34633))
            {
                addressAvailable += PaneManagerContextEditor.SaveLine(34637);
            }

            // The region starts at the constant origin and takes its extent from the dictionary.
            lockMap = new PartitionAttribute(PaneManagerContextEditor.SaveLine(34641), PaneManagerContextEditor.SaveLine(34645), dictionary.SaveAspect, dictionary.OrderComponent);
            copied = dictionary.CopyMethod;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ExtractOutline
        {
            get { return option; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public StubDictionary ExitImage
        {
            get { return source; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool AddAspect
        {
            get { return copied; }
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        internal override void DetachVector(Stream stream)
        {
            // Writes the dictionary's stored data as it is, with no per-pixel conversion.
            source.DetachVector.WriteTo(stream);
        }

        /// <summary>
        /// This function is intended for internal use, do not call or override this function.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public FormLayout DeployNode()
        {
            // The dictionary is copied first so the new layout does not share it with this one.
            StubDictionary copy = new StubDictionary(source);
            return new FormLayout(copy, option);
        }
    }
}
