/*
 * Bundles a PaneEditor opened from a stream with several flags, a point array, bounding boxes and
 * an int array, all behind plain get/set properties. RebuildActivator is the factory that builds
 * the editor and records one flag. ClearSelection later maps the stored points through a matrix.
 */
using System.IO;
using MivaFen.Graphics;

using MivaFen.Rendering.Core;

using Android.App;
using Android.Graphics;
using Android.Content;
using Matrix = MivaFen.Graphics.PdfMatrix;
using DAndroid = Android.Graphics.Drawables;
namespace MivaFen.Render.Xamarin.Android
{
    class ContextQueue
    {
        PaneEditor keywordsInstance;
        bool valuesID;
        bool userDataHandle;
        bool logInitialized;
        double[] namesPosition;
        bool nodeAvailable;
        BoundingBox[] addressInstance;
        int[] nextPropStore;

        internal PaneEditor RemoveAssistant
        {
            get { return keywordsInstance; }
            set { keywordsInstance = value; }
        }

        internal bool UpdateMethod
        {
            get { return valuesID; }
            set { valuesID = value; }
        }

        internal bool OpenMenuItem
        {
            get { return userDataHandle; }
            set { userDataHandle = value; }
        }

        internal bool ChangeFunction
        {
            get { return logInitialized; }
            set { logInitialized = value; }
        }

        internal double[] BuildPlugin
        {
            get { return namesPosition; }
            set { namesPosition = value; }
        }

        internal bool RemoveCommand
        {
            get { return nodeAvailable; }
            set { nodeAvailable = value; }
        }

        internal BoundingBox[] ProcessCommand
        {
            get { return addressInstance; }
            set { addressInstance = value; }
        }

        internal int[] ReplaceTeltanex
        {
            get { return nextPropStore; }
            set { nextPropStore = value; }
        }

        /// <summary>
        /// Returns the stored coordinates (BuildPlugin) transformed by the given matrix. The
        /// incoming array argument is replaced, so callers always get a fresh array. BuildPlugin
        /// must be set first, since Clone on a null array throws.
        /// </summary>
        internal double[] ClearSelection(int assignmentInitialized, Matrix valuesID, double[] userDataHandle)
        {
            // Cloning first keeps the stored points unchanged, because TransformPoints returns
            // nothing and writes into the array it is given.
            userDataHandle = (double[])namesPosition.Clone();
            valuesID.TransformPoints(userDataHandle);

            return userDataHandle;
        }

        internal static ContextQueue RebuildActivator(Stream keywordsInstance, string valuesID, string userDataHandle,
            int logInitialized, bool namesPosition, bool nodeAvailable, bool addressInstance)
        {
            ContextQueue queue = new ContextQueue();

            // If FreeProject throws, the exception is swallowed and the queue is still returned
            // with RemoveAssistant left null, so callers must check it.
            try
            {
                queue.RemoveAssistant = PaneEditor.FreeProject(keywordsInstance, valuesID, userDataHandle, logInitialized, nodeAvailable, addressInstance);
            }
            catch
            { }

            // The namesPosition flag is recorded whether or not the editor was built.
            queue.RemoveCommand = namesPosition;
            return queue;
        }
    }
}
