/*
 * Splits a segmented stream into one DirectoryContext, checking a marker byte and a type byte from
 * a table filled by PaneManagerContextEditor.ToggleDatabase before each segment, then reading a
 * four-byte length and copying that many bytes. The declared lengths come back through
 * returnValue, and the caller disposes the returned DirectoryContext, as LoadConfig does.
 */
using System;
using System.IO;

namespace MivaFen.Inspector
{
    internal class QueueFactory
    {
        public QueueFactory()
        {
        }

        internal static DirectoryContext OrderPartition(Stream stream, out int[] returnValue)
        {
            // Uses stream.Length, so the stream must report its length.
            int oWidth = (int)stream.Length;
            int singleRouter = PaneManagerContextEditor.SaveLine(1391118);
            DirectoryContext reqProxy = new DirectoryContext();
            returnValue = new int[PaneManagerContextEditor.SaveLine(1391122)];

            byte[] rowDescription = new byte[PaneManagerContextEditor.SaveLine(1391126)];
            PaneManagerContextEditor.ToggleDatabase(rowDescription, 1391130);

            byte[] segmentTypes = rowDescription;

            int valueDescription = PaneManagerContextEditor.SaveLine(1391134);
            for (; valueDescription < PaneManagerContextEditor.SaveLine(1391190); valueDescription += PaneManagerContextEditor.SaveLine(1391186))
            {
                if ((stream.ReadByte() == PaneManagerContextEditor.SaveLine(1391138) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391142))
                {
                    throw new Exception(IconConverterContextEditor.NavigateXmlFile(95162) + valueDescription.ToString() + IconConverterContextEditor.NavigateXmlFile(95179));
                }

                if ((stream.ReadByte() == segmentTypes[valueDescription] ? 1 : 0) == PaneManagerContextEditor.SaveLine(1391146))
                {
                    throw new Exception(IconConverterContextEditor.NavigateXmlFile(95162) + valueDescription.ToString() + IconConverterContextEditor.NavigateXmlFile(95252));
                }
                
                singleRouter = stream.ReadByte();
                // The length is assembled from four bytes read in order, each shifted by its own
                // looked-up amount and summed.
                singleRouter += stream.ReadByte() << PaneManagerContextEditor.SaveLine(1391150);
                singleRouter += stream.ReadByte() << PaneManagerContextEditor.SaveLine(1391154);
                singleRouter += stream.ReadByte() << PaneManagerContextEditor.SaveLine(1391158);

                // The table keeps the declared length even for the segment whose copied length is
                // recomputed below.
                returnValue[valueDescription] = singleRouter;
                int nVariable = singleRouter;
                if (valueDescription == PaneManagerContextEditor.SaveLine(1391162))
                {
                    // For one looked-up segment index, the copied length is recomputed from the
                    // total stream length minus a looked-up header size and two other declared
                    // lengths.
                    nVariable = oWidth - PaneManagerContextEditor.SaveLine(1391166) - returnValue[PaneManagerContextEditor.SaveLine(1391170)] - returnValue[PaneManagerContextEditor.SaveLine(1391174)];
                }
                // Rejects a negative length and any length larger than the bytes left, so
                // segmentData is never sized past the remaining stream.
                if (nVariable < 0 || nVariable > stream.Length - stream.Position)
                {
                    throw new Exception("Invalid length for segment " + valueDescription.ToString() + ".");
                }
                byte[] segmentData = new byte[nVariable];

                stream.Read(segmentData, PaneManagerContextEditor.SaveLine(1391178), segmentData.Length);
                reqProxy.Write(segmentData, PaneManagerContextEditor.SaveLine(1391182), nVariable);
            }

            return reqProxy;
        }
    }
}
