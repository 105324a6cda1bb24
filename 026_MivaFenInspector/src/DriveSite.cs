/*
 * Extends CommandTable with two PluginResolver properties under opposite rules. HideSolution,
 * backed by the inherited field, accepts only a non-null OptionsResolver and throws
 * ArgumentNullException or ArgumentException otherwise. OrderPackage rejects any OptionsResolver
 * but accepts other types.
 */
using System;
namespace MivaFen.Inspector
{
    public class DriveSite : CommandTable
    {
        private PluginResolver activeAddress;
        public DriveSite(OptionsResolver firstContainer) : base(firstContainer)
        {
        }
        public override PluginResolver HideSolution
        {
            get => firstContainer;
            set
            {
                if (value is null)
                {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(99212), ImageOptionsAspectDesigner.BuildDomain(99223));
                }
                if (!(value is OptionsResolver))
                {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99282));
                }
                firstContainer = value;
            }
        }
        public PluginResolver OrderPackage
        {
            get => activeAddress;
            set
            {
                // null fails this is-test, so OrderPackage can be cleared.
                if (value is OptionsResolver)
                {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99391));
                }
                activeAddress = value;
            }
        }
    }
}
