using System.Collections.Generic;
using MivaFen.Graphics.Fonts.Otf;

#if !MONODROID2_2
using Android.Graphics;
#endif

#region Render.Xamarin.Android 

namespace MivaFen.Render.Xamarin.Android
{
    internal partial class ControlDesigner : BitmapHelper
    {
        private Dictionary<string, int> fontEnabled;

        private byte[][] userDataInitialized;

        private OtfEncodingRecordTable[] keywordsHandle;

        private static Dictionary<string, int> filterToken;
        private static int[] pathSet;
        private static byte[][] cancelToken;
        private static Dictionary<string, int> rootUri;
        private static int[] captionLength;
        private static byte[][] idHeader;
        private static Dictionary<string, int> containerCache;
        private static int[] userDataAvailable;
        private static byte[][] nodeToken;
        private static Dictionary<string, int> currentSession;
        private static int[] idList;
        private static byte[][] addressInstance;
        private static string[][] urlInstance;
        private static Dictionary<string, int> firstOptions;
        private static int[] linePosition;
        private static byte[][] lineList;
        private static Dictionary<string, int> nextWrapper;
        private static int[] nextName;
        private static byte[][] keywordsDisposed;
        private static Dictionary<string, int> colorInstance;
        private static int[] nextVariable;
        private static byte[][] firstUrl;
        private static Dictionary<string, int> currentOutput;
        private static int[] currentCategory;
        private static byte[][] lockAvailable;
        private static Dictionary<string, int> currentColor;
        private static int[] childReason;
        private static byte[][] wrapperInitialized;
        private static Dictionary<string, int> urlInitialized;
        private static int[] lastOutput;
        private static byte[][] syncObjectCount;
        private static Dictionary<string, int> managerToken;
        private static int[] childQuery;
        private static byte[][] wrapperCache;
        private static Dictionary<string, int> nextHandler;
        private static int[] rootValues;
        private static byte[][] lineToken;
        private static Dictionary<string, int> childWrapper;
        private static int[] managerAvailable;
        private static byte[][] reasonToken;
        private static Dictionary<string, int> handlerCount;
        private static int[] parentNames;
        private static byte[][] colorAvailable;
    }
}

#endregion
