/*
 * Reads one record made of a value converted to ClientSettings and a 16-bit offset. It then
 * follows the offset, measured from a base position the caller supplies, to read a
 * BuilderSettings. Afterwards it returns the stream to just past the two fields, so callers such
 * as PluginInvoker can read the next record in sequence.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    class TeltanexSite : OtfTable
    {
        private ClientSettings insertNode;
        private UInt16 insertResource;
        private BuilderSettings attachSolution;

        /// <summary>
        /// Initializes TeltanexSite instance.
        /// </summary>
        internal TeltanexSite()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets InsertNode.
        /// </summary>
        internal ClientSettings InsertNode
        {
            get
            {
                return this.insertNode;
            }
            set
            {
                this.insertNode = value;
            }
        }

        /// <summary>
        /// Gets or sets InsertResource.
        /// </summary>
        internal UInt16 InsertResource
        {
            get
            {
                return this.insertResource;
            }
            set
            {
                this.insertResource = value;
            }
        }

        /// <summary>
        /// Gets or sets AttachSolution.
        /// </summary>
        internal BuilderSettings AttachSolution
        {
            get
            {
                return this.attachSolution;
            }
            set
            {
                this.attachSolution = value;
            }
        }

        /// <summary>
        /// Reads TeltanexSite from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <param name="rootContainer">Size of TeltanexSite in stream.</param>
        /// <param name="containerCache">Position the record offset is relative to.</param>
        /// <returns>TeltanexSite instance.</returns>
        internal static TeltanexSite UnregisterAssembly(Stream versionCache, Int32 rootContainer, Int64 containerCache)
        {
            TeltanexSite instance = new TeltanexSite();

            // A size of 0, which PluginInvoker always passes, skips the bounds check.
            if (rootContainer > 0)
            {
                instance.IsValid = (versionCache.Position + rootContainer) <= versionCache.Length;
            }

            // The value is narrowed to Int32 before the cast to ClientSettings.
            instance.insertNode = (ClientSettings)((Int32)OtfTable.QuoteGroup(versionCache, ref instance.isValid));
            instance.insertResource = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);

            // The position is saved because the next seek jumps away from the record. Restoring it
            // keeps consecutive records aligned. With a base of 200 and an offset of 6,
            // BuilderSettings is read at 206, and the stream then returns to the byte after this
            // record.
            Int64 savedPosition = versionCache.Position;
            versionCache.Seek(containerCache + instance.insertResource, SeekOrigin.Begin);
            instance.attachSolution = BuilderSettings.UnregisterAssembly(versionCache, 0);
            versionCache.Position = savedPosition;

            return instance;
        }

        /// <summary>
        /// Describes the record by its InsertNode value alone.
        /// </summary>
        public override string ToString()
        {
            return this.insertNode.ToString();
        }
    }
}
