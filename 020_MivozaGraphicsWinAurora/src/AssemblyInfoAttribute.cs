/*
 * Defines an attribute that takes one string and is applied once to this assembly; its constructor
 * keeps nothing.
 */
using System;
using System.Runtime.CompilerServices;
using Mivoza.Graphics.Win.Aurora;

[assembly: AssemblyInfo("$Rev: 3038 $ $Date: 2012-10-30 11:11:12 +0400 (Вт, 30 окт 2012) $")]

namespace Mivoza.Graphics.Win.Aurora
{
    class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(String str)
        {
        }
    }
}
