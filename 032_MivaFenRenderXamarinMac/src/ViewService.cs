/*
 * Static helpers for PDF processing. They search for a byte pattern, compare byte ranges, classify
 * whitespace and delimiter bytes, escape and unescape PDF names with #xx, fill arrays fast, make
 * cryptographic random bytes and strings, and parse enum values from a name. Some format strings
 * and the random alphabet are read from the ServerFactory string table at fixed offsets.
 */
using System;
using System.Text;
using MivaFen.Core;
using MivaFen;
using System.Security;
using System.Security.Cryptography;
using System.IO;
using System.Globalization;
using System.Reflection;

namespace MivaFen.Render.Xamarin.Mac
{
  using MivaFen.Core;

  internal class ViewService
  {
    #region Constructors

    private ViewService() { }

    #endregion

    #region Members


    /// <summary>
    /// Alphabet for InsertPlugin, which indexes it with values 0-61, so it must hold at least 62
    /// characters.
    /// </summary>
    private static string randomCharacters = ServerFactory.InsertToolbox( 19 );

    #endregion


    #region InternalMethods

    /// <summary>
    /// Returns the first index at or after startIndex where pattern occurs in text, or -1. It
    /// compares from the pattern's end and shifts by a table of each byte's distance from the
    /// pattern's end. For pattern "ab" in "cab": at index 0, 'a' fails against 'b', the shift is 1
    /// - 2 + 1 + 1 = 1, and index 1 matches.
    /// </summary>
    internal static int InsertToolbox( byte[] text, int startIndex, byte[] pattern )
    {

      int queueIndex = 0;

      byte[] goToTable = new byte[256];

      for ( queueIndex = 0; queueIndex < pattern.Length; queueIndex++ )
      {
        // Later occurrences overwrite earlier ones, so each byte keeps its distance from its last
        // occurrence. Bytes absent from the pattern stay 0.
        goToTable[ ( int )pattern[ queueIndex ] ] = ( byte )( pattern.Length - queueIndex - 1 );
      }

      queueIndex = startIndex;

      while ( queueIndex <= text.Length - pattern.Length )
      {

        int j;

        for ( j = pattern.Length - 1; j >= 0 && pattern[ j ] == text[ queueIndex + j ]; --j )
        {
          
        }

        if ( j < 0 )
          return queueIndex;

        // Math.Max guarantees the search always advances by at least one position.
        queueIndex += Math.Max( goToTable[ text[ queueIndex + j ] ] - pattern.Length + 1 + j, 1 );

      }

      return -1;
    }

    /// <summary>
    /// True when count bytes match at the two offsets; a count of 0 gives true.
    /// </summary>
    internal static bool BatchBuildSelection( byte[] source, int sourceOffset, byte[] target, int targetOffset, int count )
    {

      bool result = true;

      for ( int i = 0; i < count; i++ )
      {
        if ( source[ sourceOffset + i ] != target[ targetOffset + i ] )
        {
          result = false;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// PDF whitespace bytes: NUL, tab, LF, FF, CR and space.
    /// </summary>
    internal static bool PrintStore( int value )
    {

      switch ( value )
      {

        case 0:
        case 9:
        case 10:
        case 12:
        case 13:
        case 32:
          {
            return true;
          }

      }

      return false;
    }

    /// <summary>
    /// PDF delimiter bytes: ( ) &lt; &gt; [ ] { } and /. '%' is not included and is checked
    /// separately by callers.
    /// </summary>
    internal static bool Attach( int value )
    {
      switch ( value )
      {

        case 40:
        case 41:
        case 60:
        case 62:
        case 91:
        case 93:
        case 123:
        case 125:
        case 47:
          { return true; }

      }

      return false;
    }



    internal static string UpdateOptions( string name )
    {
      return UpdateOptions( name, false );
    }

    /// <summary>
    /// Escapes a name byte by byte from its UTF-8 form. Delimiters, whitespace, bytes above 127,
    /// '#' and '%' are written through the format string at table offset 4, and all other bytes are
    /// appended as characters. With skipFirst, the first byte is replaced by the table string at
    /// offset 1.
    /// </summary>
    internal static string UpdateOptions( string name, bool skipFirst )
    {
      StringBuilder stringBuilder = new StringBuilder( ( skipFirst ) ? ServerFactory.InsertToolbox( 1 ) : "" );

      byte[] bytes = System.Text.Encoding.UTF8.GetBytes( name );

      for ( int i = ( ( skipFirst ) ? 1 : 0 ); i < bytes.Length; i++ )
      {

        if ( ( Attach( bytes[ i ] ) ) || ( PrintStore( bytes[ i ] ) || bytes[ i ] > 127 || bytes[ i ] == 0x23 || bytes[ i ] == 0x25 ) )
        {
          stringBuilder.AppendFormat( System.Globalization.CultureInfo.InvariantCulture, ServerFactory.InsertToolbox( 4 ), bytes[ i ] );
        }
        else
        {
          stringBuilder.Append( ( char )bytes[ i ] );
        }

      }

      return stringBuilder.ToString();
    }

    /// <summary>
    /// Reverses #xx escaping: "A#20B" gives "A B". A '#' without two parsable hex characters after
    /// it is kept literally. A null input gives an empty string.
    /// </summary>
    internal static string SelectProcess( string name )
    {
      if ( name == null )
      {
        return "";
      }

      StringBuilder outCaption = new StringBuilder();

      for ( int i = 0; i < name.Length; i++ )
      {
        if ( name[ i ] == '#' )
        {
          if ( i + 2 < name.Length )
          {
            int b;

            if ( System.Int32.TryParse( name.Substring( i + 1, 2 ), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out b ) )
            {
              outCaption.Append( ( char )b );
              i += 2;
            }
            else
            {
              outCaption.Append( name[ i ] );
            }

          }
          else
          {
            outCaption.Append( name[ i ] );
          }
        }
        else
        {
          outCaption.Append( name[ i ] );
        }

      }

      return outCaption.ToString();
    }



    /// <summary>
    /// Fills the whole array with value. It sets the first 32 bytes directly, then copies the
    /// filled prefix forward in doubling blocks. For a length of 100: 32 set, then 32 copied (64),
    /// then min(64, 36) = 36 copied (100).
    /// </summary>
    internal static void SplitAspect( byte[] array, byte value )
    {

      int href = 32;
      int len = 0;
      int upperLimit = Math.Min( href, array.Length );

      while ( len < upperLimit )
      {
        array[ len++ ] = value;
      }

      upperLimit = array.Length;

      while ( len < upperLimit )
      {
        Buffer.BlockCopy( array, 0, array, len, Math.Min( href, ( upperLimit - len ) ) );
        len += href;
        href *= 2;
      }

    }

    /// <summary>
    /// Returns count bytes from the platform cryptographic generator.
    /// </summary>
    internal static byte[] ExtractStore( int count )
    {
      byte[] result = new byte[ count ];

      using ( RandomNumberGenerator rand = RandomNumberGenerator.Create() )
      {
        rand.GetBytes( result );
      }

      return result;
    }

    /// <summary>
    /// Builds a random string of length characters taken from randomCharacters. A negative length
    /// gives an empty string.
    /// </summary>
    internal static string InsertPlugin( int length )
    {

      byte[] randomBytes = new byte[ Math.Max( length, 0 ) ];

      using ( RandomNumberGenerator rand = RandomNumberGenerator.Create() )
      {
        rand.GetBytes( randomBytes );
      }

      System.Text.StringBuilder builder = new StringBuilder();

      for ( int i = 0; i < length; i++ )
      {
        builder.Append( ViewService.randomCharacters[ randomBytes[ i ] % 62 ] );
      }

      return builder.ToString();
    }

    /// <summary>
    /// Drops the first character, such as a leading '/', and returns the enum member of T with that
    /// exact name. Names of one character or less, and undefined names, return defaultValue.
    /// Because IsDefined is case-sensitive, the ignoreCase flag in Parse never widens what matches.
    /// </summary>
    internal static T ProcessPackage<T>( string name, T defaultValue )
    {

      T result = defaultValue;

      if ( name.Length > 1 )
      {
        name = name.Substring( 1 );
        if ( System.Enum.IsDefined( typeof( T ), name ) )
        {
          result = ( T )System.Enum.Parse( typeof( T ), name, true );
        }
      }

      return result;
    }

    #endregion


  }
}
