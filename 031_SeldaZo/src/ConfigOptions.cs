/*
 * Bare field holder for a short width, two ints and two UInt16 arrays, with no behavior of its
 * own.
 */
namespace SeldaZo
{
    using System;

    internal class ConfigOptions
    {
        internal short _width;

        internal int _conversionFunction;

        internal int _registry;

        internal UInt16[] _options;

        internal UInt16[] _item;
    }
}
