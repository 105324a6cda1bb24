/*
 * Base type whose three virtual checks return false until a subclass overrides them. The
 * AttachDrive property only returns the protected buildConnections field.
 */
using DevExpress.XtraEditors;


namespace MivaFen.Inspector
{
    internal class AssistantLoader
    {

        #region Variables

        protected DeploymentCollection buildConnections;

        #endregion Variables

        #region Methods

        public AssistantLoader()
        {
        }


        #endregion Methods


        #region Properties
        internal DeploymentCollection AttachDrive
        {
            get
            {
                return buildConnections;
            }
        }

        #endregion Properties

        #region MustOverride

        /// <summary>
        /// These false results are what callers get from any subclass that does not override the
        /// method.
        /// </summary>
        internal virtual bool ReplaceComponent(XmlFileSerializer CleanVector)
        {
            return false;
        }

        internal virtual bool SaveLine(LineService CleanVector)
        {
            return false;
        }

        internal virtual bool RebuildAddin(int CleanVector)
        {
            return false;
        }

        #endregion MustOverride


    }
}
