using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents command information list record.
    /// </summary>
    class PluginInvoker : OtfTable
    {
        private UInt16 uncheckTextFile;
        private TeltanexSite[] deleteMenuItem;

        /// <summary>
        /// Initializes PluginInvoker instance.
        /// </summary>
        internal PluginInvoker()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets UncheckTextFile.
        /// </summary>
        internal UInt16 UncheckTextFile
        {
            get
            {
                return this.uncheckTextFile;
            }
            set
            {
                this.uncheckTextFile = value;
            }
        }

        /// <summary>
        /// Gets or sets DeleteMenuItem.
        /// </summary>
        internal TeltanexSite[] DeleteMenuItem
        {
            get
            {
                return this.deleteMenuItem;
            }
            set
            {
                this.deleteMenuItem = value;
            }
        }

        /// <summary>
        /// Reads PluginInvoker from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <param name="rootContainer">Size of PluginInvoker in stream.</param>
        /// <returns>PluginInvoker instance.</returns>
        internal static PluginInvoker UnregisterAssembly(Stream versionCache, Int32 rootContainer)
        {
            Int64 savedPosition = versionCache.Position;
            PluginInvoker instance = new PluginInvoker();

            if (rootContainer > 0)
            {
                // The list start is also the base for every entry's offset passed to TeltanexSite
                // below.
                instance.IsValid = (savedPosition + rootContainer) <= versionCache.Length;
            }

            instance.uncheckTextFile = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            // A count of zero gives an empty array and the loop reads nothing.
            instance.deleteMenuItem = new TeltanexSite[instance.uncheckTextFile];

            for (Int32 i = 0; i < instance.uncheckTextFile; i++)
            {
                // Each entry restores the stream position after following its offset, so entries
                // are read one after another.
                instance.deleteMenuItem[i] = TeltanexSite.UnregisterAssembly(versionCache, 0, savedPosition);
            }

            return instance;
        }
    }
}
