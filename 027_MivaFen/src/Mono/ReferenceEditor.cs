/*
 * Resolves an extension substitution subtable, which is a small wrapper pointing at a real
 * subtable through a 32-bit offset. AllocateMenu reads the wrapper, seeks to the referenced data
 * and parses it with the same per-type readers ActivitySite uses. It returns that inner subtable
 * directly, not a ReferenceEditor, and reports its type through the out parameter so the caller
 * can tag it.
 */
namespace MivaFen.Mono
{
   using System;
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Extension substitution subtable.</summary>
   internal class ReferenceEditor : TeltanexToken
   {
      /// <summary>Initializes a new instance of the ReferenceEditor class.</summary>
      public ReferenceEditor()
      {
      }

      /// <summary>Reads the subtable referenced by an extension substitution subtable.</summary>
      /// <param name="stream">Input stream.</param>
      /// <param name="attribute">Attribute passed to contextual subtables.</param>
      /// <param name="lookupType">Lookup type of the referenced subtable.</param>
      /// <returns>The referenced subtable.</returns>
      internal static TeltanexToken AllocateMenu(Stream stream, BitmapAttribute attribute, out ushort lookupType)
      {
         long start = stream.Position;
         // No instance exists during this read, so validity is tracked in a local flag. That flag
         // is not passed on to the returned subtable.
         bool isValid = true;
         // The format value is read only to advance the stream.
         OtfTable.JoinImage(stream, ref isValid);
         lookupType = OtfTable.JoinImage(stream, ref isValid);
         // The 32-bit offset lets the referenced subtable lie beyond the 16-bit reach of ordinary
         // subtable offsets. It is measured from the wrapper's start.
         uint extensionOffset = OtfTable.DisableControl(stream, ref isValid);
         stream.Seek(start + extensionOffset, SeekOrigin.Begin);
         switch (lookupType)
         {
            case 1:
            {
               return OptionsHelper.AllocateMenu(stream);
            }

            case 2:
            {
               return DockingPaneHelper.AllocateMenu(stream);
            }

            case 3:
            {
               return EditorResolver.AllocateMenu(stream);
            }

            case 4:
            {
               return ProcessCollection.AllocateMenu(stream);
            }

            case 5:
            {
               return NetworkResolver.AllocateMenu(stream, attribute);
            }

            case 6:
            {
               return OptionsInfo.AllocateMenu(stream, attribute);
            }

            // A nested extension gives null, as does any unknown type.
            case 7:
            {
               return null;
            }

            case 8:
            {
               throw new NotSupportedException();
            }

            default:
            {
               return null;
            }
         }
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         return ClientSettings.CloneDirectory(131234);
      }
   }
}
