/*
 * Writes a wrapped Stream as an object to the output: first its header and dictionary, then its
 * body, and finally the body's byte count into its Length entry. The filterMap callback copies the
 * body itself. The Stream is disposed afterwards only when ownership was given at construction.
 */
using System.Globalization;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Wpf
{
    internal class DeviceLoader : PdfCosStream
    {
        protected Stream nextPath;
        private bool ownsStream;
        internal ClientQueue filterMap;

        internal DeviceLoader(Stream stream, bool disposeStream)
            : base()
        {
            nextPath = stream;
            ownsStream = disposeStream;
            // Length starts as a wrapper around an empty number, and WriteNoCheck fills in its
            // value once the body size is known.
            ProjectContext length = new ProjectContext(new PdfCosNumber());
            this[PdfNames.Length] = length;

        }

        internal bool ListStream { get { return ownsStream; } set { ownsStream = value; } }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(609686), DisposeResource, SequenceNumber, base.ToString());
        }
        internal override void NavigateReference(SymbolInfo context, long number)
        {
            // Writes only when ToggleDevice is set or the context lacks RegisterMemory. It also
            // writes at most once per context id, because WriteNoCheck records that id.
            if (ToggleDevice || !context.RegisterMemory)
            {
                if (context.BatchBuildPage != saveContextID)
                {
                    WriteNoCheck(context, number);
                }
            }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public override void WriteNoCheck(object saveContextObj, long objectNumber)
        {
            SymbolInfo saveContext = saveContextObj as SymbolInfo;

            saveContextID = saveContext.BatchBuildPage;
            saveContext.DeployOutline[DisposeResource] = saveContext.SelectControl.Position;

            SolutionOptions.CopyAddin(saveContext.SelectControl, DisposeResource);

            saveContext.SelectControl.Write(activeCaption, 0, variableCache);

            FormatDrive(saveContext, DisposeResource);

            saveContext.SelectControl.Write(outputHandle, 0, nextLog);

            // position1 and position2 bracket the callback's output, so a null filterMap gives a
            // length of 0.
            long position1 = saveContext.SelectControl.Position;

            if (filterMap != null)
                filterMap(nextPath, saveContext, DisposeResource);

            long position2 = saveContext.SelectControl.Position;

            saveContext.SelectControl.Write(reasonToken, 0, timerHandle);
            saveContext.SelectControl.Write(namesLength, 0, queryEnabled);

            ((this[PdfNames.Length] as ProjectContext).IncreaseToolbar as PdfCosNumber).Value = position2 - position1;

            // Disposal comes after the length is set, so a stream owned here cannot be read again
            // after one write.
            if (ownsStream)
                nextPath.Dispose();
        }
    }
}
