/*
 * Reads three uint fields and treats the third as an offset from a caller-supplied base position.
 * It seeks there and parses an ActivatorCollection. Afterwards the stream is positioned wherever
 * that nested parse stopped, not right after the three uints. All four values have setters, so
 * callers can replace them after parsing.
 */
using System.IO;

namespace MivaFen.Wpf
{
    internal class AssemblyScope : MivaFen.Graphics.Fonts.Otf.OtfTable
    {
        private uint firstId;

        private uint nameAvailable;

        /// <summary>
        /// Offset of the nested ActivatorCollection, counted from the pathHeader argument of
        /// UncheckOutline.
        /// </summary>
        private uint syncObjectDisposed;

        private ActivatorCollection keywordsInstance;

        internal AssemblyScope()
        {
        }

        internal uint ReduceLine
        {
            get
            {
                return firstId;
            }
            set
            {
                firstId = value;
            }
        }

        internal uint UpdateNode
        {
            get
            {
                return nameAvailable;
            }
            set
            {
                nameAvailable = value;
            }
        }

        internal uint AttachEmulator
        {
            get
            {
                return syncObjectDisposed;
            }
            set
            {
                syncObjectDisposed = value;
            }
        }

        internal ActivatorCollection ReduceFunction
        {
            get
            {
                return keywordsInstance;
            }
            set
            {
                keywordsInstance = value;
            }
        }

        /// <summary>
        /// managerInitialized is an optional expected size checked against the stream length; 0 or
        /// less skips it. pathHeader is the absolute position that the stored offset counts from.
        /// </summary>
        internal static AssemblyScope UncheckOutline(Stream logPosition, int managerInitialized, long pathHeader)
        {
            AssemblyScope assemblyScope = new AssemblyScope();
            if (managerInitialized > 0)
            {
                assemblyScope.IsValid = logPosition.Position + managerInitialized <= logPosition.Length;
            }
            assemblyScope.firstId = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref assemblyScope.isValid);
            assemblyScope.nameAvailable = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref assemblyScope.isValid);
            assemblyScope.syncObjectDisposed = MivaFen.Graphics.Fonts.Otf.OtfTable.UnregisterDialog(logPosition, ref assemblyScope.isValid);
            // The three reads must come first because the seek target uses the third value. For
            // example, pathHeader 200 and an offset of 24 seek to position 224.
            logPosition.Seek(pathHeader + assemblyScope.syncObjectDisposed, SeekOrigin.Begin);
            // A size of 0 skips the nested record's up-front check, but its byte-count check
            // against the remaining stream still applies.
            assemblyScope.keywordsInstance = ActivatorCollection.UncheckOutline(logPosition, 0);
            return assemblyScope;
        }
    }
}
