using System;

namespace MivaFen.LogicalStructure
{
    /// <summary>
    /// Reads a stored PDF name such as "/Block" back into the enum member of the same name.
    /// </summary>
    internal static class EnumNameExtensions
    {
        /// <summary>
        /// The leading slash is dropped and the rest must match a member name exactly; a missing
        /// (empty) or unknown name gives defaultValue.
        /// </summary>
        internal static T ToEnumValue<T>(this string name, T defaultValue)
        {
            T value = defaultValue;
            if (name.Length > 1)
            {
                name = name.Substring(1);
                if (Enum.IsDefined(typeof(T), name))
                {
                    value = (T)Enum.Parse(typeof(T), name, true);
                }
            }
            return value;
        }
    }
}
