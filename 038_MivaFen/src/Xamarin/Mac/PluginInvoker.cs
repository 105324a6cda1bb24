/*
 * Applies one positioning record to an adjustment target. Each set bit of the record's format word
 * (CloneTemplate) converts one record value through the OtfFont held by the TemplateSet. Bits 1, 2
 * and 4 add that value into a target field, and bit 8 subtracts it.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal class PluginInvoker
    {
        internal static bool ReplaceSelection(TemplateSet firstGenerator, MivaFen.Graphics.Fonts.Otf.AssemblyInvoker childData, MivaFen.Graphics.Fonts.Otf.IconAttribute addressDisposed)
        {
            bool result = false;
            short valueFormat = childData.CloneTemplate;
            MivaFen.Graphics.Fonts.Otf.OtfFont font = firstGenerator.TestCondition;
            bool horizontal = MivaFen.Graphics.Fonts.Otf.StoreSite.ToggleNode(firstGenerator.BatchBuildDatabase.GenerateBuilder.childData);
            if ((valueFormat & 1) == 1)
            {
                addressDisposed.QuoteBookmark += font.RebuildPath(childData.DetachNode);
            }
            if ((valueFormat & 2) == 2)
            {
                addressDisposed.EditDomain += font.ListDeployment(childData.SortMethod);
            }
            if ((valueFormat & 4) == 4)
            {
                // Bit 4 applies only when the ToggleNode test stored in horizontal is true, and
                // bit 8 only when it is false, so a format of 12 changes exactly one field.
                if (horizontal)
                {
                    addressDisposed.DeleteProcess += font.RebuildPath(childData.CleanPane);
                }
            }
            if ((valueFormat & 8) == 8 && !horizontal)
            {
                addressDisposed.ToggleNode -= font.ListDeployment(childData.EditCondition);
            }
            return result;
        }
    }
}
