/*
 * Fills the trailing slots of an int array with values computed from its leading part. It uses
 * VectorOptions arithmetic over one shared DirectorySettings, plus a cache of VectorOptions that
 * grows on demand and is reused across calls.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal sealed class BuilderSet
    {
        #region Private fields.

        private readonly DirectorySettings _f;
        /// <summary>
        /// Cache indexed by power. Entry 0 is the one-value [1] added by the constructor, so the
        /// list is never empty.
        /// </summary>
        private readonly List<VectorOptions> chartViewSubType;

        #endregion

        #region Internals

        internal BuilderSet(DirectorySettings factory)
        {
            _f = factory;
            chartViewSubType = new List<VectorOptions>();
            chartViewSubType.Add(new VectorOptions(factory, new[] { 1 }));
        }

        /// <summary>
        /// Entry i is entry i - 1 combined through ToggleControl with [1, SelectImage(i - 1)]. With
        /// only entry 0 cached, power 3 appends entries 1, 2 and 3 and returns entry 3.
        /// </summary>
        VectorOptions Nogood(int power)
        {
            if (power >= chartViewSubType.Count)
            {
                VectorOptions yourpower = chartViewSubType[chartViewSubType.Count - 1];
                for (int i = chartViewSubType.Count; i <= power; i++)
                {
                    VectorOptions temp = yourpower.ToggleControl(new VectorOptions(_f, new[] { 1, _f.SelectImage(i - 1) }));
                    chartViewSubType.Add(temp);
                    yourpower = temp;
                }
            }
            return chartViewSubType[power];
        }

        internal void SearchRegistry(int[] array, int lzero)
        {
            if (lzero == 0)
                return;
            // The leading array.Length - lzero values are the input: length 10 and lzero 4 read
            // elements 0-5 and rewrite 6-9.
            var arrayEnd = array.Length - lzero;
            if (arrayEnd <= 0)
                return;
            var zeropower = Nogood(lzero);
            var acur = new int[arrayEnd];
            Array.Copy(array, 0, acur, 0, arrayEnd);
            var t = new VectorOptions(_f, acur);
            var rfactor = t.PrintProject(lzero, 1).SelectImage(zeropower)[1].ViewResource();
            // A shorter rfactor is right-aligned: a 3-value rfactor with lzero 4 writes one 0 at 6
            // and its values at 7-9.
            var offFactor = lzero - rfactor.Length;
            for (var i = 0; i < offFactor; i++)
                array[arrayEnd + i] = 0;
            Array.Copy(rfactor, 0, array, arrayEnd + offFactor, rfactor.Length);
        }

        #endregion
    }
}
