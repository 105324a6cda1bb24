/*
 * Holds an optional byte payload for derived settings classes, falling back to a conversion of
 * keywordsToken when no payload has been assigned.
 */
namespace MivaFen.Inspector
{
    public abstract class DeploymentSet : ConfigSettings
    {
        protected byte[] logID;

        public DeploymentSet()
        {
            // Starts with no token, so ShowDockingPane yields null until either the payload or
            // keywordsToken is set.
            keywordsToken = null;
            optionsPosition = ConfigSetDomainLoader.DetachDirectory(1222152);
            reasonInitialized = ConfigSetDomainLoader.DetachDirectory(1222160);
        }

        public byte[] ReplacePackage
        {
            get
            {
                return logID;
            }
            set
            {
                logID = value;
            }
        }

        /// <summary>
        /// An assigned payload takes priority over the token; the token is converted again on each
        /// call and the result is never stored in logID.
        /// </summary>
        protected byte[] ShowDockingPane()
        {
            if (logID != null)
            {
                return logID;
            }
            else
            {
                if ((object)keywordsToken != null)
                {
                    return VectorEventArgs.GenerateEmulator.ReduceReference(keywordsToken);
                }
                else
                {
                    return null;
                }
            }
        }

        protected internal override bool RegisterTemplate(string logID)
        {
            return ConfigSetDomainLoader.ReplaceFile(1222148) != ConfigSetDomainLoader.ReplaceFile(1222156);
        }
    }
}
