/*
 * Empty base for selection event data; its protected constructor lets only derived types create
 * it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using MivaFen.Graphics;

namespace MivaFen.View
{
    public class PdfContentSelectEventArgs : EventArgs
    {
        protected PdfContentSelectEventArgs()
            : base()
        {
        }
    }
}
