/*
 * EditorSerializer record that also carries an integer ObjectID; EmulatorInfo.ExtractIcon fills it
 * with the time stamp.
 */
namespace MivaFen.View.Wpf
{
    using System.IO;

    internal class RegistryType : EditorSerializer
    {
        private int _parentFilter;

        #region EmulatorEntry Instances

        internal RegistryType()
            : base()
        {
        }

        internal RegistryType(int extractTimeStamp, ConditionDesigner staticAnalysis, string filename)
            : base(staticAnalysis, filename)
        {
            ObjectID = extractTimeStamp;
        }

        #endregion

        #region Accessors

        internal int ObjectID
        {
            get { return _parentFilter; }
            set { _parentFilter = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes the base record first, then a separator line, then a labelled ObjectID without a
        /// trailing newline.
        /// </summary>
        internal override void BatchBuildForm(StreamWriter debugWriter)
        {
            base.BatchBuildForm(debugWriter);

            debugWriter.WriteLine(ReferenceList.ViewDomain(9304));
            debugWriter.Write(ReferenceList.ViewDomain(9361) + ObjectID.ToString());
        }

        #endregion
    }
}
