/*
 * Hands out BitmapDesigner objects from a growing pool so repeated passes reuse them. Next returns
 * the object at usedCount and creates and appends one only when the pool is used up.
 */
namespace Mivoza.Graphics.Xamarin.Android.Skia
{
    using System;
    using Tokens = MivaFen.Rendering.RenderingSurfaces;
    using System.Collections.Generic;

    internal class DeviceConverter
    {
        internal List<BitmapDesigner> items;

        internal int usedCount;

        internal DeviceConverter()
        {
            this.items = new List<BitmapDesigner>();
            this.usedCount = 0;
        }

        internal BitmapDesigner Next()
        {
            BitmapDesigner designer = null;

            if (this.usedCount < this.items.Count)
            {
                designer = this.items[this.usedCount];
            }
            else
            {
                designer = new BitmapDesigner();
                this.items.Add(designer);
            }

            this.usedCount++;

            return designer;
        }

        /// <summary>
        /// Rewinds without clearing, so after three Next calls and a Reset, the next Next returns
        /// items[0] with its old field values.
        /// </summary>
        internal void Reset()
        {
            this.usedCount = 0;
        }
    }
}
