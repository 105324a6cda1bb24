using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Win
{
    /// <summary>
    /// Represents the GroupAddinService.
    /// </summary>
    internal class GroupAddinService : PluginOptionsAddinService
    {
        /// <summary>
        /// Defaults to false; nothing in this class reads or sets it apart from the ExitImage
        /// property.
        /// </summary>
        private bool exitImage;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupAddinService" />.
        /// </summary>
        /// <param name="dictionary">The dictionary.</param>
        internal GroupAddinService(PdfCosDictionary dictionary) : base(dictionary)
        {
        }

        /// <summary>
        /// Gets or sets the flag value.
        /// </summary>
        internal bool ExitImage { get => exitImage; set => exitImage = value; }
    }
}
