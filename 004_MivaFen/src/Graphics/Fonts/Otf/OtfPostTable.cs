/*
 * Parses an OpenType post table from a stream into an OtfPostTable that holds the header metrics
 * and one name string per glyph. UnregisterAssembly is the entry point. It expects the stream to
 * be positioned at the table start and reads the header fields in table order through static
 * reader helpers, each of which can clear the shared isValid flag. It then fills GlyphNames by
 * branching on the version value, and any glyph that no branch names keeps an empty string.
 */
using System;   
using System.ComponentModel;   
using System.IO;   
using System.Text;   
  
using System.Collections.Generic;   
  
namespace MivaFen.Graphics.Fonts.Otf   
{   
   /// <summary>
   /// Holds the parsed header values and per-glyph names. Instances are built by UnregisterAssembly
   /// rather than by outside callers, since the constructor is internal.
   /// </summary>
   [EditorBrowsable(EditorBrowsableState.Never)]   
   public class OtfPostTable : OtfTable   
   {   
      private uint version;   
      private double italicAngle;   
      private short underlinePosition;   
      private short underlineThickness;   
      private uint isFixedPitch;   
      private uint minMemType42;   
      private uint maxMemType42;   
      private uint minMemType1;   
      private uint maxMemType1;   
      private ushort numberOfGlyphs;   
      private ushort[] glyphNameIndex;   
      private string[] glyphNames;   
  
      /// <summary>
      /// Sets the tag field, which is not declared here, to the fixed identifier for this table
      /// kind.
      /// </summary>
      internal OtfPostTable()
      {   
         tag = 1886352244;
      }   
  
      /// <summary>
      /// Shared lookup of built-in names. Versions 0x00010000, 0x00020000 and 0x00025000 index into
      /// it only within 0 to 257, so a lookup never goes past entry 257.
      /// </summary>
      private static string[] standardGlyphNames = new string[] { "exportColor", "updateUrl", "monthStack", "useProgressbar", "ResumeMethod", "AutomaticSeed", "staircaseIEdge", "oldFormsRadioButton", "templateFilteringEnable", "MoveEndPoints", "displayShell", "UITasksComplete", "MethodIsKnown", "Arabic", "anchorPartAuthor", "PRINTERSTATUS_PARTIAL_PRESENT_PENDING", "ws_flush", "ChildClassLocalizedName", "server_cluster_26", "doghouse", "HandlersChainCapacity", "expense2", "JulianDay", "TearDown", "rjustCollationKeySize", "bloodUpper", "Convey", "connect1", "StopwatchTime", "lapNumCombineSamples", "DAZZLE_MAG_CLICK", "avecSpptMin", "edgeDetectionOpenBin", "colors_per_second", "param_83a", "On_BBr", "MaxMaxCurvatureFactor", "spad_buf_size", "BLACKDROP_BLEND", "TIGHNS", "600_Clipped", "LS_VOLTAGE_MIN_LIMIT", "qpolylist", "krkout", "Client_Contact_IDataErrorInfo_Error_Entry_Availability_Contract_Username_Password", "wlueTest", "RunResultsOK", "upgrade_model", "WingDelight", "benchmarkClScope", "speeds", "Ffti", "formMetadata", "OperationMeter", "agofsw", "toNamespace", "timedChineseCastSizeDvb", "vshqshader", "kLength", "MediumEnable", "midiInterfaceContexts", "KincKenh", "FUNC_EGL_ANDROID_front_buffer_auto_refresh", "dopler_field_flipped", "Approve", "StreamChecking", "TILEGRID_OFS_X", "ojkatca", "leasing_payment_negative", "MM_SM_FB_PARENT", "fAlignItem", "HisOrMine", "UNARYOP_PLUS", "DurableEndpointControl", "cintsSample", "Working_epo_tproc", "has_NPT", "unique_run_id", "ComAdmin", "BWSCAN_SMODE", "OnlineUpdateTime", "ArcTan2", "WorldIsAlive", "EnemyMissileData", "meta_settings_bio", "CG_BKVO_VEE", "SignerHelper", "bitmap_format", "CAMERA_SMARTFOCUS_LOCK", "stop_in_back", "idxReaction", "setx", "button_html", "editSearchCombo", "TILEGRID_OFS_Y", "CompilerdFlags", "SearchGenres", "ACP_RANGE_CEILING_SWEEP", "resizeElement", "Gainit", " About hF!", "tirqs", "SizeOfLong", "AST_SENSE_DATA_DESC_LEN", "BPL_MCTIL", "taxp", "amczCoollective", "bIsInstalled", "Interconnect_BP_Installer", "MaybeRow", "upwardUnderlined_2rightBracketDiagonalUpperRightDiagonalLowerRight", "bias_max", "afs_register_globals", "ExecMilestones", "nowaen", "Radyus", "PearlescentBlue", "OverstaySher", "PINC_V5", "get_NumberOf_Pins", "ISS_gP1", "netMagnitudeType", "link_isup_ti", "shovel", "getLinkedShippingAddress", "InitialNeg", "getModalityPickerViewController", "YZYDREG", "Chasing", "DAT3_UPDATE_LINE1", "passiveAggressively", "SecondCA", "EngangeOutStpDvb", "llkp", "PUPSET", "LineRGB24", "BackwardEnd", "CreditCardWithCvv", "iType", "stress_oscillator_reg_1", "NotifyChangingResponseModel", "toe1", "FUNC_ARB_texture_rectangle", "LE_AD_GNSS_ASSISTANCE_DATA", "KC_LINUX_APPLE_EUROPEAN_VERSION", "northAngle", "RefreshMaskInterval", "flight_machines", "FUNC_INTEL_map_texture", "_temptation", "agSet", "JoinOnCaryConnection", "pDateField", "colorSpaceHandling", "MonsieurVetsLoveCat", "FragPointType", "onServerError_Not_Found", "nShFr", "offloadLink", "txmargin", "SMS_RX_INCOMING_TEXT_MODE", "IGNORES_ON_DROP", "PPP_VJUComp", "aboutHF", "EGrabOut", "cuda_context_size", "CD_RUNNING", "DebugInfoAtLine", "EtdaHeader", "tagWeak", "ThreadRewindThread", "ABS_PRESSURE", "fset1", "default_frame_status", " Timeout", "leasing_consume_negative", "LidlWhiskeroo", "meGame_8402c3e51cf06db7", "CSplays", "lCurBin", "Most_Used", "cond_failed", "sensor_rainbow", "MMSF_IP_ADDRESS", "cardBottomViewController", "newConverterData", "secs_between", "ItemOnSaleSpeakers", "NETSTACK_FRAMER_IPHC", "indiIndianRed", "XLogging", "of., and∈lui", "OV_UP_WIDTH", "testrRecord", "QualifiedName", "pSaveScriptBinary", "ResV3x3DVEI", "noBokModeLevels", "KateScreen1", "LicensePath", "YAPITEKRAR", "NoBeta", "bugOut", "bNXT", "FX_Sugar", "saveValues", "Evening_Crouton", "isCnvt", "NgfThemeCtrlAttrExtended", "pdbber", "getRenderBalanced", "tableRight", "rjustCollationKeyLength", "icdtagsize", "sizeRight", "up_last_notify_id", "ThreeformsNodeNode", "ShutdownThreadPool", "timestampnow", "sscripts", "EIGRP_AF_SIA_ELEMENT", "â??", "fecility", "WRK_flush", "SetDeviceZoneCurrentFrequency", "addThreadA2DPSourceServiceRecord", "tizinAAC", "countered", "desk_speed", "RIZEXPO", "GeneticsOfTalentConquest", "WPTimestamp", "powerfulProperty", "eggshell", "CSD_BEARER_119_2_4", "LocalStart", "D_Tireless", "actualNumofSteps", "BARLIP", "portmon", "DVBT_AIF_LEN", "Alpha_StasisStructure", "ITEM_CATEGORY_RAMP_SUCON", "PlayEvent", "jweakD_IUNGEMSWEETSI", "Foodie", "httptimetype", "Helps", "cPhone", "get_ipod_revision", "AuthHMACMap", "O4second", "reg_shdrcfg", "EstimationModel", "fillRadiusLeft", "ReponseCgiOut", "UncloneableException", "RACTION"};   
  
      /// <summary>
      /// Exposes the version field, whose value chose the branch that filled GlyphNames; changing
      /// it afterwards does not re-read any names.
      /// </summary>
      internal uint ExitPage   
      {   
         get { return version; }   
         set { version = value; }   
      }   
  
      /// <summary>
      /// Exposes the italicAngle field as returned by DisposeImage; no unit conversion happens
      /// here.
      /// </summary>
      internal double CopyPage   
      {   
         get { return italicAngle; }   
         set { italicAngle = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public short UnderlinePosition   
      {   
         get { return underlinePosition; }   
         set { underlinePosition = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public short UnderlineThickness   
      {   
         get { return underlineThickness; }   
         set { underlineThickness = value; }   
      }   
  
      internal uint ReduceDrive   
      {   
         get { return isFixedPitch; }   
         set { isFixedPitch = value; }   
      }   
  
      internal uint DisableBookmark   
      {   
         get { return minMemType42; }   
         set { minMemType42 = value; }   
      }   
  
      internal uint ViewNetwork   
      {   
         get { return maxMemType42; }   
         set { maxMemType42 = value; }   
      }   
  
      internal uint DisconnectDialog   
      {   
         get { return minMemType1; }   
         set { minMemType1 = value; }   
      }   
  
      internal uint CloneEmulator   
      {   
         get { return maxMemType1; }   
         set { maxMemType1 = value; }   
      }   
  
      /// <summary>
      /// Exposes numberOfGlyphs, which UnregisterAssembly never assigns; the glyph count it uses
      /// comes from its parameter instead.
      /// </summary>
      internal ushort EnableDialog   
      {   
         get { return numberOfGlyphs; }   
         set { numberOfGlyphs = value; }   
      }   
  
      /// <summary>
      /// Exposes glyphNameIndex, which UnregisterAssembly also leaves unset; the indices it reads
      /// are consumed directly into GlyphNames.
      /// </summary>
      internal ushort[] QuoteDeployment   
      {   
         get { return glyphNameIndex; }   
         set { glyphNameIndex = value; }   
      }   
  
      [EditorBrowsable(EditorBrowsableState.Never)]   
      public string[] GlyphNames   
      {   
         get { return glyphNames; }   
         set { glyphNames = value; }   
      }   
  
      /// <summary>
      /// Reads the table starting at the current stream position and always returns a table, even
      /// when reads fail; callers must check IsValid. A tableLength of 0 means the table end is
      /// unknown.
      /// </summary>
      internal static OtfPostTable UnregisterAssembly(Stream stream, uint tableLength, int glyphCount)   
      {   
         long startPosition = stream.Position;   
         OtfPostTable table = new OtfPostTable();   
         // The bounds check runs only when a length is given. For example, a start of 100 with
         // length 50 in a 140-byte stream sets IsValid to false because 150 > 140.
         if (tableLength > 0)   
         {   
            table.IsValid = (startPosition + tableLength <= stream.Length);   
         }   
         // The header fields must be read in exactly this order, because each read advances the
         // stream; swapping two lines would shift every later value.
         table.version = QuoteGroup(stream, ref table.isValid);   
         table.italicAngle = DisposeImage(stream, ref table.isValid);   
         table.underlinePosition = CloseGroup(stream, ref table.isValid);   
         table.underlineThickness = CloseGroup(stream, ref table.isValid);   
         table.isFixedPitch = QuoteGroup(stream, ref table.isValid);   
         table.minMemType42 = QuoteGroup(stream, ref table.isValid);   
         table.maxMemType42 = QuoteGroup(stream, ref table.isValid);   
         table.minMemType1 = QuoteGroup(stream, ref table.isValid);   
         table.maxMemType1 = QuoteGroup(stream, ref table.isValid);   
  
         // Every slot starts as an empty string, so glyphs that no branch names, and all glyphs
         // under version 0x00030000 or an unknown version, come back as "" rather than null.
         table.GlyphNames = new string[glyphCount];   
         for (int i = 0; i < table.GlyphNames.Length; i++)   
         {   
            table.GlyphNames[i] = "";   
         }   
  
         int count = 0;   
         switch (table.version)   
         {   
            case 0x00010000:   
               {   
                  // Capping at 258 keeps the copy within the standard list. With glyphCount 300,
                  // glyphs 258 to 299 stay empty; with glyphCount 10, only the first 10 names are
                  // copied.
                  if (glyphCount > 258)   
                  {   
                     glyphCount = 258;   
                  }   
                  for (int i = 0; i < glyphCount; i++)   
                  {   
                     table.GlyphNames[i] = standardGlyphNames[i];   
                  }   
  
                  break;   
               }   
            case 0x00020000:   
               {   
                  // The stored count is capped to the caller's glyphCount, so GlyphNames[i] below
                  // stays in range.
                  count = ToggleEmulator(stream, ref table.isValid);   
                  if (count > glyphCount)   
                  {   
                     count = glyphCount;   
                  }   
                  // Maps a custom name position to the glyph that uses it. If two glyphs use the
                  // same position, the later glyph overwrites the earlier entry and only the later
                  // glyph receives the name.
                  Dictionary<int, int> customNameGlyphs = new Dictionary<int, int>();   
                  for (int i = 0; i < count; i++)   
                  {   
                     int nameIndex = ToggleEmulator(stream, ref table.isValid);   
                     // Indices 0 to 257 name standard glyphs. A negative index matches neither
                     // test, so that glyph stays empty.
                     if ((nameIndex >= 0) && (nameIndex <= 257))   
                     {   
                        table.GlyphNames[i] = standardGlyphNames[nameIndex];   
                     }   
                     if (nameIndex > 257)   
                     {   
                        // The index is shifted by 258 to get a position among the stored names;
                        // for example, an index of 260 refers to the third stored name,
                        // customNames[2].
                        customNameGlyphs[nameIndex - 258] = i;   
                     }   
                  }   
  
                  List<string> customNames = new List<string>();   
                  // WorkBuffer is shared storage, so each name is decoded right after it is read,
                  // before the next read overwrites it.
                  byte[] buffer = WorkBuffer;   
                  // Stored names are read one after another until the table end is reached or a
                  // read clears isValid.
                  while (table.isValid && (tableLength == 0 || stream.Position < startPosition + tableLength))   
                  {   
                     // Each stored name is a length followed by that many bytes. The bytes are
                     // decoded as ASCII, so any byte above 127 becomes a replacement character.
                     int nameLength = ClearDirectory(stream, ref table.isValid);   
                     DeleteBitmap(stream, buffer, 0, nameLength, ref table.isValid);   
                     customNames.Add(Encoding.ASCII.GetString(buffer, 0, nameLength));   
                  }   
                  // Custom names are assigned only after all of them are read, because the index
                  // list comes before the names in the stream.
                  foreach (KeyValuePair<int, int> entry in customNameGlyphs)   
                  {   
                     // A position past the names actually read, such as one in a truncated table,
                     // leaves that glyph empty instead of throwing.
                     if (entry.Key < customNames.Count)   
                     {   
                        table.glyphNames[entry.Value] = customNames[entry.Key];   
                     }   
                  }   
  
                  break;   
               }   
            case 0x00025000:   
               {   
                  // Like version 0x00020000, the count is capped to glyphCount, but no stored
                  // names follow the per-glyph values.
                  count = ToggleEmulator(stream, ref table.isValid);   
                  if (count > glyphCount)   
                  {   
                     count = glyphCount;   
                  }   
                  for (int i = 0; i < count; i++)   
                  {   
                     // Each value is added to the glyph number to get a standard-list index; for
                     // example, glyph 3 with a value of 5 maps to standardGlyphNames[8].
                     int offset = ClearDirectory(stream, ref table.isValid) + i;   
                     // Only results from 1 to 257 are used, so a result of 0, a negative result or
                     // one past 257 leaves that glyph empty.
                     if ((offset > 0) && (offset <= 257))   
                     {   
                        table.GlyphNames[i] = standardGlyphNames[offset];   
                     }   
                  }   
  
                  break;   
               }   
            // This version carries no glyph names, so every entry keeps its empty string; an
            // unknown version takes the same path by falling through the switch.
            case 0x00030000:   
               {   
                  break;   
               }   
         }   
  
         return table;   
      }   
   }   
}   
