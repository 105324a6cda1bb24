/*
 * Holds four integers plus three links to other instances, updated either all at once or in pairs.
 * SaveDomain replaces the first pair, ExtractControl replaces the second pair and AttachSolution
 * offsets it.
 */
namespace SeldaZo
{
  internal class NodeSettings
  {
    internal int activeVersion;

    internal int currentUri;

    internal int valuesLength;

    internal int rootLine;

    internal NodeSettings addressDisposed;

    internal NodeSettings childKeywords;

    internal NodeSettings uriLength;

    internal NodeSettings(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      this.activeVersion = activeVersion;
      this.currentUri = currentUri;
      this.rootLine = rootLine;
      this.valuesLength = valuesLength;
    }

    internal void TestSelection(int activeVersion, int currentUri, int valuesLength, int rootLine) {
      this.activeVersion = activeVersion;
      this.currentUri = currentUri;
      this.rootLine = rootLine;
      this.valuesLength = valuesLength;
    }

    internal void SaveDomain(int activeVersion, int currentUri) {
      this.activeVersion = activeVersion;
      this.currentUri = currentUri;
    }

    /// <summary>
    /// Argument order is crossed: the first argument goes to valuesLength and the second to
    /// rootLine, as in AttachSolution.
    /// </summary>
    internal void ExtractControl(int activeVersion, int currentUri) {
      this.rootLine = currentUri;
      this.valuesLength = activeVersion;
    }

    internal void AttachSolution(int activeVersion, int currentUri) {
      this.rootLine += currentUri;
      this.valuesLength += activeVersion;
    }
  }
}
