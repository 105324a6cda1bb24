/*
 * Orders page layouts by ascending lastTimer and returns 0 when the values are equal.
 */
using System.Collections;
using System.Collections.Generic;

using CoreGraphics;
using Foundation;
using AppKit;

namespace MivaFen.View.Xamarin.Mac
{
    class TemplateDesigner : IComparer<FormHelper>
    {
        public int Compare(FormHelper x, FormHelper y)
        {
            if (x.lastTimer < y.lastTimer) return -1;
            if (x.lastTimer > y.lastTimer) return 1;
            return 0;
        }
    }
}
