/*
 * An attribute with one string argument that it discards, keeping no state.
 */
using System;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }
}
