/*
 * Holds decoding options. The boolean and array properties store whatever they are given. Publish
 * rejects values below a HideSolution threshold with ArgumentOutOfRangeException. Its default
 * comes from another HideSolution call in the field initializer, which bypasses that check.
 */
namespace MivaFen.Inspector
{
    public class ToolboxEventArgsAspectDesigner
    {
        public bool ForceRgbColorSpace
        {
            get { return forceRgbColorSpace; }
            set { forceRgbColorSpace = value; }
        }

        public bool UpsampleComponents
        {
            get { return upsampleComponents; }
            set { upsampleComponents = value; }
        }

        public ControlContextAspectDesigner[] ComponentPrecision
        {
            get { return componentPrecision; }
            // The array is stored and returned by reference, not copied.
            set { componentPrecision = value; }
        }

        public int Publish
        {
            get { return publishValue; }
            set
            {
                // The check runs only on assignment, so a value at the threshold is accepted and
                // any lower value throws.
                if (value < PaneScopeAspectDesigner.HideSolution(2962927)) throw new System.ArgumentOutOfRangeException(ImageOptionsAspectDesigner.BuildDomain(14715), ImageOptionsAspectDesigner.BuildDomain(788704));
                publishValue = value;
            }
        }

        private bool forceRgbColorSpace;
        private bool upsampleComponents;
        private ControlContextAspectDesigner[] componentPrecision;
        private int publishValue = PaneScopeAspectDesigner.HideSolution(2962931);
    }
}
