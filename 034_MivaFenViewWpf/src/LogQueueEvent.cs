/*
 * Extends a log entry with an integer object id, written after the base fields.
 */
using System.IO;

namespace MivaFen.View.Wpf
{
    class LogQueueEvent : LogEvent
    {
        #region // fields

        // Logging Entity Fields

        private int objectId;

        #endregion

        // Constructors
        internal LogQueueEvent()
            : base()
        {
        }

        /// <summary>
        /// The entry type and message go to the base constructor, which also stamps the id, time
        /// and thread.
        /// </summary>
        internal LogQueueEvent(int objectId, ProcessEventArgs entryType, string message)
            : base(entryType, message)
        {
            ObjectID = objectId;
        }

        #region // properties

        // properties

        internal int ObjectID
        {
            get
            {
                return objectId;
            }
            set
            {
                objectId = value;
            }
        }

        #endregion

        // Methods

        #region // DumpToFile

        // Dump To StreamWriter

        #region // Fields

        internal override void WriteFields(StreamWriter writer)
        {
            // The base fields leave the message line open.
            base.WriteFields(writer);

            // This WriteLine closes the message line with the same string the base writes after
            // the thread id.
            writer.WriteLine(ConditionQueue.RebuildConfig(9231));

            // object id

            writer.Write(ConditionQueue.RebuildConfig(9288) + ObjectID.ToString());
        }

        #endregion

        #endregion
    }
}
