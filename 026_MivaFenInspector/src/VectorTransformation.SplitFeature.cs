/*
 * Holds three related references, an ActionManager, a PluginFactory and a SelectionType, behind
 * read-write properties that perform no validation.
 */
using System;
using MivaFen;
using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class TeltanexSerializer
    {
        #region Private fields

        private ActionManager reasonMap;
        private PluginFactory childGenerator;
        private SelectionType propStoreAvailable;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// Only the SelectionType gets a default, wrapping a PaneOptions built from three looked-up
        /// byte values; the other two start as null.
        /// </summary>
        public TeltanexSerializer()
        {
            this.reasonMap = null;
            this.childGenerator = null;
            this.propStoreAvailable = new SelectionType(new PaneOptions((Byte)AssemblyTypePageScope.ToggleSolution(1380228), (Byte)AssemblyTypePageScope.ToggleSolution(1380232), (Byte)AssemblyTypePageScope.ToggleSolution(1380236)));
        }

        /// <summary>
        /// Arguments are stored as given, null included.
        /// </summary>
        public TeltanexSerializer(ActionManager reasonMap, PluginFactory childGenerator, SelectionType propStoreAvailable)
        {
            this.reasonMap = reasonMap;
            this.childGenerator = childGenerator;
            this.propStoreAvailable = propStoreAvailable;
        }

        #endregion Constructors

        #region Public properties

        public ActionManager DeploySelection
        {
            get
            {
                return reasonMap;
            }
            set
            {
                this.reasonMap = value;
            }
        }

        public PluginFactory OrderVector
        {
            get
            {
                return childGenerator;
            }
            set
            {
                this.childGenerator = value;
            }
        }

        /// <summary>
        /// Setters replace references without copying, so each object stays shared with whoever
        /// supplied it.
        /// </summary>
        public SelectionType DisposeView
        {
            get
            {
                return propStoreAvailable;
            }
            set
            {
                this.propStoreAvailable = value;
            }
        }

        #endregion Public properties
    }
}
