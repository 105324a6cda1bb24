/*
 * An ActivityHelper holding a VectorEditor, marked with kind code 1 and captionPosition true;
 * JoinAction wraps the table at a given level in an IconConverter.
 */
#region Using Directives

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Graphics.Fonts.Shared;
#endregion

namespace MivaFen.Xamarin.Android
{
    #region Class StreamList
    internal class StreamList: ActivityHelper
    {
        #region Fields

        private VectorEditor m_node;

        #endregion

        #region .Ctors

        internal StreamList(VectorEditor row)
        {
            lineInstance = ControlType.nextReason;
            m_node = row;
            captionPosition = true;
        }

        #endregion

        #region Methods

        internal override SolutionEditor JoinAction(int level)
        {
            // A non-null element that is not an OptionsTable makes this cast throw
            // InvalidCastException.
            return new IconConverter((OptionsTable)m_node.CheckDrive.SortTemplate[level]);
        }
        #endregion
    }
    #endregion
}
