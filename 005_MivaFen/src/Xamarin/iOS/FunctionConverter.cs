/*
 * Builds MenuCollection records from a count-prefixed list of (32-bit tag, 16-bit offset) pairs
 * read at the stream's current position. Each tag is cast to PaneSet. Each offset, measured from
 * the list start, locates the XmlFileContext parsed for that record, and the records are exposed
 * through RemoveDeployment.
 */
using System.IO;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.iOS
{
  internal sealed class FunctionConverter : OtfTable //class FeatureList
  {
    private MenuCollection[] rootId;

    #region Constructors.

    internal FunctionConverter()
    {
    }

    #endregion

    #region Properties.

    internal MenuCollection[] RemoveDeployment
    {
      get { return this.rootId; }
      set { this.rootId = value; }
    }
    #endregion

    internal static FunctionConverter FindEditor(Stream currentState, int initialPosition, PdfTrueTypeFontFeatures features)
    {
      long endPosition = currentState.Position;
      FunctionConverter featureServics = new FunctionConverter();

      // Only a positive initialPosition is checked: the flag records whether the current position
      // + initialPosition still lies within the stream. For example, position 100 plus 50 in a
      // 120-byte stream gives false.
      if (initialPosition > 0) featureServics.IsValid = endPosition + initialPosition <= currentState.Length;

      int featureCount = OtfTable.AddDevice(currentState, ref featureServics.isValid);

      int[] featureTags = new int[featureCount];
      int[] featureOffsets = new int[featureCount];

      // All pairs are read first, because the seeks below move the stream away from the list.
      for (int i = 0; i < featureCount; i++)
      {
        featureTags[i] = (int)OtfTable.ConnectForm(currentState, ref featureServics.isValid);
        featureOffsets[i] = OtfTable.AddDevice(currentState, ref featureServics.isValid);
      }

      featureServics.rootId = new MenuCollection[featureCount];
      
      for (int i = 0; i < featureCount; i++)
      {
        // endPosition is the position at entry, and every feature offset is measured from it.
        long position = currentState.Seek(endPosition + featureOffsets[i], SeekOrigin.Begin);
        featureServics.rootId[i] = new MenuCollection();
        featureServics.rootId[i].ListAddin = (PaneSet)featureTags[i];
        featureServics.rootId[i].LoadToolbar = XmlFileContext.FindEditor(currentState, 0);
      }

      return featureServics;
    }
  }
}
