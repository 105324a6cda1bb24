/*
 * Base type for the handlers that ConditionFactory builds: EditAspect must be implemented, while
 * DeleteAddin defaults to matching nothing.
 */
namespace MivaFen.Xamarin.iOS
{
    internal abstract class DeploymentFactory : DialogStack
    {
        public DeploymentFactory()
        {
        }

        public abstract bool EditAspect(ComponentCollection context);

        public virtual bool DeleteAddin(IconList sequence)
        {
            return false;
        }
    }
}
