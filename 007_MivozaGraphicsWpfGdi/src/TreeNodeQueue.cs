namespace Mivoza.Graphics.Wpf.Gdi
{
  class TreeNodeQueue
  {
  /// <summary>
  /// Vertex x and y, stored after transformation by the page matrix.
  /// </summary>
  internal double lastPropStore;
  
  internal double userDataSet;

/// <summary>
/// Red, green and blue of the vertex, each from 0 to 1.
/// </summary>
internal double nextFilter;
internal double generatorID;

internal double variableLength;  }
}
