using System;
using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// <para>Activator token container for the deserialized data.</para>
    /// <para>Note: This class also partly supports serialization.</para>
    /// </summary>
    internal class ActivatorToken : ViewCollection
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal ActivatorToken()
        {
        }

        #endregion


        #region Methods

        
        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <returns>New object.</returns>
        internal static ActivatorToken QuotePackage(Stream stream)
        {
            long originPoint = stream.Position;
            ActivatorToken output = new ActivatorToken();

            ushort dataAvailable = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort paramToken = ViewCollection.UpdateAddin(stream,
                ref output.uriToken);
            ushort[] consOptions = new ushort[paramToken];
            ViewCollection.ReplaceVector(stream, consOptions, ref output.uriToken);

            if (dataAvailable > PaneManagerContextEditor.SaveLine(1629359))
            {
                stream.Seek(originPoint + dataAvailable,
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629363));
                output.logInitialized = PathAttribute.QuotePackage(stream);
            }

            output.outputDisposed = new DeploymentOptions[paramToken];

            for (int i = (int)PaneManagerContextEditor.SaveLine(1629367);
                i < paramToken; i += (int)PaneManagerContextEditor.SaveLine(1629375))
            {
                long result = stream.Seek(originPoint + consOptions[i],
                    (SeekOrigin)PaneManagerContextEditor.SaveLine(1629371));
                output.outputDisposed[i] = DeploymentOptions.QuotePackage(stream);
            }

            return output;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Save toolbar property.
        /// </summary>
        internal PathAttribute SaveToolbar
        {
            get { return logInitialized; }
            set { logInitialized = value; }
        }

        /// <summary>
        /// Clone resource property.
        /// </summary>
        internal DeploymentOptions[] CloneResource
        {
            get { return outputDisposed; }
            set { outputDisposed = value; }
        }

        #endregion


        #region Private fields

        private PathAttribute logInitialized;
        private DeploymentOptions[] outputDisposed;

        #endregion
    }
}
