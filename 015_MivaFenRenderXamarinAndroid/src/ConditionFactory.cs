/*
 * Bundles a table read from a stream with several flags and arrays, and can transform one stored
 * coordinate array. ResolveDirectory builds an instance by attempting the table load and then
 * recording one flag. GenerateOptions reads the InsertDatabase array, so that array must be
 * assigned before it is called.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConditionFactory
    {
        #region Members

        private TeltanexTable firstWindow;
        private bool currentSession;
        private bool valuesMap;
        private bool valuesToken;
        private double[] queryInitialized;
        private bool propStoreHeader;
        private BoundingBox[] childWrapper;
        private int[] childColor;

        #endregion

        #region Constructors

        public ConditionFactory()
        {
        }

        #endregion

        #region Properties

        internal TeltanexTable OpenTextFile { get => firstWindow; set => firstWindow = value; }

        internal bool HidePackage { get => currentSession; set => currentSession = value; }

        internal bool DisconnectBookmark { get => valuesMap; set => valuesMap = value; }

        internal bool PrintFile { get => valuesToken; set => valuesToken = value; }

        internal double[] InsertDatabase { get => queryInitialized; set => queryInitialized = value; }
        internal bool EnablePackage { get => propStoreHeader; set => propStoreHeader = value; }

        internal BoundingBox[] CloneClient { get => childWrapper; set => childWrapper = value; }
        internal int[] ProcessClient { get => childColor; set => childColor = value; }

        #endregion

        #region Methods
        internal double[] GenerateOptions(int firstWindow, PdfMatrix currentSession, double[] valuesMap)
        {
            // Cloning means the transform works on a copy, so InsertDatabase keeps its
            // untransformed values across repeated calls. A null InsertDatabase throws here.
            valuesMap = (double[])queryInitialized.Clone();
            // The return value of TransformPoints is not kept, so the result depends on the points
            // being changed inside the given array.
            currentSession.TransformPoints(valuesMap);
            return valuesMap;
        }

        #endregion

        internal static ConditionFactory ResolveDirectory(Stream firstWindow, string currentSession, string valuesMap, int valuesToken, bool queryInitialized, bool propStoreHeader, bool childWrapper)
        {
            ConditionFactory core = new ConditionFactory();
            // If ExitAssembly throws, the exception is discarded and OpenTextFile stays null, so
            // callers must check it before use.
            try
            {
                core.OpenTextFile = TeltanexTable.ExitAssembly(firstWindow, currentSession, valuesMap, valuesToken, propStoreHeader, childWrapper);
            }
            catch
            {
            }
            // This flag is set whether or not the table load succeeded.
            core.EnablePackage = queryInitialized;
            return core;
        }
    }
}
