/*
 * Abstract contract that StrokePathFactory implements: clear its vertices, add a flagged point,
 * rewind, then pull one output point per call.
 */
using System.Windows;

using MivaFen;
using MivaFen.Core;
using MivaFen.Graphics;

namespace SeldaZo
{
    internal abstract class RegistryTable
	{
        internal abstract void ClearPath();
        internal abstract void QuoteVector(double x, double y, int flags);
        internal abstract void DeployDirectory(int flags);
        internal abstract int ExtractToolbar(ref double x, ref double y);
	}
}
