/*
 * Parses one glyph substitution lookup from a stream and applies its subtables to glyphs.
 * AllocateMenu records the lookup's start position and lets AssistantSet.BatchBuildFile fill the
 * header, including rootCategory and the subtable offsets in userDataHandle. It then seeks to each
 * offset and hands the stream to the reader for the lookup's type. Each subtable is tagged with
 * its effective type, so an extension (type 7) is tagged with the type of the subtable it wraps.
 * DisableDrive and OpenControl then run the subtables in order, with each one's output feeding the
 * next.
 */
namespace MivaFen.Mono
{
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Glyph substitution lookup.</summary>
   internal class ActivitySite : AssistantSet
   {
      /// <summary>Subtables.</summary>
      private TeltanexToken[] subtables;

      /// <summary>Initializes a new instance of the ActivitySite class.</summary>
      internal ActivitySite()
      {
      }

      /// <summary>Gets subtables.</summary>
      internal TeltanexToken[] PublishRegistry
      {
         get { return this.subtables; }
         set { this.subtables = value; }
      }

      /// <summary>Allocates a new ActivitySite instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <param name="tableLength">Table length.</param>
      /// <param name="attribute">Attribute passed to contextual subtables.</param>
      /// <returns>The newly created ActivitySite instance.</returns>
      internal static ActivitySite AllocateMenu(Stream stream, int tableLength, BitmapAttribute attribute)
      {
         // Subtable offsets are relative to the lookup's first byte, so this position must be
         // captured before the header is read and the stream moves on.
         long start = stream.Position;
         ActivitySite lookup = new ActivitySite();
         if (tableLength > 0)
         {
            // The bounds check runs only for a positive length, and otherwise IsValid keeps its
            // prior value. For example, start 100 and length 50 on a 140-byte stream gives 150 >
            // 140, so the lookup is marked invalid.
            lookup.IsValid = start + tableLength <= stream.Length;
         }

         AssistantSet.BatchBuildFile(lookup, stream);
         ushort extensionType = 0;
         lookup.subtables = new TeltanexToken[lookup.userDataHandle.Length];
         for (int index = 0; index < lookup.userDataHandle.Length; index++)
         {
            // Absolute position is start plus the offset. For example, start 1000 and offset 12
            // seeks to 1012.
            stream.Seek(start + lookup.userDataHandle[index], SeekOrigin.Begin);
            // Types 5, 6 and 7 receive the attribute for their contextual readers. Type 8 throws
            // NotSupportedException, which aborts the whole lookup parse.
            switch (lookup.rootCategory)
            {
               case 1:
               {
                  lookup.subtables[index] = OptionsHelper.AllocateMenu(stream);
                  break;
               }

               case 2:
               {
                  lookup.subtables[index] = DockingPaneHelper.AllocateMenu(stream);
                  break;
               }

               case 3:
               {
                  lookup.subtables[index] = EditorResolver.AllocateMenu(stream);
                  break;
               }

               case 4:
               {
                  lookup.subtables[index] = ProcessCollection.AllocateMenu(stream);
                  break;
               }

               case 5:
               {
                  lookup.subtables[index] = NetworkResolver.AllocateMenu(stream, attribute);
                  break;
               }

               case 6:
               {
                  lookup.subtables[index] = OptionsInfo.AllocateMenu(stream, attribute);
                  break;
               }

               case 7:
               {
                  lookup.subtables[index] = ReferenceEditor.AllocateMenu(stream, attribute, out extensionType);
                  break;
               }

               case 8:
               {
                  throw new System.NotSupportedException();
               }
            }

            // An extension lookup is tagged with the wrapped type reported by ReferenceEditor. For
            // example, a type 7 lookup that wraps ligature substitution gets 4, while other
            // lookups get their own rootCategory.
            lookup.subtables[index].ChangeSelection = lookup.rootCategory == 7 ? extensionType : lookup.rootCategory;
         }

         return lookup;
      }

      /// <inheritdoc />
      internal override bool DetachWindow()
      {
         // For extensions, only the first subtable's tag is checked. An empty subtable array gives
         // false.
         if (this.rootCategory == 7)
         {
            return this.subtables.Length != 0 && this.subtables[0].ChangeSelection == 8;
         }

         return this.rootCategory == 8;
      }

      /// <inheritdoc />
      internal override bool GenerateStore(int glyph)
      {
         // Stops at the first subtable whose coverage contains the glyph. With no subtables the
         // result stays false.
         bool covered = false;
         for (int index = 0; index < this.subtables.Length; index++)
         {
            covered = this.subtables[index].GenerateStore(glyph);
            if (covered)
            {
               break;
            }
         }

         return covered;
      }

      /// <summary>Applies all subtables to a single glyph.</summary>
      /// <param name="glyph">Input glyph.</param>
      /// <returns>The substituted glyph.</returns>
      internal int DisableDrive(int glyph)
      {
         // Subtables are chained, so a later one sees the earlier result. For example, if the
         // first maps 10 to 12 and the second maps 12 to 15, the result for 10 is 15.
         int result = glyph;
         for (int index = 0; index < this.subtables.Length; index++)
         {
            result = this.subtables[index].DisableDrive(result);
         }

         return result;
      }

      /// <summary>Applies all subtables to a glyph sequence.</summary>
      /// <param name="glyphs">Input glyphs.</param>
      /// <returns>The substituted glyphs.</returns>
      internal ushort[] OpenControl(ushort[] glyphs)
      {
         // Each subtable may return a new array of a different length, as ligatures do, or change
         // the passed array in place, as single substitution does. The caller's array may
         // therefore be modified.
         ushort[] result = glyphs;
         for (int index = 0; index < this.subtables.Length; index++)
         {
            result = this.subtables[index].OpenControl(result);
         }

         return result;
      }

      /// <summary>Converts the value of the current object to its equivalent string representation.</summary>
      /// <returns>String representation of the current object.</returns>
      public override string ToString()
      {
         // This default text is kept only when rootCategory is outside 1 to 8.
         string text = ClientSettings.CloneDirectory(131293);
         switch (this.rootCategory)
         {
            case 1:
            {
               text = ClientSettings.CloneDirectory(131332);
               break;
            }

            case 2:
            {
               text = ClientSettings.CloneDirectory(131345);
               break;
            }

            case 3:
            {
               text = ClientSettings.CloneDirectory(131362);
               break;
            }

            case 4:
            {
               text = ClientSettings.CloneDirectory(131381);
               break;
            }

            case 5:
            {
               text = ClientSettings.CloneDirectory(131398);
               break;
            }

            case 6:
            {
               text = ClientSettings.CloneDirectory(131413);
               break;
            }

            case 7:
            {
               text = ClientSettings.CloneDirectory(131444);
               break;
            }

            case 8:
            {
               text = ClientSettings.CloneDirectory(131487);
               break;
            }
         }

         return text;
      }
   }
}
