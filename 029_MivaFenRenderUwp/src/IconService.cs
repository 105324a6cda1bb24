using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class IconService
    {
        internal static ConnectionFactory ConnectDatabase(PdfCosDictionary versionID, PdfFontSubstitution lastData)
        {
            string item = versionID.GetKeyValueAsString(PdfNames.BaseFont, "");
            String subtype = versionID.GetKeyValueAsString(PdfNames.Subtype, "");
            Boolean encoding_dict_missing = (versionID[PdfNames.Encoding] as PdfCosDictionary) == null;

            ConnectionFactory dataContext = new ConnectionFactory();

            PdfCosDictionary descriptor = versionID[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor != null)
            {
                EnableClient(dataContext, descriptor, item, subtype, false, lastData);
            }
            else
            {
                if (item == "/ZapfDingbats")
                    encoding_dict_missing = true;

                ToggleView(dataContext, item, false, encoding_dict_missing);
            }

            if (dataContext.PublishReference.Allocate == null)
                return null;

            RebuildActivity(dataContext, versionID);

            RegisterView(dataContext, versionID);

            return dataContext;
        }


        internal static ConnectionFactory UnregisterClient(PdfCosDictionary versionID, PdfFontSubstitution lastData)
        {
            PdfCosArray descendant_fonts = versionID[PdfNames.DescendantFonts] as PdfCosArray;

            if ((descendant_fonts == null) || (descendant_fonts.Length == 0))
                return null;

            PdfCosDictionary descendant_font_dict = descendant_fonts[0] as PdfCosDictionary;

            if (descendant_font_dict == null)
                return null;

            string subtype = descendant_font_dict.GetKeyValueAsString(PdfNames.Subtype, "");

            if ((subtype != "/CIDFontType0") && (subtype != "/CIDFontType2"))
                return null;

            PdfCosObject encoding = versionID[PdfNames.Encoding];
            PdfCosStream to_unicode = versionID[PdfNames.ToUnicode] as PdfCosStream;

            string item1 = versionID.GetKeyValueAsString(PdfNames.BaseFont, "");
            string item2 = descendant_font_dict.GetKeyValueAsString(PdfNames.BaseFont, "");

            if (item1 != item2)
                descendant_font_dict[PdfNames.BaseFont] = new PdfCosName(item1);

            return ExtractResource(descendant_font_dict, encoding, to_unicode, lastData);
        }


        private static void EnableClient(ConnectionFactory versionID, PdfCosDictionary lastData, String colorInitialized,
            string reasonHeader, bool currentData, PdfFontSubstitution pathInstance)
        {
            string fontName = colorInitialized;

            if (fontName == "")
                fontName = lastData.GetKeyValueAsString(PdfNames.FontName, "");

            versionID.ShowPlugin = (int)lastData.GetKeyValueAsNumber(PdfNames.Flags, 0);
            versionID.CleanServer = lastData.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            versionID.BuildAction = lastData.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            versionID.GenerateServer = lastData.GetKeyValueAsNumber(PdfNames.Descent, 0);
            versionID.EnableXmlFile = lastData.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            versionID.EditToolbar = lastData.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            versionID.DisconnectBookmark = lastData.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream font_file = lastData[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream font_file2 = lastData[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream font_file3 = lastData[PdfNames.FontFile3] as PdfCosStream;

            PdfCosStream fontStream = (font_file != null) ? font_file : ((font_file2 != null) ? font_file2 : font_file3);

            versionID.CloneProcess = fontStream != null;

            bool resolved = false;

            if (pathInstance != null)
            {
                if (pathInstance.Mappings.ContainsKey("/Default;forcesubstitution"))
                {
                    if (!pathInstance.FontCache.ContainsKey("/Default;forcesubstitution"))
                    {
                        HideRegistry(versionID, fontName, reasonHeader, pathInstance.Mappings["/Default;forcesubstitution"],
                            false,
                            currentData);

                        pathInstance.FontCache["/Default;forcesubstitution"] = versionID;
                    }

                    versionID.PublishReference = pathInstance.FontCache["/Default;forcesubstitution"].PublishReference;

                    versionID.CloneProcess = false;
                    resolved = true;
                }
            }

            if (!resolved && pathInstance != null)
            {
                if (pathInstance.Mappings.ContainsKey(colorInitialized + ";forcesubstitution"))
                {
                    if (!pathInstance.FontCache.ContainsKey(colorInitialized + ";forcesubstitution"))
                    {
                        var result = HideRegistry(versionID, fontName, reasonHeader,
                            pathInstance.Mappings[colorInitialized + ";forcesubstitution"], false, currentData);

                        pathInstance.FontCache[colorInitialized + ";forcesubstitution"] = versionID;
                    }

                    versionID.PublishReference = pathInstance.FontCache[colorInitialized + ";forcesubstitution"].PublishReference;

                    versionID.CloneProcess = false;
                    resolved = true;
                }
            }

            if (!resolved)
            {
                if (fontStream != null)
                {
                    HideRegistry(versionID, fontName, reasonHeader, fontStream, currentData);
                }
                else
                {
                    if (pathInstance != null)
                    {
                        if (pathInstance.Mappings.ContainsKey(colorInitialized))
                        {
                            if (!pathInstance.FontCache.ContainsKey(colorInitialized))
                            {
                                var result = HideRegistry(versionID, fontName, reasonHeader, pathInstance.Mappings[colorInitialized], false, currentData);

                                pathInstance.FontCache[colorInitialized] = versionID;
                            }

                            versionID.PublishReference = pathInstance.FontCache[colorInitialized].PublishReference;

                            versionID.CloneProcess = false;
                            resolved = true;
                        }
                    }

                    if (!resolved && pathInstance != null)
                    {
                        if (pathInstance.Mappings.ContainsKey("/Default"))
                        {
                            if (!pathInstance.FontCache.ContainsKey("/Default"))
                            {
                                var result = HideRegistry(versionID, fontName, reasonHeader, pathInstance.Mappings["/Default"], false,
                                    currentData);

                                pathInstance.FontCache["/Default"] = versionID;
                            }

                            versionID.PublishReference = pathInstance.FontCache["/Default"].PublishReference;

                            versionID.CloneProcess = false;
                            resolved = true;
                        }
                    }

                    if (!resolved && currentData == false)
                    {
                        if (DirectoryTree.FreeConnection(fontName))
                        {
                            if ((reasonHeader != "/TrueType"))
                            {
                                ToggleView(versionID, colorInitialized, true, false);
                                resolved = true;
                            }
                        }
                    }

                    if (!resolved)
                        CloseConnection(versionID, colorInitialized, reasonHeader, true, currentData);
                }
            }

            if ((versionID.PublishReference == null) || (versionID.PublishReference.Allocate == null))
            {
                if (currentData == false)
                    ToggleView(versionID, "/CourierNew", false, false);
            }
        }


        private static void ToggleView(ConnectionFactory versionID, String lastData, bool colorInitialized, bool reasonHeader)
        {
            versionID.CloneProcess = false;

            versionID.PublishReference = NodeEditor.UncheckAssembly(null, "", lastData, 0, true, false, reasonHeader);

            if (versionID.PublishReference.Allocate != null)
                versionID.ShowPlugin = versionID.PublishReference.Allocate.PrintQueue;
        }


        private static void CloseConnection(ConnectionFactory versionID, String lastData, String colorInitialized, bool reasonHeader, bool currentData)
        {
            versionID.CloneProcess = false;

            versionID.PublishReference = NodeEditor.UncheckAssembly(null, colorInitialized, lastData, 0, true, currentData, false);
        }


        private static bool HideRegistry(ConnectionFactory versionID, String lastData, String colorInitialized, PdfCosStream reasonHeader, bool currentData)
        {
            colorInitialized = reasonHeader.GetKeyValueAsString(PdfNames.Subtype, colorInitialized);

            Stream stream = reasonHeader.DecodedStream;

            return HideRegistry(versionID, lastData, colorInitialized, stream, true, currentData);
        }


        private static bool HideRegistry(ConnectionFactory versionID, String lastData, String colorInitialized, Stream reasonHeader, bool currentData, bool pathInstance)
        {
            long position = reasonHeader.Position;

            versionID.CloneProcess = currentData;

            versionID.PublishReference = NodeEditor.UncheckAssembly(reasonHeader, colorInitialized, lastData, 0, true, pathInstance, false);

            reasonHeader.Position = position;

            return versionID.PublishReference != null;
        }

        private static void RebuildActivity(ConnectionFactory versionID, PdfCosDictionary lastData)
        {
            ReferenceScope service = versionID.PublishReference.Allocate;

            int i = 0;

            bool symbolic = (versionID.ShowPlugin & 4) == 4;//FontDescriptor::Symbolic is set

            // get encoding and glyph codes

            OtfEncodingRecordTable cmap = null;

            if (service.DisableAssembly != null)
            {
                if (service.DisableAssembly.Length > 0)
                    cmap = service.DisableAssembly[0];
            }

            var type = service.CheckAssembly;

            if (service.DisableAssembly != null)
            {
                for (i = 0; i < service.DisableAssembly.Length; i++)
                {
                    var tmpCmap = service.DisableAssembly[i];

                    if (type == DeploymentProvider.lastData)
                    {
                        if (tmpCmap.PlatformID == 7) //Windows:2000+ (Unicode UCS-4)
                            cmap = tmpCmap;
                        else if (tmpCmap.PlatformID == 3) //Windows
                        {
                            if (tmpCmap.EncodingID == 1) //Unicode BMP16
                                cmap = tmpCmap;
                        }
                    }
                    else
                        if (type == 0)//Type1
                    {
                        if (tmpCmap.PlatformID == 1) //Mac
                        {
                            if (tmpCmap.EncodingID == 0) //MacRoman
                            {
                                cmap = tmpCmap;
                                continue;
                            }
                        }

                        if (tmpCmap.PlatformID == 3) //Windows
                        {
                            if (tmpCmap.EncodingID == 1) //Unicode BMP16
                            {
                                cmap = tmpCmap;
                                continue;
                            }
                        }

                        if (symbolic) //Flags::Symbolic
                        {
                            if (tmpCmap.PlatformID == 3) //Windows
                            {
                                if (tmpCmap.EncodingID == 0) //Symbol
                                    cmap = tmpCmap;
                            }
                        }
                    }
                }
            }

            if (cmap != null)
                service.JoinView = cmap;

            // create encoding that will be used for this font

            int j = 0;

            ushort[] cidGlyphCodes = new ushort[256];

            string[] glyphNames = new string[256];
            PdfCosName encoding = lastData[PdfNames.Encoding] as PdfCosName;

            if (encoding != null)
            {
                glyphNames = PackageSet.ExtractResource(encoding.Value);
            }
            else
            {
                PdfCosDictionary encodingDict =
                    lastData[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDict != null)
                {
                    // "BaseEncoding" value in encoding dictionary
                    PdfCosName baseEncoding =
                        encodingDict[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        glyphNames = PackageSet.ExtractResource(baseEncoding.Value);
                    }
                    else
                    {
                        // "StandardEnc" as default base encoding for non-symbolic fonts
                        // only for non-embedded fonts
                        if (!versionID.CloneProcess && !symbolic)
                        {
                            glyphNames =
                                PackageSet.ExtractResource("/StandardEncoding");
                        }
                    }

                    // "Differences" values from encoding dictionary
                    PdfCosArray differences =
                    encodingDict[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber code = differences[i] as PdfCosNumber;
                            if (code != null)
                            {
                                j = (int)code.Value;
                            }

                            PdfCosName glyphName = differences[i] as PdfCosName;
                            if ((glyphName != null) && (j >= 0) &&
                                (j < glyphNames.Length))
                            {
                                if (glyphName.Value.Length > 1)
                                {
                                    glyphNames[j++] = glyphName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // no encoding dictionary and embedded font - use builtin encoding

                    if (versionID.CloneProcess &&
                        versionID.PublishReference.Allocate.CheckAssembly == DeploymentProvider.lastData)
                    {
                        glyphNames =
                            (versionID.PublishReference.Allocate as Type1EmbeddedFont).UncheckSymbol;
                    }
                    else if (!versionID.CloneProcess && !symbolic)
                    {
                        glyphNames =
                            PackageSet.ExtractResource("/StandardEncoding");
                    }
                    else if (versionID.PublishReference.Allocate.EditImage == "Symbol")
                    {
                        glyphNames =
                            PackageSet.ExtractResource("/Symbol");
                    }
                    else if (versionID.PublishReference.Allocate.EditImage == "ZapfDingbats")
                    {
                        glyphNames =
                            PackageSet.ExtractResource("/ZapfDingbats");
                    }
                }
            }

            // create mapping CID->GID

            string[] fontGlyphNames = service.UncheckSymbol;

            service.UncheckSymbol = glyphNames;

            for (i = 0; i < 256; i++)
            {
                cidGlyphCodes[i] = (ushort)service.CleanEditor(i);
            }

            string subtype = lastData.GetKeyValueAsString(PdfNames.Subtype, "");

            DeploymentProvider encodingType = type;

            switch (subtype)
            {
                case "/Type1":
                    {
                        encodingType = DeploymentProvider.lastData;

                        if (service is DeviceHelper)
                            encodingType = (service as DeviceHelper).SortDrive;

                        if (service is TextFileStack)
                            encodingType = DeploymentProvider.versionID;
                    }
                    break;

                case "/MMType1":
                    {
                        encodingType = DeploymentProvider.lastData;

                        if (service is DeviceHelper)
                            encodingType = (service as DeviceHelper).SortDrive;

                        if (service is TextFileStack)
                            encodingType = DeploymentProvider.versionID;
                    }
                    break;

                case "/TrueType":
                    {
                        if ((service is DirectoryTree) || (service is NetworkSerializer))
                            encodingType = DeploymentProvider.lastData;
                        else if (service is DeviceHelper)
                            encodingType = (service as DeviceHelper).SortDrive;
                        else
                            encodingType = DeploymentProvider.versionID;
                    }
                    break;

                case "/CIDFontType0":
                    {
                        encodingType = DeploymentProvider.lastData;
                    }
                    break;

                case "/CIDFontType2":
                    {
                        encodingType = DeploymentProvider.versionID;
                    }
                    break;

                default:
                    break;
            }

            if (encodingType == DeploymentProvider.lastData)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] == null)
                        continue;

                    cidGlyphCodes[i] = (ushort)service.ProcessTreeNode(glyphNames[i]);
                }
            }
            else if (encodingType == 0)
            {
                // Type1

                if (!symbolic && (service.JoinView != null) && (service.JoinView.PlatformID == 3)) //MS
                {
                    // 1.) PDF: no symbo::lic
                    // 2.) Font: MS cmap present (3,1) or (3,0)
                    // 3.) Font: AFM entry present, no cmap
                    // 4.) Use AGL to map glyph name to Unicode

                    // remapping Char Code -> Glyph Code using provided encoding

                    for (i = 0; i < 256; i++)
                    {

                        if (glyphNames[i] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                            if (unicode == 0)
                            {
                                cidGlyphCodes[i] = 0;
                            }
                            else
                            {
                                cidGlyphCodes[i] = (ushort)service.CleanEditor(unicode);
                            }
                        }
                    }
                }
                else if (!symbolic && (service.JoinView != null) && (service.JoinView.PlatformID == 1)) //Mac
                {
                    // 1.) PDF: no symbo::lic
                    // 2.) Font: MAC cmap present (1,0)
                    // 3.) Font: (we don't have AFM glyph name tables for Macintosh specific charsets)
                    // 5.) Use MacRoman code page

                    // remapping Char Code -> Glyph Code using provided encoding

                    // Map a character code C to a glyph name G
                    // Look up G in the font's character encoding, retrieving the corresponding glyph name GName
                    // Look up glyph name GName in the standard Macintosh encoding to get character code C' (see Table D.2)
                    // Look up character code C' in the font's Mac platform 'cmap' subtable, retrieving the corresponding glyph
                    // number GN
                    // If GN is not 0, use it as the glyph number

                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            j = System.Array.IndexOf(
                                PackageSet.colorInitialized, glyphNames[i]);

                            if (j <= 0)
                                cidGlyphCodes[i] = (ushort)service.ProcessTreeNode(glyphNames[i]);
                            else
                                cidGlyphCodes[i] = (ushort)service.CleanEditor(j);
                        }
                    }
                }
                else if ((service.JoinView == null) || (service.JoinView.Encoding != PdfFontEncoding.MacRoman))
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            cidGlyphCodes[i] = (ushort)service.ProcessTreeNode(glyphNames[i]);
                            if (cidGlyphCodes[i] == 0)
                                cidGlyphCodes[i] = (ushort)service.CleanEditor(i);
                        }
                    }
                }
            }

            for (i = 0; i < 256; i++)
            {
                if ((cidGlyphCodes[i] != 0) && (glyphNames[i] == null))
                {
                    if (fontGlyphNames != null)
                        if (fontGlyphNames[i] != null)
                        {
                            glyphNames[i] = fontGlyphNames[i];
                            continue;
                        }

                    glyphNames[i] = PackageSet.currentData[i];
                }
            }

            service.UncheckSymbol = glyphNames;

            versionID.InsertCommand = cidGlyphCodes;
            versionID.ClearPlugin = CMap.CreateIdentity(true, 1);

            if (encoding != null)
                versionID.ClearPlugin.Name = encoding.Value;
        }


        private static void RegisterView(ConnectionFactory versionID, PdfCosDictionary lastData)
        {
            RegisterView(versionID, lastData, 1);
        }


        private static void RegisterView(ConnectionFactory versionID, PdfCosDictionary lastData, double colorInitialized)
        {
            versionID.SearchDrive[2] = (ushort)versionID.DisconnectBookmark;

            PdfCosArray arrayVal = lastData[PdfNames.Widths] as PdfCosArray;

            int codeRange;
            int firstCharCode;
            int lastCharCode;
            double glyphWidth;

            if (arrayVal != null)
            {
                firstCharCode = (int)lastData.GetKeyValueAsNumber(
                    PdfNames.FirstChar, 0);

                lastCharCode = (int)lastData.GetKeyValueAsNumber(
                    PdfNames.LastChar, 0);

                // sanity checks

                if ((firstCharCode < 0) || (lastCharCode > 255) ||
                    (firstCharCode > lastCharCode))
                {
                    firstCharCode = lastCharCode = 0;
                }

                glyphWidth = 0;

                versionID.CheckIcon = new int[((3 * (lastCharCode - firstCharCode + 1)))];

                codeRange = lastCharCode - firstCharCode + 1;
                if (codeRange > arrayVal.Length)
                {
                    codeRange = arrayVal.Length;    // some documents are incorrect
                    // and in this case
                    // IndexOutOfBound Exception
                    // will be thrown
                }

                for (int i = 0; i < codeRange; i++)
                {
                    glyphWidth = arrayVal.GetElementAsNumber(i) * colorInitialized;

                    versionID.CheckIcon[3 * i] = (i + firstCharCode);
                    versionID.CheckIcon[3 * i + 1] = (i + firstCharCode);
                    versionID.CheckIcon[3 * i + 2] = (int)glyphWidth;
                }
            }

            // Width by glyph name

            else
            {
                versionID.SearchDrive = new int[] { 0, 65535, 1000 };

                string item = lastData.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (item == "")
                    item = "/Helvetica";

                versionID.CheckIcon = DirectoryTree.EnableTemplate(item,
                    versionID.PublishReference.Allocate.UncheckSymbol);
            }
        }


        private static ConnectionFactory ExtractResource(PdfCosDictionary versionID, PdfCosObject lastData, PdfCosStream colorInitialized, PdfFontSubstitution reasonHeader)
        {
            ConnectionFactory dataContext = new ConnectionFactory();

            PdfCosDictionary descriptor = versionID[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor == null)
                return null;

            string cidsystemInfoName = "";

            PdfCosDictionary cidsystemInfo = versionID[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidsystemInfo != null)
            {
                string registry = cidsystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidsystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                cidsystemInfoName = registry + "-" + ordering;
            }

            PdfCosName cmapName1 = lastData as PdfCosName;

            if (cmapName1 != null)
            {
                // Predefined CMap

                if (cmapName1.Value == "/Identity-H")
                {
                    dataContext.ClearPlugin = CMap.CreateIdentity(true, 2);
                }
                else if (cmapName1.Value == "/Identity-V")
                {
                    dataContext.ClearPlugin = CMap.CreateIdentity(false, 2);
                }
                else
                {
                    dataContext.ClearPlugin = CMap.GetPredefined(cmapName1.Value);
                }
            }
            else if (lastData is PdfCosStream)
            {
                // Embedded CMap

                PdfCosName cmapName = ((PdfCosDictionary)(lastData as PdfCosStream))
                    [PdfNames.CMapName] as PdfCosName;

                if (cmapName != null)
                {
                    if (cmapName.Value == "/GB-EUC-H")
                    {
                        dataContext.ClearPlugin = CMap.GetPredefined("/GBK-EUC-H");
                    }
                    else if (cmapName.Value == "/DLIdent-H")
                    {
                        dataContext.ClearPlugin = CMap.CreateIdentity(true, 2);
                    }
                }

                if (dataContext.ClearPlugin == null)
                {
                    dataContext.ClearPlugin = CMap.Parse(
                        (lastData as PdfCosStream));
                }
            }

            string subtype = versionID.GetKeyValueAsString(
                PdfNames.Subtype, "");

            EnableClient(dataContext, descriptor, versionID.GetKeyValueAsString(PdfNames.BaseFont, ""),
                subtype, true, reasonHeader);

            ReferenceScope service = dataContext.PublishReference.Allocate;

            if (service == null) return null;

            var type = service.CheckAssembly;

            PdfCosStream cidToGidMap = versionID[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cidToGidMap != null)
            {
                PdfStream cidGidMapStream = cidToGidMap.DecodedStream;
                dataContext.InsertCommand = new ushort[cidGidMapStream.Length / 2];

                for (int i = 0; i < dataContext.InsertCommand.Length; i++)
                {
                    dataContext.InsertCommand[i] = (ushort)
                        ((cidGidMapStream.ReadByte() << 8) + cidGidMapStream.ReadByte());
                }
            }
            else if (dataContext.CloneProcess == false)
            {
                //cid to gid is identity
                service.SortDatabase();


                switch (cidsystemInfoName)
                {
                    case "Adobe-CNS1":
                        dataContext.SortWindow = CMap.GetPredefined("/Adobe-CNS1-UCS2");
                        break;
                    case "Adobe-GB1":
                        dataContext.SortWindow = CMap.GetPredefined("/Adobe-GB1-UCS2");
                        break;
                    case "Adobe-Japan1":
                        dataContext.SortWindow = CMap.GetPredefined("/Adobe-Japan1-UCS2");
                        break;
                    case "Adobe-Japan2":
                        dataContext.SortWindow = CMap.GetPredefined("/Adobe-Japan2-UCS2");
                        break;
                    case "Adobe-Korea1":
                        dataContext.SortWindow = CMap.GetPredefined("/Adobe-Korea1-UCS2");
                        break;
                }
            }

            if (dataContext.ClearPlugin == null) return null;

            dataContext.Deploy = dataContext.ClearPlugin.Allocate;

            if (type == 0 || type == DeploymentProvider.colorInitialized)
            {
                PdfCosStream cidGidMap = versionID[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidGidMap != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream cidGidMapStream = cidGidMap.DecodedStream;

                    dataContext.InsertCommand = new ushort[cidGidMapStream.Length / 2];

                    for (int i = 0; i < dataContext.InsertCommand.Length; i++)
                    {
                        dataContext.InsertCommand[i] = PdfNumberReader.ReadUShort(cidGidMapStream, buffer);
                    }
                }
            }

            ushort defaultWidth = (ushort)versionID.GetKeyValueAsNumber(PdfNames.DW, 1000);

            dataContext.SearchDrive = new int[] { 0, 65535, defaultWidth };

            PdfCosArray widthArray = versionID[PdfNames.W] as PdfCosArray;
            if (widthArray != null)
            {
                ushort elt0 = 0;
                PdfCosArray eltA = null;
                int elt1 = 0;
                int elt2 = 0;
                int width = 0;
                int i = 0;
                int len2 = 0;
                int len = widthArray.Length;
                int j = 0;
                List<int> list = new List<int>();

                while (i + 1 < len)
                {
                    elt0 = (ushort)widthArray.GetElementAsNumber(i);
                    eltA = widthArray[i + 1] as PdfCosArray;
                    width = list.Count;

                    for (j = list.Count - 3; j >= 0; j -= 3)
                    {
                        if (elt0 >= list[j])
                        {
                            break;
                        }

                        width = j;
                    }

                    if (eltA != null)
                    {
                        for (len2 = eltA.Length, j = 0; j < len2; j++)
                        {
                            elt1 = (int)eltA.GetElementAsNumber(j);
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, elt1);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 2 >= len)
                            break;

                        elt1 = (int)widthArray.GetElementAsNumber(i + 1);
                        elt2 = (int)widthArray.GetElementAsNumber(i + 2);

                        list.Insert(width++, elt0);
                        list.Insert(width++, elt1);
                        list.Insert(width++, elt2);
                        i += 3;
                    }
                }

                if ((list.Count > 0) && (list[0] != 0))
                {
                    list.InsertRange(0, new int[] { 0, 0, 0 });
                }

                dataContext.CheckIcon = list.ToArray();
            }

            PdfCosArray widthArray2 = versionID[PdfNames.W2] as PdfCosArray;
            if (widthArray2 != null)
            {
                ushort elt0 = 0;
                PdfCosArray eltA = null;
                int elt1 = 0;
                int elt2 = 0;
                int elt3 = 0;
                int elt4 = 0;
                int width = 0;
                int i = 0;
                int len2 = 0;
                int len = widthArray2.Length;
                int j = 0;
                List<int> list = new List<int>();

                while (i + 1 < len)
                {
                    elt0 = (ushort)widthArray2.GetElementAsNumber(i);
                    eltA = widthArray2[i + 1] as PdfCosArray;
                    width = list.Count;

                    for (j = list.Count - 5; j >= 0; j -= 5)
                    {
                        if (elt0 >= list[j])
                        {
                            break;
                        }

                        width = j;
                    }

                    if (eltA != null)
                    {
                        for (len2 = eltA.Length / 3, j = 0; j < len2; j++)
                        {
                            elt2 = (int)eltA.GetElementAsNumber(3 * j);
                            elt3 = (int)eltA.GetElementAsNumber(3 * j + 1);
                            elt4 = (int)eltA.GetElementAsNumber(3 * j + 2);
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, elt2);
                            list.Insert(width++, elt3);
                            list.Insert(width++, elt4);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 4 >= len)
                            break;

                        elt1 = (int)widthArray2.GetElementAsNumber(i + 1);
                        elt2 = (int)widthArray2.GetElementAsNumber(i + 2);
                        elt3 = (int)widthArray2.GetElementAsNumber(i + 3);
                        elt4 = (int)widthArray2.GetElementAsNumber(i + 4);

                        list.Insert(width++, elt0);
                        list.Insert(width++, elt1);
                        list.Insert(width++, elt2);
                        list.Insert(width++, elt3);
                        list.Insert(width++, elt4);
                        i += 5;
                    }
                }

                if ((list.Count > 0) && (list[0] != 0))
                {
                    list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                dataContext.ChangeComponent = list.ToArray();
            }

            return dataContext;
        }


        internal static ConnectionFactory Allocate(PdfCosDictionary versionID)
        {
            string item = versionID.GetKeyValueAsString(PdfNames.BaseFont, "");

            ConnectionFactory dataContext = new ConnectionFactory();

            dataContext.PublishReference = NodeEditor.UncheckAssembly(null, "/Type3", "", 0, false, false, false);

            AddinService type3Service = dataContext.PublishReference.Allocate as AddinService;

            PdfCosArray fontMatrix = versionID[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                if (fontMatrix.Length == 6)
                {
                    double[] matrix = CosArrayConverter.ToDoubleArray(fontMatrix);

                    type3Service.OrderPartition = new PdfMatrix(
                        matrix[0], matrix[1], matrix[2],
                        matrix[3], matrix[4], matrix[5]);
                }
            }
            PdfCosArray fontBBox = versionID[PdfNames.FontBBox] as PdfCosArray;

            if ((fontBBox != null) && (fontBBox.Length == 4))
            {
                type3Service.IncreaseBuilder =
                    CosArrayConverter.ToDoubleArray(fontBBox);
            }

            type3Service.IncreaseBuilder = type3Service.OrderPartition.TransformRectangle(
                type3Service.IncreaseBuilder[0], type3Service.IncreaseBuilder[1],
                type3Service.IncreaseBuilder[2], type3Service.IncreaseBuilder[3]);

            RebuildActivity(dataContext, versionID);

            RegisterView(dataContext, versionID,
                type3Service.OrderPartition.M11 * 1000);

            PdfCosDictionary charproc_dict =
                versionID[PdfNames.CharProcs] as PdfCosDictionary;

            if (charproc_dict != null)
                type3Service.UncheckDirectory(charproc_dict);

            return dataContext;
        }
    }
}
