/*
 * Two internal holders of rendering state. TextFileResolver only carries public numeric fields and
 * arrays, with an empty constructor. ClientResolver keeps a PluginOptions value, several flags, a
 * double array, bounding boxes and an int array, each behind a get/set property with no checks.
 * UnregisterDeployment is the factory: it builds the PluginOptions from a stream and then sets one
 * flag. BatchBuildSolution maps the stored double array through a PdfMatrix and returns the mapped
 * copy.
 */
using System.IO;

using MivaFen;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Fields start at their defaults, because the constructor assigns nothing: null arrays and
    /// zero numbers.
    /// </summary>
    internal class TextFileResolver
    {
        internal double[] firstFilter;
        internal double[] activeUrl;
        internal double[] variableSet;
        internal double[] valuesInitialized;
        internal double propStoreList;
        internal int namesPosition;
        internal int rootReason;
        internal int pathCollection;
        internal int firstSession;
        internal double[] userDataInitialized;
        internal double[] previousManager;
        internal double firstVariable;
        internal double previousFilter;
        internal int parentManager;
        internal int sessionCache;
        internal double currentCancel;
        internal int urlList;
        internal uint previousName;
        internal int previousHandler;
        internal int rootData;

        internal TextFileResolver()
        {

        }
    }

    /// <summary>
    /// Each property reads or writes its backing field directly, so a caller that sets an array
    /// property shares that same array instance with this object.
    /// </summary>
    internal class ClientResolver
    {
        PluginOptions firstFilter;
        bool activeUrl;
        bool variableSet;
        bool valuesInitialized;
        double[] propStoreList;
        bool namesPosition;
        MivaFen.Rendering.Core.BoundingBox[] rootReason;
        int[] pathCollection;

        public ClientResolver()
        {

        }

        internal PluginOptions SortProject
        {
            get
            {
                return this.firstFilter;
            }
            set
            {
                this.firstFilter = value;
            }
        }

        internal bool ProcessSelection
        {
            get
            {
                return this.activeUrl;
            }
            set
            {
                this.activeUrl = value;
            }
        }

        internal bool CleanDisk
        {
            get
            {
                return this.variableSet;
            }
            set
            {
                this.variableSet = value;
            }
        }

        internal bool CloseDatabase
        {
            get
            {
                return this.valuesInitialized;
            }
            set
            {
                this.valuesInitialized = value;
            }
        }

        /// <summary>
        /// This array is the input that BatchBuildSolution clones and transforms, so it must be set
        /// before that call.
        /// </summary>
        internal double[] TestActivator
        {
            get
            {
                return this.propStoreList;
            }
            set
            {
                this.propStoreList = value;
            }
        }

        internal bool UncheckAddin
        {
            get
            {
                return this.namesPosition;
            }
            set
            {
                this.namesPosition = value;
            }
        }

        internal MivaFen.Rendering.Core.BoundingBox[] IncreaseCondition
        {
            get
            {
                return this.rootReason;
            }
            set
            {
                this.rootReason = value;
            }
        }
        
        internal int[] ShowComponent
        {
            get
            {
                return this.pathCollection;
            }
            set
            {
                this.pathCollection = value;
            }
        }

        internal double[] BatchBuildSolution(int firstFilter, MivaFen.Graphics.PdfMatrix activeUrl, double[] variableSet)
        {
            // Cloning lets TransformPoints work on a copy, leaving the stored array as it is; a
            // null TestActivator throws NullReferenceException here.
            variableSet = ((double[])(this.propStoreList.Clone()));
            // The matrix is applied to the copy, and that copy is what the method returns.
            activeUrl.TransformPoints(variableSet);

            return variableSet;
        }

        internal static ClientResolver UnregisterDeployment(System.IO.Stream firstFilter, string activeUrl, string variableSet, int valuesInitialized, bool propStoreList, bool namesPosition, bool rootReason)
        {
            ClientResolver resolver = new ClientResolver();

            // Any exception from DisableDeployment is caught and discarded, so SortProject stays
            // null when creation fails and the caller still gets a resolver.
            try
            {
                resolver.SortProject = PluginOptions.DisableDeployment(firstFilter, activeUrl, variableSet, valuesInitialized, namesPosition, rootReason);
            }

            catch
            {

            }

            // This flag is set whether or not the options were created.
            resolver.UncheckAddin = propStoreList;
            return resolver;
        }
    }
}
