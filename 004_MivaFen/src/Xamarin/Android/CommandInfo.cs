using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents command information record.
    /// </summary>
    class CommandInfo : OtfTable
    {
        private ActivityScope loadAddin;
        private UInt16 processComponent;
        private ActivatorContext removeDockingPane;

        /// <summary>
        /// Initializes CommandInfo instance.
        /// </summary>
        internal CommandInfo()
            : base()
        {
        }

        /// <summary>
        /// Gets or sets LoadAddin.
        /// </summary>
        internal ActivityScope LoadAddin
        {
            get
            {
                return this.loadAddin;
            }
            set
            {
                this.loadAddin = value;
            }
        }

        /// <summary>
        /// Gets or sets ProcessComponent.
        /// </summary>
        internal UInt16 ProcessComponent
        {
            get
            {
                return this.processComponent;
            }
            set
            {
                this.processComponent = value;
            }
        }

        /// <summary>
        /// Gets or sets RemoveDockingPane.
        /// </summary>
        internal ActivatorContext RemoveDockingPane
        {
            get
            {
                return this.removeDockingPane;
            }
            set
            {
                this.removeDockingPane = value;
            }
        }

        /// <summary>
        /// Reads CommandInfo from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <param name="rootContainer">Size of CommandInfo in stream.</param>
        /// <param name="containerCache">Position the record offset is relative to.</param>
        /// <returns>CommandInfo instance.</returns>
        internal static CommandInfo UnregisterAssembly(Stream versionCache, Int32 rootContainer, Int64 containerCache)
        {
            CommandInfo instance = new CommandInfo();

            // A zero or negative size skips the bounds check and leaves IsValid at its default.
            if (rootContainer > 0)
            {
                instance.IsValid = (versionCache.Position + rootContainer) <= versionCache.Length;
            }

            // The value is read as a 32-bit number and cast to the enum, so unknown tags give
            // undefined enum values rather than failing.
            instance.loadAddin = (ActivityScope)((Int32)OtfTable.QuoteGroup(versionCache, ref instance.isValid));
            instance.processComponent = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);

            // The position is saved and restored so the caller can go on reading the next record
            // straight after this one's offset field.
            Int64 savedPosition = versionCache.Position;
            // The 16-bit offset is added to containerCache, not to this record's position, so
            // callers must pass the start of the enclosing list.
            versionCache.Seek(containerCache + instance.processComponent, SeekOrigin.Begin);
            // The sub-record is read with size 0, so its own bounds check is skipped.
            instance.removeDockingPane = ActivatorContext.UnregisterAssembly(versionCache, 0);
            versionCache.Position = savedPosition;

            return instance;
        }
    }
}
