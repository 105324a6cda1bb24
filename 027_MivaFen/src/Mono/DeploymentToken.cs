/*
 * Reads one rule made of four count-prefixed arrays of 16-bit values, stored back to back with no
 * offsets and widened into int arrays. Validity is tracked in the inherited isValid flag through
 * every read. The four arrays are exposed as TestAspect, SplitToolbox, ViewDeployment and
 * GeneratePartition, in read order.
 */
namespace MivaFen.Mono
{
  using System.IO;
  using MivaFen.Graphics;
  using MivaFen.Graphics.Fonts.Otf;

  internal class DeploymentToken : OtfTable
  {
    public DeploymentToken()
    {
    }

    private int[] lockLength;
    private ushort generatorID;
    private int[] nextPropStore;
    private int[] optionsSet;
    private int[] keywordsSet;

    internal int[] TestAspect
    {
      get { return this.lockLength; }
    }

    internal int[] SplitToolbox
    {
      get { return this.nextPropStore; }
    }

    internal int[] ViewDeployment
    {
      get { return this.optionsSet; }
    }

    internal int[] GeneratePartition
    {
      get { return this.keywordsSet; }
    }

    internal static DeploymentToken InsertDisk(Stream parentOptions)
    {
      DeploymentToken result = new DeploymentToken();

      ushort glyphCount = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.lockLength = new int[glyphCount];
      OtfTable.CheckStore(parentOptions, result.lockLength, ref result.isValid);

      result.generatorID = OtfTable.SaveImage(parentOptions, ref result.isValid);
      // The stored count includes one element that is not in this array, so count 3 gives 2
      // entries. The guard keeps a count of 0 from producing a size of -1.
      result.nextPropStore = new int[result.generatorID > 0 ? result.generatorID - 1 : 0];
      OtfTable.CheckStore(parentOptions, result.nextPropStore, ref result.isValid);

      ushort backtrackCount = OtfTable.SaveImage(parentOptions, ref result.isValid);
      result.optionsSet = new int[backtrackCount];
      OtfTable.CheckStore(parentOptions, result.optionsSet, ref result.isValid);

      ushort substCount = OtfTable.SaveImage(parentOptions, ref result.isValid);
      // Each record holds two values, so the count is doubled; a count of 4 reads 8 ints.
      result.keywordsSet = new int[substCount * 2];
      OtfTable.CheckStore(parentOptions, result.keywordsSet, ref result.isValid);

      return result;
    }
  }
}
