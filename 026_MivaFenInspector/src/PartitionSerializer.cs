/*
 * Configures ConditionDictionary parameters and builds output from the digits in logAvailable.
 * ListXmlFile appends the first character from RebuildConnection only when syncObjectID is set.
 * AttachSelection passes that text, prefixed with "<L>", through ChangeMemory and wraps it in the
 * optional framing characters.
 */
using System;

namespace MivaFen.Inspector
{
    public class PartitionSerializer : ConditionDictionary
    {
        #region Constructors

        public PartitionSerializer()
        {
        }

        public PartitionSerializer(String lineAvailable)
            : base(lineAvailable)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void RegisterProcess()
        {
            base.RegisterProcess();

            generatorID = FunctionSource.m_ID_15 == 1;
            @lock = FunctionSource.m_LocalImage_16 == 1;

            versionInitialized = new int[2] { 1, 0 };

            namesID = 1;
            syncObjectEnabled = 1;
        }

        protected override String ListXmlFile()
        {
            Char[] chArr = null;

            var str = "";
            if (syncObjectID)
            {
                chArr = this.RebuildConnection();

                // Only index 0 is used; while syncObjectID is set, RebuildConnection must return a
                // non-empty array or this line throws.
                str += chArr[0];
            }

            return (logAvailable + str);
        }

        protected override String AttachSelection()
        {
            String leftPart = (timerEnabled == 0 || !namesLength) ? "" : new String(timerEnabled, 1);
            String rightPart = (parentManager == 0 || !namesLength) ? "" : new String(parentManager, 1);

            String actionDescription = this.ListXmlFile();

            // The "<L>" prefix is added before ChangeMemory, so it goes through the same
            // transformation as the digits.
            var code = (leftPart + this.ChangeMemory("<L>" + actionDescription) + rightPart);
            return (code);
        }

        #endregion Methods
    }
}
