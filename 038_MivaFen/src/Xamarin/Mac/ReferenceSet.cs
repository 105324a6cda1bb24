/*
 * Contract with one bool method taking NodeEventArgs, an OtfFont and a ConnectionList.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Mac
{
    internal interface ReferenceSet
    {
        bool IncreaseTreeNode(NodeEventArgs previousFilter, OtfFont firstValues, ConnectionList lockHandle);
    }
}
