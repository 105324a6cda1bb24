/*
 * Shared constant table: seven integer constants and two static string arrays. Both arrays are
 * filled once, when the type is first initialized, by calling SolutionQueue.TestLine with a fixed
 * integer for each entry. Their text therefore comes from that lookup and not from literals here.
 */
namespace MivaFen.Xamarin.iOS
{
  internal class DriveTable
  {
    /// <summary>
    /// This constant and keywordsMap both have the value -1.
    /// </summary>
    internal const int activeValues = -1;

    internal const int urlDisposed = 0x0000003F;

    internal const int keywordsMap = -1;

    internal const int versionSet = 0x0000003D;

    internal const int valuesLength = 0x0000007D;

    internal const int nextData = 0x0000200D;

    internal const int variable = 0x0000200C;

    public DriveTable()
    {
    }

    /// <summary>
    /// Twenty-five entries whose TestLine arguments climb in even steps of 9, from 83069 to 83285.
    /// Each position keeps the listed order.
    /// </summary>
    internal static string[] handlerInstance = new string[]
    {
      SolutionQueue.TestLine(83069),
      SolutionQueue.TestLine(83078),
      SolutionQueue.TestLine(83087), 
      SolutionQueue.TestLine(83096), 
      SolutionQueue.TestLine(83105), 
      SolutionQueue.TestLine(83114), 
      SolutionQueue.TestLine(83123),
      SolutionQueue.TestLine(83132),
      SolutionQueue.TestLine(83141), 
      SolutionQueue.TestLine(83150), 
      SolutionQueue.TestLine(83159), 
      SolutionQueue.TestLine(83168), 
      SolutionQueue.TestLine(83177), 
      SolutionQueue.TestLine(83186), 
      SolutionQueue.TestLine(83195), 
      SolutionQueue.TestLine(83204), 
      SolutionQueue.TestLine(83213), 
      SolutionQueue.TestLine(83222), 
      SolutionQueue.TestLine(83231), 
      SolutionQueue.TestLine(83240), 
      SolutionQueue.TestLine(83249), 
      SolutionQueue.TestLine(83258), 
      SolutionQueue.TestLine(83267), 
      SolutionQueue.TestLine(83276), 
      SolutionQueue.TestLine(83285),
    };

    /// <summary>
    /// Also twenty-five entries. They start with the same two TestLine arguments as handlerInstance
    /// (83069, 83078), and after that the arguments no longer follow a fixed step.
    /// </summary>
    internal static string[] namesSet = new string[]
    {
      SolutionQueue.TestLine(83069),
      SolutionQueue.TestLine(83078),
      SolutionQueue.TestLine(33841),
      SolutionQueue.TestLine(83294),
      SolutionQueue.TestLine(83299),
      SolutionQueue.TestLine(83302),
      SolutionQueue.TestLine(83307), 
      SolutionQueue.TestLine(81819),
      SolutionQueue.TestLine(83312),
      SolutionQueue.TestLine(81779),
      SolutionQueue.TestLine(12252),
      SolutionQueue.TestLine(81899),
      SolutionQueue.TestLine(83317),
      SolutionQueue.TestLine(83322),
      SolutionQueue.TestLine(83327),
      SolutionQueue.TestLine(83334),
      SolutionQueue.TestLine(83339),
      SolutionQueue.TestLine(83346),
      SolutionQueue.TestLine(83353),
      SolutionQueue.TestLine(83360),
      SolutionQueue.TestLine(83367),
      SolutionQueue.TestLine(83374),
      SolutionQueue.TestLine(83381), 
      SolutionQueue.TestLine(83388), 
      SolutionQueue.TestLine(83395),
    };
  }
}
