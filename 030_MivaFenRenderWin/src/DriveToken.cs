/*
 * Holds a BuilderDictionary with related flags and arrays; the static ConnectActivator builds it
 * from a stream, and DirectoryService reads EnableNetwork through OrderDirectory.
 */
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using System.IO;

namespace MivaFen.Render.Win
{
    internal class DriveToken
    {
        internal BuilderDictionary EnableNetwork { get; set; }

        internal bool HideGroup { get; set; }

        internal bool ResolveMenu { get; set; }

        internal bool ConnectComponent { get; set; }

        internal double[] ReplaceStub { get; set; }

        internal bool NavigateToolbox { get; set; }

        internal BoundingBox[] CheckContext { get; set; }

        internal int[] RemoveComponent { get; set; }

        /// <summary>
        /// Ignores index and the incoming points; transforms a clone of ReplaceStub, so ReplaceStub
        /// stays unchanged.
        /// </summary>
        internal double[] FindDirectory(int index, PdfMatrix matrix, double[] points)
        {
            points = (double[])this.ReplaceStub.Clone();
            matrix.TransformPoints(points);
            return points;
        }

        internal static DriveToken ConnectActivator(Stream stream, string firstName, string secondName, int index, bool navigateToolbox, bool firstOption, bool secondOption)
        {
            DriveToken offsetToken = new DriveToken();
            // An exception here leaves EnableNetwork null, yet NavigateToolbox is still set.
            try
            {
                offsetToken.EnableNetwork = BuilderDictionary.DetachReference(stream, firstName, secondName, index, firstOption, secondOption);
            }
            catch
            {
            }
            offsetToken.NavigateToolbox = navigateToolbox;
            return offsetToken;
        }
    }
}
