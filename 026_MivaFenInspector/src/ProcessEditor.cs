/*
 * Reverses the base rule for Join: here it must be a non-null OptionsResolver, while the extra
 * ToggleResource slot rejects OptionsResolver. The base constructor assigns Join through the
 * virtual property, so this override's setter is the one that checks the resolver passed in.
 */
using System;
namespace MivaFen.Inspector
{
    public class ProcessEditor : ToolboxService
    {
        private PluginResolver firstContainer;
        public ProcessEditor(OptionsResolver firstContainer, double activeAddress) : base(firstContainer, activeAddress)
        {
        }
        public ProcessEditor(ProcessEditor firstContainer) : base(firstContainer)
        {
        }
        public override PluginResolver Join
        {
            get => activeAddress;
            set
            {
                if (value == null)
                {
                    throw new System.ArgumentNullException(ImageOptionsAspectDesigner.BuildDomain(99212), ImageOptionsAspectDesigner.BuildDomain(99223));
                }
                if (!(value is OptionsResolver))
                {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99539));
                }
                activeAddress = value;
            }
        }
        public PluginResolver ToggleResource
        {
            get => firstContainer;
            set
            {
                if (value is OptionsResolver)
                {
                    throw new System.ArgumentException(ImageOptionsAspectDesigner.BuildDomain(99391));
                }
                firstContainer = value;
            }
        }
    }
}
