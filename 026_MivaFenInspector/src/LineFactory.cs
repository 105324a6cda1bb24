/*
 * Mutable pair of doubles exposed as HideSolution and OrderPackage, filled from constants by the
 * parameterless constructor or from the arguments.
 */
using System;
namespace MivaFen.Inspector
{
    public class LineFactory
    {
        private double firstContainer;
        private double activeAddress;
        public LineFactory()
        {
            firstContainer = PaneScopeAspectDesigner.ReduceAspect(1398649);
            activeAddress = PaneScopeAspectDesigner.ReduceAspect(1398657);
        }
        public LineFactory(double firstContainer, double activeAddress)
        {
            this.firstContainer = firstContainer;
            this.activeAddress = activeAddress;
        }
        public double HideSolution { get => firstContainer; set => firstContainer = value; }
        public double OrderPackage { get => activeAddress; set => activeAddress = value; }
        public override string ToString()
        {
            // No format provider is passed, so the numbers are formatted with the current culture.
            return System.String.Format(ImageOptionsAspectDesigner.BuildDomain(99921), firstContainer, activeAddress);
        }
    }
}
