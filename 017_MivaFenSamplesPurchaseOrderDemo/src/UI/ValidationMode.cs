/*
 * Declares four validation modes as enum members that take the default values zero through three
 * in declared order.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using MivaFen.Samples.PurchaseOrderDemo.UI;

namespace MivaFen.Samples.PurchaseOrderDemo.UI
{
    public enum ValidationMode
    {
        String,
        DoublePositive,
        IntegerPositive,
        DoubleZeroPositive
    }
}
