/*
 * Returns a ReduceAspect constant minus its argument. Its firstContainer field is also set from
 * ReduceAspect at construction.
 */
namespace MivaFen.Inspector
{
    internal class GroupResolver : FunctionQueue
    {
        #region Constructors

        internal GroupResolver()
        {
            firstContainer = PaneScopeAspectDesigner.ReduceAspect(46880);
        }

        #endregion Constructors

        #region Methods

        internal override double BuildDomain(double firstContainer)
        {
            return PaneScopeAspectDesigner.ReduceAspect(46872) - firstContainer;
        }

        #endregion Methods
    }
}
