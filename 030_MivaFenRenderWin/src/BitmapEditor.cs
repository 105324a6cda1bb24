/*
 * Holds a string, a QueueCollection and a PdfBlendMode that starts as Normal; the copy constructor
 * builds a new QueueCollection from the source's and carries over its blend mode.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
   internal class BitmapEditor
    {
      internal string activeMessage;
      internal QueueCollection nextReason;
      internal PdfBlendMode activeLock;

      internal BitmapEditor()
      {
         activeLock = PdfBlendMode.Normal;
      }

      internal BitmapEditor(BitmapEditor source)
      {
         nextReason = new QueueCollection(source.nextReason);
         activeLock = source.activeLock;
      }
   }
}
