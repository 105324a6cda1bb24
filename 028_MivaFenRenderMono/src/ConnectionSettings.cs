/*
 * Holds connection flags and arrays. NavigateAspect builds it from a stream, and IncreaseMenuItem
 * maps its stored point data through a matrix.
 */
using System.IO;
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Mono
{
    internal class ConnectionSettings
	{
        internal CommandAttribute UpdateCommand { get; set; }

        internal bool AllocateToolbar { get; set; }

        internal bool TestServer { get; set; }

        internal bool DeployControl { get; set; }

        internal double[] OpenDatabase { get; set; }

        internal bool AttachMethod { get; set; }

        internal BoundingBox[] CloneConfig { get; set; }

        internal int[] HideView { get; set; }

        internal double[] IncreaseMenuItem(int imageIndex, PdfMatrix matrix, double[] lowerRowIdOld)
        {
            // Cloning means the matrix works on a copy, so OpenDatabase itself is not changed. The
            // caller's lowerRowIdOld array is replaced rather than written into. This throws if
            // OpenDatabase is null.
            lowerRowIdOld = (double[])OpenDatabase.Clone();
            matrix.TransformPoints(lowerRowIdOld);
            return lowerRowIdOld;
        }

        internal static ConnectionSettings NavigateAspect(Stream stream, string fileName, string relationshipType, int relationshipId, bool update, bool create, bool clearBeforeWrite)
        {
            var imgData = new ConnectionSettings();

            // Any exception from DisconnectMethod is swallowed. UpdateCommand then stays null,
            // while AttachMethod is still set and the object is still returned.
            try
            {
                imgData.UpdateCommand = CommandAttribute.DisconnectMethod(stream, fileName, relationshipType, relationshipId, create, clearBeforeWrite);
            }
            catch { }

            imgData.AttachMethod = update;

            return imgData;
        }
    }
}
