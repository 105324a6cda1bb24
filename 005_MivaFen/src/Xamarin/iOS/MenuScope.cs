/*
 * Reads a 16-bit count and then that many TreeNode records placed one after another. It passes the
 * list start to each record so the record can resolve its own offset.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class MenuScope : OtfTable
  {
    #region Methods.

    internal static TreeNode[] FindEditor(Stream currentState)
    {
      TreeNode[] sequenceRecords = null;

      bool isValid = true;

      uint initialPosition = (uint)currentState.Position;

      ushort sequenceTableCount = OtfTable.AddDevice(currentState, ref isValid);
      sequenceRecords = new TreeNode[sequenceTableCount];

      // This sequential loop depends on TreeNode.FindEditor restoring the stream position after it
      // follows its offset.
      for (ushort i = 0; i < sequenceTableCount; i++) sequenceRecords[i] = TreeNode.FindEditor(currentState, initialPosition);

      return sequenceRecords;
    }

    #endregion
  }
}
