/*
 * Holds an ordered list of runs inherited from PathScope and joins their text in list order.
 * DisposeStub appends left-to-right runs, while a stretch of consecutive runs in any other
 * direction is stored in reverse arrival order. OpenImage reports whether the last stored run
 * carries RegistryDesigner.wrapperHandle.
 */
using System;

namespace MivaFen.Xamarin.Android
{
    internal class DomainScope : PathScope
    {
        internal DomainScope()
        {
        }

        public override string Text
        {
            get
            {
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                for (int i = 0; i < wrapperHandle.Count; i++)
                {
                    System.Text.StringBuilder stringBuilder_ = stringBuilder.Append(wrapperHandle[i].RemoveDrive);
                }
                return stringBuilder.ToString();
            }
        }

        internal override bool OpenImage
        {
            get
            {
                if (wrapperHandle.Count <= 0)
                {
                    return false;
                }
                return wrapperHandle[wrapperHandle.Count - 1].RegisterComponent == RegistryDesigner.wrapperHandle;
            }
        }

        internal override PathScope ExtractSelection()
        {
            return new DomainScope();
        }

        /// <summary>
        /// Example: A (left-to-right) is appended; R1 follows a left-to-right run, so it is
        /// appended at index 1 and fontHeader becomes 1; R2 and R3 are each inserted at index 1,
        /// giving A, R3, R2, R1.
        /// </summary>
        internal override void DisposeStub(ConfigService handlerID)
        {
            if (handlerID.BatchBuildPane == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
            {
                wrapperHandle.Add(handlerID);
            }
            else if (previousReason == null || previousReason.BatchBuildPane == MivaFen.Graphics.Text.PdfTextDirection.LeftToRight)
            {
                wrapperHandle.Add(handlerID);
                fontHeader = wrapperHandle.Count - 1;
            }
            else
            {
                wrapperHandle.Insert(fontHeader, handlerID);
            }
            previousReason = handlerID;
        }
    }
}
