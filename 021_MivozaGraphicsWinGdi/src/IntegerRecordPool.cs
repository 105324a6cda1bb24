/*
 * Hands out reusable IntegerRecord objects of nine int fields from a growing list, allocating a
 * new one only when every stored record has been handed out since the last Reset. Reset rewinds
 * the cursor without clearing any fields, so records come back holding old values, and any record
 * kept past Reset will be handed out again.
 */
using System;
using System.Collections.Generic;
using System.Runtime;

namespace Mivoza.Graphics.Win.Gdi
{
    class IntegerRecord
    {
        internal int Value1;
        internal int Value2;
        internal int Value3;
        internal int Value4;
        internal int Value5;
        internal int Value6;
        internal int Value7;
        internal int Value8;
        internal int Value9;

    }

    class IntegerRecordPool
    {
        internal List<IntegerRecord> items;
        internal int count;

        internal IntegerRecordPool()
        {
            items = new List<IntegerRecord>();
            count = 0;
        }

        internal IntegerRecord Next()
        {
            IntegerRecord ret = null;
            if (count < items.Count)
            {
                ret = items[count];
            }
            else
            {
                ret = new IntegerRecord();
                items.Add(ret);
            }

            ++count;
            return ret;
        }

        internal void Reset()
        {
            count = 0;
        }
    }
}
