/*
 * Holds one ligature record: the glyph that replaces a matched run, and the component glyphs that
 * must follow the first glyph of that run. The first component is not stored because
 * ProcessCollection matches it through coverage and only compares the glyphs listed here.
 */
namespace MivaFen.Mono
{
   using System.IO;
   using MivaFen.Graphics.Fonts.Otf;

   /// <summary>Ligature.</summary>
   internal class DomainTree : OtfTable
   {
      /// <summary>Ligature glyph.</summary>
      private int ligatureGlyph;
      /// <summary>Component glyphs following the first one.</summary>
      private int[] componentGlyphs;

      /// <summary>Initializes a new instance of the DomainTree class.</summary>
      public DomainTree()
      {
      }

      /// <summary><para>Gets ligature glyph.</para><para /></summary>
      internal int CleanNetwork
      {
         get { return this.ligatureGlyph; }
         set { this.ligatureGlyph = value; }
      }

      /// <summary><para>Gets component glyphs following the first one.</para><para /></summary>
      internal int[] FreeAction
      {
         get { return this.componentGlyphs; }
         set { this.componentGlyphs = value; }
      }

      /// <summary>Allocates a new DomainTree instance.</summary>
      /// <param name="stream">Input stream.</param>
      /// <returns>The newly created DomainTree instance.</returns>
      internal static DomainTree AllocateMenu(Stream stream)
      {
         DomainTree ligature = new DomainTree();
         ligature.ligatureGlyph = OtfTable.JoinImage(stream, ref ligature.isValid);
         ushort componentCount = OtfTable.JoinImage(stream, ref ligature.isValid);
         // The stored count includes the first glyph, so a count of 3 reads 2 follow-up glyphs. A
         // count of 0 gives an empty array rather than a negative size.
         ligature.componentGlyphs = new int[componentCount > 0 ? componentCount - 1 : 0];
         OtfTable.RegisterBitmap(stream, ligature.componentGlyphs, ref ligature.isValid);
         return ligature;
      }
   }
}
