using System.IO;

namespace MivaFen.Inspector
{
    /// <summary>
    /// <para>Deployment options container for the deserialized data.</para>
    /// <para>Note: This class also partly supports serialization.</para>
    /// </summary>
    internal class DeploymentOptions : ViewCollection
    {
        #region Constructors

        /// <summary>
        /// Creates a new instance.
        /// </summary>
        internal DeploymentOptions()
        {
        }

        #endregion


        #region Methods

        /// <summary>
        /// Helper method to deserialize the data in the stream.
        /// </summary>
        /// <param name="stream">Input stream.</param>
        /// <returns>New object.</returns>
        internal static DeploymentOptions QuotePackage(Stream stream)
        {
            DeploymentOptions output = new DeploymentOptions();

            ushort argToken = ViewCollection.UpdateAddin(stream, ref output.uriToken);
            if (argToken > PaneManagerContextEditor.SaveLine(1629379))
            {
                output.keywordsHandle = new ushort[argToken];
                ViewCollection.ReplaceVector(stream, output.keywordsHandle, 
                    ref output.uriToken);
            }

            return output;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Load activator property.
        /// </summary>
        internal ushort[] LoadActivator
        {
            get { return keywordsHandle; }
            set { keywordsHandle = value; }
        }

        #endregion


        #region Private fields

        private ushort[] keywordsHandle;

        #endregion
    }

}
