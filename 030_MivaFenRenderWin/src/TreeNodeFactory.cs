/*
 * Keeps a growable buffer of doubles whose live values run from a front index up to a top index,
 * so values can be pushed and popped at the top or taken from the front. Reads on an empty buffer
 * return 0, and emptying it by either removal resets both indices so the storage is reused from
 * the start. The last values pushed can also be rotated in place.
 */
using System;


namespace MivaFen.Render.Win
{
   internal class TreeNodeFactory
   {
      internal TreeNodeFactory()
         : this(128)
      {
      }

      internal TreeNodeFactory(int defaultSize)
         : this(defaultSize, false)
      {
      }

      internal TreeNodeFactory(int defaultSize, bool singleCell)
      {
         mValues = new double[defaultSize];
         mCount = -1;

         mDataIndex = 0;

         mSingleCell = singleCell;
      }

      private bool mSingleCell;

      private double[] mValues;
      private int mCount;
      private int mDataIndex;

      internal int ExitGroup
      {
         get
         {
            // Number of live values; the initial top of -1 and front of 0 give 0, and one push
            // gives 1.
            return mCount - mDataIndex + 1;
         }
      }

      internal void SaveNetwork(double value)
      {
         // Grows by 128 once the next slot would pass the end; consumed front slots are copied
         // too, not compacted.
         if (mCount + 1 >= mValues.Length)
         {
            var array = new double[mValues.Length + 128];
            System.Array.Copy(mValues, 0, array, 0, mValues.Length);
            mValues = array;
         }
         mCount++;
         mValues[mCount] = value;
      }

      internal double HideTreeNode()
      {
         if (ExitGroup == 0) { return 0; }
         return mValues[mCount];
      }

      internal double DisconnectSolution()
      {
         if (ExitGroup == 0) { return 0; }
         double result = mValues[mCount];
         mCount--;
         // Resetting here keeps later pushes starting at index 0 instead of drifting upward.
         if (ExitGroup == 0) { HideGroup(); }
         return result;
      }

      internal double EnableNetwork()
      {
         if (ExitGroup == 0) { return 0; }
         double result = mValues[mDataIndex];
         mDataIndex++;
         if (ExitGroup == 0) { HideGroup(); }
         return result;
      }

      internal void HideGroup()
      {
         mCount = -1;
         mDataIndex = 0;
      }

      [System.Runtime.CompilerServices.IndexerName("ResolveMenu")]
      internal double this[int index]
      {
         get
         {
            // Index 0 is the oldest value not yet taken from the front.
            return mValues[index + mDataIndex];
         }
      }

      internal void ConnectComponent(int size, int shift)
      {
         if ((size == 0) || (shift == 0) || (shift % size == 0))
         { return; }

         // C# remainder keeps the sign, so a negative shift stays negative and takes the
         // left-rotation branch.
         shift = shift % size;

         var temp = new double[size];

         if (shift > 0)
         {
            // Rotates the last size values right: [a,b,c] with shift 1 becomes [c,a,b].
            int trailingPosition = shift;
            for (int i = 0; i < size; i++)
            {
               temp[trailingPosition] = mValues[(mCount - size + 1) + i];
               trailingPosition++;

               if (trailingPosition >= temp.Length)
               {
                  trailingPosition = 0;
               }
            }
         }
         else
         {
            // Rotates left: [a,b,c] with shift -1 starts at slot 1 and becomes [b,c,a].
            int trailingPosition = temp.Length + shift - 1;
            for (int i = size - 1; i >= 0; i--)
            {
               temp[trailingPosition] = mValues[mCount - (size - 1 - i)];
               trailingPosition--;

               if (trailingPosition < 0)
               {
                  trailingPosition = temp.Length - 1;
               }
            }
         }

         System.Array.Copy(temp, 0, mValues, mCount - temp.Length + 1, temp.Length);
      }
   }
}
