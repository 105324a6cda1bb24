/*
 * Declares a class derived from TreeNodeContext that contains only field declarations and no
 * methods. Most fields are static string-to-int dictionaries, int arrays and jagged byte arrays.
 * None of the fields has an initializer here, so each starts out null until some code assigns it.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace MivaFen.Render.Win
{
  /// <summary>
  /// Adds no members beyond fields, so everything an instance does comes from TreeNodeContext.
  /// </summary>
  internal class ActionService : TreeNodeContext
  {
    private static Dictionary<string, int> urlHeader;
    private static int[] childKeywords;
    private static Dictionary<string, int> activeNames;
    private static int[] currentFilter;
    private static Dictionary<string, int> categoryInstance;
    private static int[] uriAvailable;
    private static int[] optionsDisposed;
    private static Dictionary<string, int> wrapper;
    private static int[] previousVariable;
    private static Dictionary<string, int> containerToken;
    private static int[] currentWrapper;
    private static Dictionary<string, int> messagePosition;
    private static int[] wrapperID;
    private static Dictionary<string, int> cancelSet;
    private static int[] filterDisposed;
    private static Dictionary<string, int> versionDisposed;
    private static int[] containerEnabled;

    /// <summary>
    /// The next three fields are per instance, while every other field is static and shared by all
    /// instances.
    /// </summary>
    private Dictionary<string, int> filterInitialized;
    private byte[][] timerHeader;
    /// <summary>
    /// Written with its full namespace because the file has no using directive for
    /// MivaFen.Graphics.Fonts.Otf.
    /// </summary>
    private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] sessionPosition;
    private static Dictionary<string, int> activeLock;
    private static int[] versionID;
    private static Dictionary<string, int> fontHandle;
    private static byte[][] parentContainer;
    private static Dictionary<string, int> colorCollection;
    private static byte[][] colorHandle;
    private static int[] firstUrl;
    private static Dictionary<string, int> queryHeader;
    private static int[] uriPosition;
    private static byte[][] wrapperCollection;
    /// <summary>
    /// The only field that holds jagged arrays of strings rather than bytes or ints.
    /// </summary>
    private static string[][] activeFont;
    private static byte[][] namesCache;
    private static byte[][] rootVariable;
    private static byte[][] previousOptions;
    private static Dictionary<string, int> syncObjectCollection;
    private static byte[][] queryList;
    private static byte[][] nextColor;
    private static int[] userDataPosition;
    private static byte[][] pathAvailable;
    private static byte[][] userDataID;
    private static byte[][] outputCache;
    private static byte[][] userDataAvailable;
    private static byte[][] previousContainer;
    private static byte[][] lockPosition;
    private static Dictionary<string, int> addressInstance;
    private static int[] idLength;

  }
}
