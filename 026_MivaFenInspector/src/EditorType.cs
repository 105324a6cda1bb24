/*
 * Loads a PartitionAttribute from a stream or file path by parsing it with DomainEventArgs, stores
 * the result in CleanTextFile, and then derives optionsMap from one entry of that result. EditPage
 * and ClearAssistant read integers from CleanTextFile with a fallback and write validated values
 * back as BitmapService entries. They therefore rely on a constructor having filled CleanTextFile
 * through SortEmulator. AllocateProject separately inspects leading bytes of a stream and seeks it
 * afterwards.
 */
using System;
using System.IO;

using MivaFen.Graphics.Operators;

namespace MivaFen.Inspector
{
    public class EditorType : PartitionAttribute
    {
        #region Public Constructors

        /// <summary>
        /// The caller keeps ownership of the stream; it is read but not closed here.
        /// </summary>
        public EditorType(Stream reasonMap)
        {
            SortEmulator(reasonMap);
        }

        public EditorType(String reasonMap)
        {
            // The file is opened for reading and closed by the using block once parsing ends, even
            // if SortEmulator throws.
            using (Stream reasonList = File.OpenRead(reasonMap))
            {
                SortEmulator(reasonList);
            }
        }

        #endregion Public Constructors

        #region Private methods

        /// <summary>
        /// Fills CleanTextFile before reading its queryHandle entry; reversing the two steps would
        /// read from an unset or previous CleanTextFile.
        /// </summary>
        internal void SortEmulator(Stream reasonMap)
        {
            DomainEventArgs itemMap = new DomainEventArgs();
            itemMap.PublishAddin(reasonMap);

            this.CleanTextFile = itemMap.RebuildPackage();
            this.optionsMap = ActivatorTree.DetachConnection(this.CleanTextFile[DiskScope.queryHandle]);
        }

        /// <summary>
        /// Reads leading bytes into a buffer of looked-up size, seeks to a looked-up position, and
        /// then decides from one or two of those bytes. If the first checked byte differs from its
        /// expected value, the answer is a looked-up constant flag. Otherwise the answer is whether
        /// a second byte equals its expected value. Stream.Seek throws NotSupportedException on
        /// streams that cannot seek.
        /// </summary>
        internal static Boolean AllocateProject(Stream reasonMap)
        {
            Byte[] relActionKey = new Byte[AssemblyTypePageScope.ToggleSolution(1373721)];
            // Read may return fewer bytes than requested on a short stream; unread positions stay
            // 0 and are compared as 0.
            Int32 keysCounter = reasonMap.Read(relActionKey, AssemblyTypePageScope.ToggleSolution(1373725), AssemblyTypePageScope.ToggleSolution(1373729));
            Int64 position = reasonMap.Seek(AssemblyTypePageScope.ToggleSolution(1373733), (SeekOrigin)AssemblyTypePageScope.ToggleSolution(1373737));

            return relActionKey[AssemblyTypePageScope.ToggleSolution(1373741)] != AssemblyTypePageScope.ToggleSolution(1373745)
                ? AssemblyTypePageScope.ToggleSolution(1373757) != 0
                : relActionKey[AssemblyTypePageScope.ToggleSolution(1373749)] == AssemblyTypePageScope.ToggleSolution(1373753);
        }

        #endregion Private methods

        #region Public Properties

        public override Int32 EditPage
        {
            get
            {
                // Reads by a looked-up key with a looked-up fallback, whereas the setter writes
                // under DiskScope.reason.
                return CleanTextFile.RemoveTextFile(VectorTypePageScope.PrintDrive(25347), AssemblyTypePageScope.ToggleSolution(1373697));
            }
            set
            {
                // The comparison is turned into 1 or 0 and matched against a looked-up constant,
                // so that constant decides which side of the bound throws; accepted values are
                // stored as a Double inside a BitmapService.
                if ((value > AssemblyTypePageScope.ToggleSolution(1373701) ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(1373705))
                {
                    throw new ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(14517), VectorTypePageScope.PrintDrive(89448));
                }
                this.CleanTextFile[DiskScope.reason] = new BitmapService((Double)value);
            }
        }

        public override Int32 ClearAssistant
        {
            get
            {
                return CleanTextFile.RemoveTextFile(VectorTypePageScope.PrintDrive(25360), AssemblyTypePageScope.ToggleSolution(1373709));
            }
            set
            {
                // Same bound check as EditPage with its own keys; accepted values go under
                // DiskScope.parentNames.
                if ((value > AssemblyTypePageScope.ToggleSolution(1373713) ? 1 : 0) == AssemblyTypePageScope.ToggleSolution(1373717))
                {
                    throw new ArgumentOutOfRangeException(VectorTypePageScope.PrintDrive(14528), VectorTypePageScope.PrintDrive(89535));
                }
                this.CleanTextFile[DiskScope.parentNames] = new BitmapService((Double)value);
            }
        }

        #endregion Public Properties
    }
}
