/*
 * Holds two floats and an int; both constructors are private, so instances can only be made inside
 * this class, and the int defaults to zero.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class MethodAttribute
    {
        internal Single nameInstance, queryInstance;
        internal Int32 childFont;

        private MethodAttribute()
        {
        }

        private MethodAttribute(Single nameInstance, Single queryInstance, Int32 childFont = 0)
        {
            this.nameInstance = nameInstance;
            this.queryInstance = queryInstance;
            this.childFont = childFont;
        }
    }
}
