/*
 * Extends DeviceService with two overrides, one over integer pairs and one over runs of
 * EditorDictionary entries. ConnectMenu first asks PartitionEditor.SplitXmlFile to combine a pair
 * of values. Only when that fails and the list's PrintDockingPane.ConnectActivator is false does
 * it fall back to a fixed table of pairs that yield one value. RegisterConfig scans a range of
 * entries for a three-entry pattern in their ExitSolution codes and swaps the last two entries of
 * the first match.
 */
using System.Xml.Serialization;
using System.IO.IsolatedStorage;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Xamarin.Android
{
  internal class ActionSerializer : DeviceService
  {
    /// <summary>
    /// Indexed by currentHandler minus 1488 in the activeTimer 1468 case, so it must keep 27
    /// entries covering 1488 through 1514; a zero entry means that pair has no result.
    /// </summary>
    private static int[] keywordsList = new 
    [] { 0xFB30, 0xFB31, 0xFB32, 0xFB33, 0xFB34, 0xFB35, 0xFB36, 0, 0xFB38, 0xFB39, 0xFB3A, 0xFB3B, 0xFB3C, 0, 0xFB3E, 0, 0xFB40, 0xFB41, 0, 0xFB43, 0xFB44, 0, 0xFB46, 0xFB47, 0xFB48, 0xFB49, 0xFB4A };
    internal ActionSerializer()
      : base()
    {
      // Every flag starts false except rootCancel and rootReason; the last two fields copy static
      // values from GroupEditor and ConnectionStack.
      sessionSet = false;
      nodeCache = false;
      lastWrapper = false;
      lineDisposed = false;
      containerPosition = false;
      messageHandle = false;
      rootCancel = true;
      currentCategory = false;
      rootReason = true;
      activeTimer = GroupEditor.sessionSet;
      currentHandler = ConnectionStack.activeTimer;
    }

    internal override bool ConnectMenu(ControlList versionCache, int currentHandler, int activeTimer, out int optionsCount)
    {
      // The fallback below runs only when this call fails, so a success here always wins; if no
      // fallback case matches either, optionsCount keeps whatever this call set.
      bool flag = PartitionEditor.SplitXmlFile(versionCache, currentHandler, activeTimer, out optionsCount);
      if (!flag)
      {
        if (!versionCache.PrintDockingPane.ConnectActivator)
        {
          switch (activeTimer)
          {
            case 1460:
              if (currentHandler == 1497)
              {
                optionsCount = 0xFB1D;
                flag = true;
              }
              break;
            case 1463:
              if (currentHandler == 1522)
              {
                optionsCount = 0xFB1F;
                flag = true;
              }
              else if (currentHandler == 1488)
              {
                optionsCount = 0xFB2E;
                flag = true;
              }
              break;
            case 1464:
              if (currentHandler == 1488)
              {
                optionsCount = 0xFB2F;
                flag = true;
              }
              break;
            case 1465:
              if (currentHandler == 1493)
              {
                optionsCount = 0xFB4B;
                flag = true;
              }
              break;
            case 1468:
              if (currentHandler >= 1488 && currentHandler <= 1514)
              {
                // Example: currentHandler 1488 gives index 0 and 0xFB30, while 1495 gives index 7,
                // whose entry is 0, so flag stays false.
                optionsCount = keywordsList[currentHandler - 1488];
                flag = optionsCount != 0;
              }
              else if (currentHandler == 0xFB2A)
              {
                optionsCount = 0xFB2C;
                flag = true;
              }
              else if (currentHandler == 0xFB2B)
              {
                optionsCount = 0xFB2D;
                flag = true;
              }
              break;
            case 1471:
              switch (currentHandler)
              {
                case 1489:
                  optionsCount = 0xFB4C;
                  flag = true;
                  break;
                case 1499:
                  optionsCount = 0xFB4D;
                  flag = true;
                  break;
                case 1508:
                  optionsCount = 0xFB4E;
                  flag = true;
                  break;
              }
              break;
            case 1473:
              if (currentHandler == 1513)
              {
                optionsCount = 0xFB2A;
                flag = true;
              }
              else if (currentHandler == 0xFB49)
              {
                optionsCount = 0xFB2C;
                flag = true;
              }
              break;
            case 1474:
              if (currentHandler == 1513)
              {
                optionsCount = 0xFB2B;
                flag = true;
              }
              else if (currentHandler == 0xFB49)
              {
                optionsCount = 0xFB2D;
                flag = true;
              }
              break;
          }
        }
      }
      return flag;
    }

    internal override void RegisterConfig(ResourceStream versionCache, SolutionTree currentHandler, int activeTimer, int optionsCount)
    {
      EditorDictionary[] arr = currentHandler.ReducePackage;
      // Each i examines the window i-2, i-1, i, so the scan covers positions activeTimer through
      // optionsCount-1; with fewer than three entries the loop never runs.
      for (int i = activeTimer + 2; i < optionsCount; i++)
      {
        int num1 = arr[i - 2].ExitSolution();
        int num2 = arr[i - 1].ExitSolution();
        int num3 = arr[i].ExitSolution();
        if ((num1 == 20 || num1 == 21) && (num2 == 22 || num2 == 23) && (num3 == 25 || num3 == 220))
        {
          // Only the first matching window is handled; IncreaseForm gets the span of its last two
          // entries before they are swapped in the ReducePackage array.
          currentHandler.IncreaseForm(i - 1, i + 1);
          EditorDictionary inFwshp = arr[i];
          arr[i] = arr[i - 1];
          arr[i - 1] = inFwshp;
          break;
        }
      }
    }
  }
}
