/*
 * Parses a record from a stream: two ushort values, a uint byte count, and then that many bytes.
 * It uses the reader helpers inherited from OtfTable and passes the isValid field by reference so
 * each read can flag a failure. The properties only expose the parsed fields.
 */
using System.IO;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
    internal class ProcessType : OtfTable
    {
        #region Constructors and Destructors

        internal ProcessType()
            : base()
        {
        }

        #endregion

        #region Properties

        internal ushort RegisterDirectory
        {
            get
            {
                return hooks;
            }
            set
            {
                hooks = value;
            }
        }

        internal ushort AttachEditor
        {
            get
            {
                return boot;
            }
            set
            {
                boot = value;
            }
        }

        internal uint DisableVector
        {
            get
            {
                return indicesKey;
            }
            set
            {
                indicesKey = value;
            }
        }

        internal byte[] Disconnect
        {
            get
            {
                return drivers;
            }
            set
            {
                drivers = value;
            }
        }

        #endregion

        #region Methods

        internal static ProcessType SearchWindow(Stream versionAvailable, int previousCancel)
        {
            ProcessType process = new ProcessType();

            // A positive previousCancel is the record's declared size. The record is marked
            // invalid if that many bytes do not remain from the current position, and zero or a
            // negative value skips the check.
            if (previousCancel > 0)
            {
                process.IsValid = versionAvailable.Position + previousCancel <= versionAvailable.Length;
            }

            process.hooks = ProcessType.ReplaceFunction(versionAvailable, ref process.isValid);
            process.boot = ProcessType.ReplaceFunction(versionAvailable, ref process.isValid);
            process.indicesKey = ProcessType.ClearDatabase(versionAvailable, ref process.isValid);
            // The count is checked against the bytes left before anything is allocated. A count
            // such as 4,000,000,000 in a 1 KB stream therefore gives an empty array and an invalid
            // record instead of a huge allocation.
            long remaining = versionAvailable.Length - versionAvailable.Position;
            if (process.indicesKey > remaining)
            {
                process.isValid = false;
                process.drivers = new byte[0];
            }
            else
            {
                process.drivers = new byte[process.indicesKey];
                ProcessType.ExtractMethod(versionAvailable, process.drivers, ref process.isValid);
            }

            return process;
        }

        #endregion

        #region Fields

        private ushort hooks;
        private ushort boot;
        private uint indicesKey;
        private byte[] drivers;

        #endregion

    }
}
