/*
 * Parses a fixed record from a stream: two unsigned 16-bit fields, then a count-prefixed UInt16
 * array. Reading goes through OtfTable helpers that share the instance's isValid flag, and the
 * stream is left just past the array.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Represents sync object record.
    /// </summary>
    class ActivatorContext : OtfTable
    {
        private UInt16 resolveControl;
        private UInt16 processClient;
        private UInt16[] batchBuildClient;

        /// <summary>
        /// Initializes ActivatorContext instance.
        /// </summary>
        internal ActivatorContext()
            : base()
        {
            // This default only lasts on instances built directly; UnregisterAssembly always
            // overwrites the field with the value read.
            this.processClient = 65535;
        }

        /// <summary>
        /// Gets or sets ResolveControl.
        /// </summary>
        internal UInt16 ResolveControl
        {
            get
            {
                return this.resolveControl;
            }
            set
            {
                this.resolveControl = value;
            }
        }

        /// <summary>
        /// Gets or sets ProcessClient.
        /// </summary>
        internal UInt16 ProcessClient
        {
            get
            {
                return this.processClient;
            }
            set
            {
                this.processClient = value;
            }
        }

        /// <summary>
        /// Gets or sets BatchBuildClient.
        /// </summary>
        internal UInt16[] BatchBuildClient
        {
            get
            {
                return this.batchBuildClient;
            }
            set
            {
                this.batchBuildClient = value;
            }
        }

        /// <summary>
        /// Reads ActivatorContext from stream.
        /// </summary>
        /// <param name="versionCache">Stream to read from.</param>
        /// <param name="rootContainer">Size of ActivatorContext in stream.</param>
        /// <returns>ActivatorContext instance.</returns>
        internal static ActivatorContext UnregisterAssembly(Stream versionCache, Int32 rootContainer)
        {
            Int64 savedPosition = versionCache.Position;
            ActivatorContext instance = new ActivatorContext();

            // A zero or negative size skips the end-of-stream bounds check. For example, a start
            // of 40, a size of 10 and a length of 48 marks the record invalid.
            if (rootContainer > 0)
            {
                instance.IsValid = (savedPosition + rootContainer) <= versionCache.Length;
            }

            instance.resolveControl = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            instance.processClient = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            // The count comes straight before the array, so a count of 0 yields an empty array and
            // no further elements are read.
            UInt16 batchBuildClientCount = OtfTable.ToggleEmulator(versionCache, ref instance.isValid);
            instance.batchBuildClient = new UInt16[batchBuildClientCount];
            OtfTable.ExtractPartition(versionCache, instance.batchBuildClient, ref instance.isValid);
            return instance;
        }
    }
}
