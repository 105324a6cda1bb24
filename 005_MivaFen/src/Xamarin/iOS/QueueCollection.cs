/*
 * Base type for glyph lookup subtables. PublishMenuItem reads a PluginStack header, picks the
 * subclass from its ToggleGroup value and attaches the header to the result. Each subclass
 * overrides AddAssembly to map a glyph to a value.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class QueueCollection : OtfTable
    {
        /// <summary>
        /// Set only by PublishMenuItem after a subclass has been parsed, so it stays null on
        /// instances created any other way.
        /// </summary>
        protected PluginStack containerCache;

        internal QueueCollection()
        {
        }

        internal PluginStack DisableSolution
        {
            get { return containerCache; }
        }

        internal static QueueCollection PublishMenuItem(Stream mdsf, uint length)
        {
            QueueCollection res = null;

            PluginStack format = PluginStack.PublishMenuItem(mdsf, 0);

            // For a value outside 1 to 5, res stays null and null is returned, but the header has
            // still been consumed from the stream.
            switch (format.ToggleGroup)
            {
                case 1:
                    // length is passed only to formats 1 and 3; the other formats read their own
                    // sizes.
                    res = BuilderFactory.PublishMenuItem(mdsf, length);
                    break;

                case 2:
                    res = PartitionAttribute.PublishMenuItem(mdsf);
                    break;

                case 3:
                    res = ProjectQueue.PublishMenuItem(mdsf, length);
                    break;

                case 4:
                    res = AddinStream.PublishMenuItem(mdsf);
                    break;

                case 5:
                    res = AssistantLayout.PublishMenuItem(mdsf);
                    break;
            }

            if (res != null)
            {
                res.containerCache = format;
            }

            return res;
        }

        /// <summary>
        /// The base returns 0 for every glyph.
        /// </summary>
        internal virtual uint AddAssembly(ushort choice, ushort startGlyphID)
        {
            return 0;
        }
    }
}
