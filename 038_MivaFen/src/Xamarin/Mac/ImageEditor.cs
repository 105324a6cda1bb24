/*
 * Editor that accepts only one- or three-component setups and post-processes what
 * timerSet.RebuildServer returns. RebuildServer forwards to ResolveOutline, which remaps the
 * values for 3 components and only recasts the result for 4.
 */
using System;

namespace MivaFen.Xamarin.Mac
{
    internal class ImageEditor : AssistantEditor
    {
        protected internal ImageEditor(DeploymentEditor controller, StoreTree design)
            : base(controller, design)
        {
            RegisterMemory();
        }

        internal static DeploymentEditor Show(DeploymentEditor controller, StoreTree design)
        {
            return new ImageEditor(controller, design);
        }
        internal override StoreSet ResolveOutline(StoreSet controller, int device)
        {
            var componentCount = controller.PrintActivity;
            // num is 2 raised to the value DisableProcess returns for the device; num2 is three
            // eighths of it.
            double num = Math.Pow(2d, timerSet.DisableProcess(device));

            double num2 = num*0.375;
            if (componentCount == 3)
            {
                var ps = (QueueOptions) timerSet.RebuildServer(controller, device);

                for (int i = 0; i < ps.queryList.Length; i++)
                {
                    // Net effect is about 2v - num/4 after int truncation; with num = 256, v = 100
                    // gives 100+128-96 = 132, times 2 is 264, minus 128 is 136.
                    int num3 = ps.queryList[i];
                    num3 += (int) (num/2);
                    num3 -= (int) num2;
                    num3 *= 2;
                    num3 -= (int) (num/2);
                    ps.queryList[i] = num3;
                }

                controller = ps;
            }
            else if(componentCount == 4)
            {
                controller = (AspectSite)timerSet.RebuildServer(controller, device);
            }

            // Other component counts return the controller unchanged.
            return controller;
        }
        internal override StoreSet RebuildServer(StoreSet controller, int device)
        {
            return ResolveOutline(controller, device);
        }

        private void RegisterMemory()
        {
            // Construction fails with a plain Exception unless userDataInitialized is 1 or 3.
            if (userDataInitialized != 1 && userDataInitialized != 3)
            {
                throw new Exception();
            }
        }
    }
}
