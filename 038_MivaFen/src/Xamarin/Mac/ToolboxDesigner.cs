/*
 * Editor for one- or three-channel setups. It copies controller state into per-channel slots and
 * runs each slot through timerSet.RebuildServer. For three channels it then recombines them with a
 * fixed 3×3 linear mix before handing back the device's channel. SaveDevice has an integer
 * overload for QueueOptions (component count 3) and a floating-point one for AspectSite (count 4).
 * Both use the static coefficient fields, two of which the constructor resets to zero on every
 * instance.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class ToolboxDesigner : AssistantEditor
    {
        /// <summary>
        /// Static and shared by all instances; every constructor sets both to 0, so they drop out
        /// of the mix.
        /// </summary>
        internal static double parentNames, lastKeywords;
        protected internal ToolboxDesigner(DeploymentEditor controller, StoreTree design)
            : base(controller, design)
        {
            RegisterMemory();
        }

        /// <summary>
        /// Mix coefficients applied to inputs 0, 1 and 2: output 0 uses wrapperAvailable,
        /// parentNames and firstCategory; output 1 uses userDataPosition, idInitialized and
        /// nodeInstance; output 2 uses childAddress, firstManager and lastKeywords.
        /// </summary>
        internal static double wrapperAvailable = 1d,
            firstCategory = 1.4019999504089355,
            userDataPosition = 1d,
            idInitialized = -0.3441300094127655,
            nodeInstance = -0.714139997959137,
            childAddress = 1d,
            firstManager = 1.7719999551773071;
        internal static DeploymentEditor Show(DeploymentEditor controller, StoreTree design)
        {
            return new ToolboxDesigner(controller, design);
        }

        internal override StoreSet ResolveOutline(StoreSet controller, int device)
        {
            var componentCount = controller.PrintActivity;
            // Every channel slot is refreshed from the controller, but only the timerCount slots
            // are passed through RebuildServer here.
            for (int i = 0; i < userDataInitialized; i++)
            {
                OpenDockingPane(nodeHeader[i], controller);
                OpenDockingPane(managerDisposed[i], controller);
                OpenDockingPane(timerCount[i], controller);
                OpenDockingPane(logCache[i], controller);
                timerCount[i] = (QueueOptions)timerSet.RebuildServer(timerCount[i], i);
            }

            if (componentCount == 3)
            {
                // With one channel the processed slot is used as is; with three, all channels are
                // mixed together, and SaveDevice requires an array of exactly three slots.
                if (userDataInitialized == 1)
                {
                    nodeHeader[device] = timerCount[device];
                }
                else
                {
                    nodeHeader = SaveDevice(timerCount);
                }

                // activeUrl comes from the unmixed slot, the data array from the mixed one.
                controller.activeUrl = timerCount[device].activeUrl;
                controller.TestStub = nodeHeader[device].TestStub;
            }

            if (componentCount == 4)
            {
                if (userDataInitialized == 1)
                {
                    managerDisposed[device] = logCache[device];
                }
                else
                {
                    managerDisposed = SaveDevice(logCache);
                }

                controller.activeUrl = logCache[device].activeUrl;
                controller.TestStub = managerDisposed[device].TestStub;
            }

            // The returned data now starts at index 0, and namesCount is set to parentManager.
            controller.logHandle = 0;
            controller.namesCount = controller.parentManager;
            return controller;
        }

        internal override StoreSet RebuildServer(StoreSet controller, int device)
        {
            return ResolveOutline(controller, device);
        }

        private static AspectSite[] SaveDevice(AspectSite[] domain)
        {
            // Exactly three channels are required; any other length throws ArgumentException.
            if (domain.Length != 3)
            {
                throw new ArgumentException(FileCollection.DetachQueue(519689));
            }

            // Each output holds lockHeader × parentManager values, both taken from the first
            // domain; inputs are read starting at each domain's own logHandle offset.
            var n = domain[0].lockHeader*domain[0].parentManager;
            var result = new AspectSite[3];
            var output = new double[3][];
            var input = new double[3][];
            for (int k = 0; k < 3; k++)
            {
                input[k] = domain[k].ToggleForm;
                result[k] = new AspectSite();
                OpenDockingPane(result[k], domain[k]);
                result[k].logHandle = domain[k].logHandle;
                output[k] = new double[n];
                result[k].TestStub = output[k];
            }

            for (int k = 0; k < n; k++)
            {
                output[0][k] = wrapperAvailable*input[0][domain[0].logHandle + k] +
                               parentNames*input[1][domain[1].logHandle + k] +
                               firstCategory*input[2][domain[2].logHandle + k];
                output[1][k] = userDataPosition*input[0][domain[0].logHandle + k] +
                               idInitialized*input[1][domain[1].logHandle + k] +
                               nodeInstance*input[2][domain[2].logHandle + k];
                output[2][k] = childAddress*input[0][domain[0].logHandle + k] +
                               firstManager*input[1][domain[1].logHandle + k] +
                               lastKeywords*input[2][domain[2].logHandle + k];
            }

            return result;
        }

        private static QueueOptions[] SaveDevice(QueueOptions[] domain)
        {
            if (domain.Length != 3)
            {
                throw new ArgumentException(FileCollection.DetachQueue(519689));
            }

            var n = domain[0].lockHeader*domain[0].parentManager;
            var result = new QueueOptions[3];
            var output = new int[3][];
            var input = new int[3][];
            for (int k = 0; k < 3; k++)
            {
                input[k] = domain[k].AllocateResource;
                result[k] = new QueueOptions();
                OpenDockingPane(result[k], domain[k]);
                result[k].logHandle = domain[k].logHandle;
                output[k] = new int[n];
                result[k].TestStub = output[k];
            }

            for (int k = 0; k < n; k++)
            {
                // With the constructor's zeros, inputs 100, 0 and 10 give 100 + 14.02 = 114.02 →
                // 114, then 100 − 7.14 = 92.86 → 92, then 100; the int cast truncates toward zero.
                output[0][k] =
                    (int)
                        (wrapperAvailable*input[0][domain[0].logHandle + k] + parentNames*input[1][domain[1].logHandle + k] +
                         firstCategory*input[2][domain[2].logHandle + k]);
                output[1][k] =
                    (int)
                        (userDataPosition*input[0][domain[0].logHandle + k] + idInitialized*input[1][domain[1].logHandle + k] +
                         nodeInstance*input[2][domain[2].logHandle + k]);
                output[2][k] =
                    (int)
                        (childAddress*input[0][domain[0].logHandle + k] + firstManager*input[1][domain[1].logHandle + k] +
                         lastKeywords*input[2][domain[2].logHandle + k]);
            }

            return result;
        }

        private void RegisterMemory()
        {
            parentNames = 0;
            lastKeywords = 0;
            // As in ImageEditor, construction fails unless userDataInitialized is 1 or 3, though
            // the shared coefficients above have already been reset.
            if (userDataInitialized != 1 && userDataInitialized != 3)
            {
                throw new Exception();
            }
        }
    }
}
