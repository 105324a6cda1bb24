/*
 * Holds storage for QueueSite, a partial class deriving from ActivatorCollection: mostly static
 * string-to-int dictionaries, int arrays and jagged byte arrays shared across all instances, plus
 * three per-instance fields. None has an initializer, so each starts as null until some code
 * assigns it.
 */
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Paths;
using MivaFen.Graphics.Text;
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Internal;

namespace SeldaZo
{
    internal partial class QueueSite : ActivatorCollection
    {
    /// <summary>
    /// These are static, so one copy is shared by every QueueSite instance and every thread that
    /// reaches them. A write made through one instance is seen through all the others.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, int> handlerInstance; private static int[] rootCategory; private static byte[][] uriLength; private static System.Collections.Generic.Dictionary<string, int> keywordsSet;
    private static int[] parentSyncObject; private static byte[][] addressCollection; private static System.Collections.Generic.Dictionary<string, int> syncObjectEnabled;
    /// <summary>
    /// lockInstance is a jagged string array. Each inner array has its own length and can itself be
    /// null, so code reading it has to allow for null at both levels. The byte[][] fields behave
    /// the same way.
    /// </summary>
    private static int[] windowID; private static byte[][] managerHandle; private static System.Collections.Generic.Dictionary<string, int> outputInstance; private static int[] uriID; private static byte[][] childId; private static string[][] lockInstance;
    /// <summary>
    /// Unlike the static fields, these two belong to each QueueSite object separately.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, int> activeSession; private byte[][] categoryDisposed;
    /// <summary>
    /// This per-instance array holds OpenType encoding record tables and stays null until assigned.
    /// </summary>
    private MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] currentVersion;
    private static System.Collections.Generic.Dictionary<string, int> optionsHandle;
    private static int[] idPosition; private static byte[][] handlerLength; private static System.Collections.Generic.Dictionary<string, int> cancelCollection;
    private static int[] variableList; private static byte[][] filterCount; private static System.Collections.Generic.Dictionary<string, int> lastOutput; private static int[] addressCache; private static byte[][] childLock;
    private static System.Collections.Generic.Dictionary<string, int> currentFilter; private static int[] currentKeywords; private static byte[][] childMessage;
    private static System.Collections.Generic.Dictionary<string, int> propStoreHeader;
    private static int[] logInitialized; private static byte[][] previousCancel; private static System.Collections.Generic.Dictionary<string, int> managerDisposed; private static int[] parentUrl; private static byte[][] windowSet; private static System.Collections.Generic.Dictionary<string, int> captionHandle;
    private static int[] outputAvailable; private static byte[][] variableToken;
    private static System.Collections.Generic.Dictionary<string, int> addressEnabled;
    private static int[] lastSyncObject;
    private static byte[][] dataHeader;
    /// <summary>
    /// These follow the same static dictionary, int array and byte[][] pattern as above, and each
    /// stays null until assigned.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, int> rootOutput; private static int[] nodeSet; private static byte[][] reasonHeader; private static System.Collections.Generic.Dictionary<string, int> managerCount; private static int[] dataAvailable; private static byte[][] lastWindow;

    }
}
