/*
 * Holds doubles in a growable array that works both as a stack, pushing and popping at top, and as
 * a queue, taking values from bottom. The live values sit between bottom and top, inclusive, in
 * one shared array. Whenever a pop or a bottom removal empties the store, both indices reset so
 * the array is reused from index zero. Peeks and removals on an empty store return 0 instead of
 * throwing.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
  internal class DriveAttribute
  {
    private bool flag;
    private double[] values;
    private int top;
    private int bottom;

    internal DriveAttribute()
        : this(128)
    { }

    internal DriveAttribute(int capacity)
        : this(capacity, false)
    { }

    internal DriveAttribute(int capacity, bool flag)
    {
      this.values = new double[capacity];
      // A top of -1 with a bottom of 0 gives a count of zero.
      top = -1;
      bottom = 0;
      this.flag = flag;
    }

    internal int UncheckOptions
    {
      get { return top - bottom + 1; }
    }

    internal void UpdatePlugin(double value)
    {
      // Only top is checked, so slots freed at the bottom come back only when the store empties; a
      // capacity of 0 grows to 128 on the first push.
      if (top + 1 >= values.Length)
      {
        double[] grown = new double[values.Length + 128];
        Array.Copy(values, 0, grown, 0, values.Length);
        values = grown;
      }

      top++;
      values[top] = value;
    }

    internal double UpdateFile()
    {
      if (UncheckOptions == 0)
      {
        return 0d;
      }

      return values[top];
    }

    internal double InsertTreeNode()
    {
      if (UncheckOptions == 0)
      {
        return 0d;
      }

      double result = values[top];
      top--;

      if (UncheckOptions == 0)
      {
        SearchAssistant();
      }

      return result;
    }

    internal double ProcessCommand()
    {
      double result = 0d;

      if (UncheckOptions == 0)
      {
        return 0d;
      }

      result = values[bottom];
      bottom++;

      if (UncheckOptions == 0)
      {
        SearchAssistant();
      }

      return result;
    }

    internal void SearchAssistant()
    {
      top = -1;
      bottom = 0;
    }

    [System.Runtime.CompilerServices.IndexerName("ChangeAction")]
    internal double this[int index]
    {
      // Index 0 is the bottom, the oldest remaining value.
      get { return values[index + bottom]; }
    }

    internal void DeletePlugin(int count, int shift)
    {
      // A shift that is a multiple of count leaves the order unchanged.
      if (count == 0 || shift == 0 || (shift % count) == 0)
      {
        return;
      }

      // Rotates the top count values; with a,b,c (c on top), shift 1 gives c,a,b and shift -1
      // gives b,c,a.
      shift %= count;

      double[] rotated = new double[count];

      if (shift > 0)
      {
        int target = shift;

        for (int i = 0; i < count; i++)
        {
          rotated[target] = this.values[top - count + 1 + i];
          target++;

          if (target >= rotated.Length)
          {
            target = 0;
          }
        }
      }
      else
      {
        int target = rotated.Length + shift - 1;
        for (int source = count - 1; source >= 0; source--)
        {
          rotated[target] = this.values[top - ((count - 1) - source)];
          target--;

          if (target < 0)
          {
            target = rotated.Length - 1;
          }
        }
      }

      // Writes the rotated block back over the same top count slots.
      Array.Copy(rotated, 0, this.values, top - rotated.Length + 1, rotated.Length);
    }
  }
}
