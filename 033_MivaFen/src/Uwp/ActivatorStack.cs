/*
 * Stateless numeric helpers: a rounded product of two values divided by 255, a linear remap of a
 * value between two ranges, and the bounding box of a point set.
 */
using MivaFen;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
   internal class ActivatorStack
   {
       public ActivatorStack()
       {
      
       }
       internal static int JoinTemplate(int activeCategory, int nextLine)
       {
           // Adding 128 and then folding in temp >> 8 rounds a*b/255 without a division, e.g.
           // 255*255 gives 65153, then 65407, then 255.
           int temp = (activeCategory * nextLine + 128);
           return ((temp + (temp >> 8)) >> 8);
       }
       internal static double LoadDrive(double activeCategory, double nextLine, double manager, double idToken, double userDataToken)
       {
           // A zero-width source range returns idToken instead of dividing by zero; otherwise,
           // e.g. 5 in 0..10 maps onto 100..200 as 150.
           if (nextLine == manager)
           {
               return idToken;
           }
           else if (idToken == userDataToken)
           {
               return idToken;
           }
           else
           {
               return idToken + (activeCategory - nextLine) * (userDataToken - idToken) /
                (manager - nextLine);
           }
       }
       internal static PdfVisualRectangle IncreaseFunction(PdfPoint[] activeCategory)
       {
           double minx = 999999999;
           double maxx = -999999999;
           double miny = 999999999;
           double maxy = -999999999;

           // An empty array skips the loop and yields x 999999999 with width -1999999998.
           for (int i = 0; i < activeCategory.Length; i++)
           {

               if (activeCategory[i].X < minx) minx = activeCategory[i].X;
               if (activeCategory[i].X > maxx) maxx = activeCategory[i].X;

               if (activeCategory[i].Y < miny) miny = activeCategory[i].Y;
               if (activeCategory[i].Y > maxy) maxy = activeCategory[i].Y;
           }

           return new PdfVisualRectangle(minx, miny, maxx - minx, maxy - miny);
       }

   }
}
