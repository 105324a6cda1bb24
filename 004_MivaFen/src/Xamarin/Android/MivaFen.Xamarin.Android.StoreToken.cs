/*
 * Loads the OpenType name table and extracts the family, PostScript and full font names. The
 * loader reads the header, then every name record in sequence, then seeks into string storage for
 * each record. It decodes only records with name ID 1, 4 or 6 and keeps the first string found per
 * ID. Names it does not find keep the constructor's default. ConnectDevice and EnablePackage
 * compare against that default to fall back from one name to another, each in its own order.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using System.Text;
using System.Collections.Generic;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// Holds the name-table header values, the parsed records and the three extracted names.
    /// </summary>
    internal class StoreToken : OtfTable
    {
        string _fullName;
        string _familyName;
        string _postScriptName;
        ushort _format;
        ushort _count;
        ushort _stringOffset;

        CommandContext[] _nameRecords;
        //nameID1	Font Family name (6 for postscript names)
        //nameID2	Font Subfamily name
        //nameID3	Unique font identifier
        //nameID4	Full font name
        //nameID6	PostScript name for the font. Mandatory for postscript fonts
        internal StoreToken()
        {
            this.tag = 1851878757;//name
            // All three names start as the same OpenNode(891) value, which is the value the
            // fallback methods below compare against to detect a name that was not found.
            _familyName = _fullName = _postScriptName = FunctionResolver.OpenNode( 891 );
        }
        internal string ConnectServer
        {
            get { return this._familyName; }
            set { this._familyName = value; }
        }
        internal string PublishComponent
        {
            get { return this._postScriptName; }
            set { this._postScriptName = value; }
        }
        internal string FindDeployment
        {
            get { return this._fullName; }
            set { this._fullName = value; }
        }
        internal ushort ExitPage
        {
            get { return _format; }
            set { _format = value; }
        }

        internal ushort BatchBuildView
        {
            get { return _count; }
            set { _count = value; }
        }

        internal ushort DisposeBuilder
        {
            get { return _stringOffset; }
            set { _stringOffset = value; }
        }


        internal CommandContext[] DisablePath
        {
            get { return _nameRecords; }
            set { _nameRecords = value; }
        }


        /// <summary>
        /// Prefers the PostScript name, then the family name, then the full name; if all three
        /// still hold the default, that default is returned.
        /// </summary>
        internal string ConnectDevice()
        {
            string device = this.PublishComponent;
            if (device == FunctionResolver.OpenNode( 891))
                device = this.ConnectServer;
            if (device == FunctionResolver.OpenNode( 891))
                device = this.FindDeployment;
            return device;
        }

        /// <summary>
        /// Same fallback as ConnectDevice but starting from the family name: family, then
        /// PostScript, then full name.
        /// </summary>
        internal string EnablePackage()
        {
            string manufacturer = this.ConnectServer;
            if (manufacturer == FunctionResolver.OpenNode( 891))
                manufacturer = this.PublishComponent;
            if (manufacturer == FunctionResolver.OpenNode( 891))
                manufacturer = this.FindDeployment;
            return manufacturer;
        }

        

        /// <summary>
        /// Loads table data from stream.
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="tableLength">Table length in bytes.</param>
        /// <returns></returns>
        internal static StoreToken UnregisterAssembly( Stream stream,
            uint tableLength )
        {
            // The table start is the base for the string storage offset used in the seeks below.
            long streamBegin = stream.Position;

            StoreToken instance = new StoreToken();
            if (tableLength > 0)
            {
                instance.IsValid =
                    streamBegin + tableLength <= stream.Length;
            }

            instance._format =
                OtfTable.ToggleEmulator( stream,
                    ref instance.isValid );
            
            instance._count =
                OtfTable.ToggleEmulator( stream,
                    ref instance.isValid );

            instance._stringOffset =
                OtfTable.ToggleEmulator( stream,
                    ref instance.isValid );

            // A count of 0 gives an empty array and skips both loops.
            instance._nameRecords =
                new CommandContext[ instance._count ];

            for (int i = 0; i < instance._count; i++)
            {
                // The records follow the header directly, so all of them are read in sequence
                // before any seek moves the stream.
                instance._nameRecords[ i ] =
                    CommandContext.UnregisterAssembly( stream, 0 );
            }

            // Keyed by name ID; it holds strings from every platform, not only platform 3.
            Dictionary<int, string> strPlatform3Encoding1 =
                new Dictionary<int, string>();
            //nameID1	Font Family name (6 for postscript names)
            //nameID2	Font Subfamily name
            //nameID3	Unique font identifier
            //nameID4	Full font name
            //nameID6	PostScript name for the font. Mandatory for postscript fonts

            //platform 0 = unicode, 3 = microsoft
            for (int i = 0; i < instance._count; i++)
            {
                int platformID = instance._nameRecords[ i ].SearchDomain;
                int nameID = instance._nameRecords[ i ].ClosePane;
                int nameLength = instance._nameRecords[ i ].ChangeDisk;
                int nameOffset = instance._nameRecords[ i ].NavigateLine;                
                // String position is table start plus string storage offset plus record offset.
                // For a table at 1000 with storage offset 126 and record offset 40, the seek goes
                // to 1166. Every record is seeked and read, including records whose IDs are then
                // ignored.
                stream.Seek(
                    streamBegin + instance._stringOffset + nameOffset,
                    SeekOrigin.Begin );
                byte[] nameBytes =
                    new byte[ nameLength ];

                int bytesRead =
                    stream.Read( nameBytes, 0, nameLength );

                // Only family (1), full (4) and PostScript (6) names are decoded; other IDs fall
                // through.
                switch (nameID)
                {
                    case 1://family name 
                    case 6://postscript name                                                
                    case 4://full name
                        {
                            //0 or 3: should be unicode.

                            string toput =
                                null;

                            if (platformID == 0 || platformID == 3)
                            {                                //unicode
                                // Even-length strings from platforms 0 and 3 are decoded as
                                // big-endian UTF-16. Odd lengths cannot be whole UTF-16 code
                                // units, so they go through SplitTeltanex like strings from other
                                // platforms.
                                if (nameLength % 2 == 0)
                                {                                                                                                          
                                    toput =
                                        Encoding.BigEndianUnicode.GetString(
                                        nameBytes, 0, nameBytes.Length );
                                }
                                else
                                {                                    
                                    toput =
                                        MenuItemSet.SplitXmlFile.SplitTeltanex( nameBytes, 0,
                                        nameBytes.Length );                                     
                                }
                            }
                            else
                            {
                                toput =
                                    MenuItemSet.SplitXmlFile.SplitTeltanex( nameBytes, 0,
                                    nameBytes.Length );
                            }

                            // The first record seen for an ID wins, whatever its platform, so an
                            // earlier platform 1 record is kept over a later platform 3 one.
                            if (!strPlatform3Encoding1.ContainsKey(
                                nameID ))
                            {
                                strPlatform3Encoding1[ nameID ] = toput;
                            }
                        }
                        break;
                }
                // Only IDs 1, 4 and 6 can enter the dictionary, so a count of 3 means all three
                // were found and the remaining records are skipped.
                if (strPlatform3Encoding1.Count == 3)
                {
                    break;
                }
            }
            if (strPlatform3Encoding1.ContainsKey( 1 ))
            {
                // Every occurrence of the OpenNode(127094) string is removed from each name that
                // was found.
                instance._familyName =
                    strPlatform3Encoding1[ 1 ].Replace( FunctionResolver.OpenNode( 127094 ), "" );
            }
            if (strPlatform3Encoding1.ContainsKey( 6 ))
            {
                instance._postScriptName =
                    strPlatform3Encoding1[ 6 ].Replace( FunctionResolver.OpenNode( 127094 ), "" );
            }
            if (strPlatform3Encoding1.ContainsKey( 4 ))
            {
                instance._fullName =
                    strPlatform3Encoding1[ 4 ].Replace( FunctionResolver.OpenNode( 127094 ), "" );
            }
            // The stream is left after the last string read rather than at the end of the table.
            return instance;
        }

    }

}
