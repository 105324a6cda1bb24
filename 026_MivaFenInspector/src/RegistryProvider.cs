/*
 * Wraps an AddinHelper that is exposed read-write through NavigateXmlFile. The parameterless
 * constructor supplies a new AspectStack, and PackageResolver writes the wrapped object back into
 * its list.
 */
namespace MivaFen.Inspector
{
    public class RegistryProvider
    {
        private AddinHelper innerObject;
        internal RegistryProvider(AddinHelper innerObject)
        {
            this.innerObject = innerObject;
        }
        public RegistryProvider() : this(new AspectStack())
        {
        }

        internal AddinHelper NavigateXmlFile
        {
            get
            {
                return innerObject;
            }
            set
            {
                innerObject = value;
            }
        }
    }
}
