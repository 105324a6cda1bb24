/*
 * Mixes three parallel sample arrays through a fixed three-by-three set of static weights, with
 * one variant for double Node arrays and one for int TemplateProvider arrays. The constructor
 * zeroes two weights and rejects any component count other than 1 or 3. DisconnectAssembly first
 * refreshes each component through BatchBuildConnection and wrapperCollection. Then, for
 * AttachConfig 3 or 4, it either copies the single component or mixes all three, and publishes the
 * chosen result on the DatabaseSet it returns.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;

    internal class AssemblyInvoker : ConditionProvider
    {
        /// <summary>
        /// Runs inside the constructor, so idInitialized already holds whatever the base
        /// constructor set. Only 1 or 3 passes, matching the direct copy and the three-input mix in
        /// DisconnectAssembly. The weights are static, so zeroing them here affects every instance.
        /// </summary>
        private void DisableAddin()
        {
            timerList = 0;
            optionsInitialized = 0;
            if (idInitialized != 1)
            {
                if (idInitialized != 3)
                {
                    throw new Exception();
                }
            }
        }

        /// <summary>
        /// Output 0 uses uriToken, timerList and captionCollection; output 1 uses nameCollection,
        /// addressAvailable and dataInstance; output 2 uses nextWrapper, timerAvailable and
        /// optionsInitialized. Each weight multiplies inputs 0, 1 and 2 in that order.
        /// </summary>
        internal static double uriToken = 1;
        internal static double captionCollection = 1.4019999504089355;
        internal static double nameCollection = 1;
        internal static double addressAvailable = -0.3441300094127655;
        internal static double dataInstance = -0.714139997959137;
        internal static double nextWrapper = 1;
        internal static double timerAvailable = 1.7719999551773071;
        internal static double timerList;
        internal static double optionsInitialized;

        protected internal AssemblyInvoker(SelectionStream previousOutput, ToolbarTree activeLock) : base(previousOutput, activeLock)
        {
            DisableAddin();
        }

        internal static SelectionStream QuoteGroup(SelectionStream previousOutput, ToolbarTree activeLock)
        {
            return new AssemblyInvoker(previousOutput, activeLock);
        }

        /// <summary>
        /// Mutates and returns the same DatabaseSet. For an AttachConfig other than 3 or 4, only
        /// the per-component refresh and the final reset of lastPath and uriID take place.
        /// </summary>
        internal override DatabaseSet DisconnectAssembly(DatabaseSet previousOutput, int activeLock)
        {
            int transform = previousOutput.AttachConfig;
            for (int i = 0; i < idInitialized; i++)
            {
                BatchBuildConnection(optionsMap[i], previousOutput);
                BatchBuildConnection(versionAvailable[i], previousOutput);
                BatchBuildConnection(windowSet[i], previousOutput);
                BatchBuildConnection(userDataID[i], previousOutput);
                // The cast needs wrapperCollection.PrintToolbox to return a TemplateProvider; any
                // other type throws InvalidCastException.
                windowSet[i] = (TemplateProvider)wrapperCollection.PrintToolbox(windowSet[i], i);
            }
            if (transform == 3)
            {
                // With a single component there is nothing to mix, so the refreshed entry at
                // activeLock is copied straight into optionsMap.
                if (idInitialized == 1)
                {
                    optionsMap[activeLock] = windowSet[activeLock];
                }
                else
                {
                    optionsMap = ConnectTemplate(windowSet);
                }
                // childGenerator is taken from the unmixed entry, while the data array comes from
                // the mixed result at the same index.
                previousOutput.childGenerator = windowSet[activeLock].childGenerator;
                previousOutput.DetachMenuItem = optionsMap[activeLock].DetachMenuItem;
            }
            if (transform == 4)
            {
                if (idInitialized == 1)
                {
                    versionAvailable[activeLock] = userDataID[activeLock];
                }
                else
                {
                    versionAvailable = ConnectTemplate(userDataID);
                }
                previousOutput.childGenerator = userDataID[activeLock].childGenerator;
                previousOutput.DetachMenuItem = versionAvailable[activeLock].DetachMenuItem;
            }
            previousOutput.lastPath = 0;
            previousOutput.uriID = previousOutput.nextCategory;
            return previousOutput;
        }

        internal override DatabaseSet PrintToolbox(DatabaseSet previousOutput, int activeLock)
        {
            return DisconnectAssembly(previousOutput, activeLock);
        }

        /// <summary>
        /// count is the first input's rootSession times nextCategory. Each input is read from its
        /// own lastPath offset for count samples, so any shorter array throws
        /// IndexOutOfRangeException. Example: inputs 100, 0 and 10 give 114.02, about 92.86, and
        /// 100.
        /// </summary>
        private static Node[] ConnectTemplate(Node[] previousOutput)
        {
            // Any length other than exactly three throws ArgumentException, with its message
            // looked up through MethodContext.
            if (previousOutput.Length != 3)
            {
                throw new ArgumentException(MethodContext.EditConnection(519373));
            }
            int i,
                j;
            int count = previousOutput[0].rootSession * previousOutput[0].nextCategory;
            Node[] result = new Node[3];
            double[][] outputs = new double[3][];
            double[][] inputs = new double[3][];
            for (i = 0; i < 3; i++)
            {
                inputs[i] = previousOutput[i].DisconnectImage;
                result[i] = new Node();
                BatchBuildConnection(result[i], previousOutput[i]);
                result[i].lastPath = previousOutput[i].lastPath;
                outputs[i] = new double[count];
                result[i].DetachMenuItem = outputs[i];
            }
            for (j = 0; j < count; j++)
            {
                outputs[0][j] =
                    uriToken * inputs[0][previousOutput[0].lastPath + j] +
                    timerList * inputs[1][previousOutput[1].lastPath + j] +
                    captionCollection * inputs[2][previousOutput[2].lastPath + j];
                outputs[1][j] =
                    nameCollection * inputs[0][previousOutput[0].lastPath + j] +
                    addressAvailable * inputs[1][previousOutput[1].lastPath + j] +
                    dataInstance * inputs[2][previousOutput[2].lastPath + j];
                outputs[2][j] =
                    nextWrapper * inputs[0][previousOutput[0].lastPath + j] +
                    timerAvailable * inputs[1][previousOutput[1].lastPath + j] +
                    optionsInitialized * inputs[2][previousOutput[2].lastPath + j];
            }
            return result;
        }

        /// <summary>
        /// Applies the same mix to int arrays. Each sum is computed in double and then cast, which
        /// truncates toward zero, so 114.9 becomes 114 and -3.7 becomes -3.
        /// </summary>
        private static TemplateProvider[] ConnectTemplate(TemplateProvider[] previousOutput)
        {
            if (previousOutput.Length != 3)
            {
                throw new ArgumentException(MethodContext.EditConnection(519373));
            }
            int i,
                j;
            int count = previousOutput[0].rootSession * previousOutput[0].nextCategory;
            TemplateProvider[] result = new TemplateProvider[3];
            int[][] outputs = new int[3][];
            int[][] inputs = new int[3][];
            for (i = 0; i < 3; i++)
            {
                inputs[i] = previousOutput[i].HideReference;
                result[i] = new TemplateProvider();
                BatchBuildConnection(result[i], previousOutput[i]);
                result[i].lastPath = previousOutput[i].lastPath;
                outputs[i] = new int[count];
                result[i].DetachMenuItem = outputs[i];
            }
            for (j = 0; j < count; j++)
            {
                outputs[0][j] =
                    (int)(uriToken * inputs[0][previousOutput[0].lastPath + j] +
                    timerList * inputs[1][previousOutput[1].lastPath + j] +
                    captionCollection * inputs[2][previousOutput[2].lastPath + j]);
                outputs[1][j] =
                    (int)(nameCollection * inputs[0][previousOutput[0].lastPath + j] +
                    addressAvailable * inputs[1][previousOutput[1].lastPath + j] +
                    dataInstance * inputs[2][previousOutput[2].lastPath + j]);
                outputs[2][j] =
                    (int)(nextWrapper * inputs[0][previousOutput[0].lastPath + j] +
                    timerAvailable * inputs[1][previousOutput[1].lastPath + j] +
                    optionsInitialized * inputs[2][previousOutput[2].lastPath + j]);
            }
            return result;
        }
    }
}
