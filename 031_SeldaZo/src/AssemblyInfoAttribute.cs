using System;

namespace SeldaZo
{
    #region Attributes

    internal class AssemblyInfoAttribute : Attribute
    {
        public AssemblyInfoAttribute(string str)
        {
        }
    }

    #endregion
}
