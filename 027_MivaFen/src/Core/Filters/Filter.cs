/*
 * Decodes PDF stream data by running it through the chain of filter names given in a stream's
 * Filter and DecodeParms entries, and compresses data for the encode path. BatchBuildTeltanex
 * first turns those entries into two index-aligned arrays, and it splits any predictor parameters
 * into their own stage. CloneDirectory then runs the stages in order, and each stage's output is
 * the next stage's input. Register does the same for every stage but the last, which it decodes
 * straight into a PdfImageStream. Hand-written decoders cover run-length, hex, base-85, TIFF and
 * PNG predictors and Adam7 deinterlacing. The Flate paths hand the byte work to StreamTree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Imaging.Png;
using MivaFen.Mono;

namespace MivaFen.Core.Filters
{
    /// <summary>
    /// Provides filter functions.
    /// </summary>
    [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class Filter
    {
        #region Internal Static Methods
        /// <summary>
        /// Copies the stream's Filter and DecodeParms into the caller's arrays, whether each is
        /// stored as an array or as a single name or dictionary, and then rewrites the parameter
        /// slots so that CloneDirectory and Register can read filter i together with parameter i.
        /// Both arrays are filled in place and are expected to start empty.
        /// </summary>
        internal static void BatchBuildTeltanex(PdfCosStream prmStreamObj, PdfCosArray prmFilters, PdfCosArray prmParms)
        {
            PdfCosArray _filters = prmStreamObj[PdfNames.Filter] as PdfCosArray;
            PdfCosArray _parms = prmStreamObj[PdfNames.DecodeParms] as PdfCosArray;

            if(_filters != null) prmFilters.AddRange(_filters);
            else
            {
                PdfCosName _filter = prmStreamObj[PdfNames.Filter] as PdfCosName;
                if(_filter != null) prmFilters.Add(_filter);
            }

            if(_parms != null) prmParms.AddRange(_parms);
            else
            {
                PdfCosDictionary _parm = prmStreamObj[PdfNames.DecodeParms] as PdfCosDictionary;
                if(_parm != null) prmParms.Add(_parm);
            }

            // Pads the parameters with one null per filter so that every filter index has a slot
            // even when DecodeParms is missing or shorter than Filter. The stream's own parameters
            // come first, so index i still pairs with filter i.
            for(int _i = 0; _i < prmFilters.Length; _i++) prmParms.Add(PdfCosNull.CleanAssembly);

            // prmFilters.Length is read again on every pass, so the names inserted below are
            // visited too. The inserted name matches none of these branches and is passed over.
            for(int _i = 0; _i < prmFilters.Length; _i++)
            {
                string _name = (prmFilters[_i] as PdfCosName).Value;

                // For the names that NodeQueue decodes, the parameter becomes the whole stream
                // object, so that decoder reads the stream dictionary and not just DecodeParms.
                if(_name == ClientSettings.CloneDirectory(27138) || _name == ClientSettings.CloneDirectory(27095))
                {
                    prmParms[_i] = prmStreamObj;
                }
                else if(_name == ClientSettings.CloneDirectory(451359) || _name == ClientSettings.CloneDirectory(506768))
                {
                    // For the names that ToolboxInfo decodes, the stream's Height is copied into
                    // the parameter dictionary. Without a dictionary nothing is copied.
                    PdfCosDictionary _parm = prmParms[_i] as PdfCosDictionary;
                    if(_parm != null)
                    {
                        _parm[PdfNames.Height] = prmStreamObj[PdfNames.Height];
                    }
                }
                else if(_name == ClientSettings.CloneDirectory(453151) || _name == ClientSettings.CloneDirectory(506777) ||
                        _name == ClientSettings.CloneDirectory(454277) || _name == ClientSettings.CloneDirectory(506784))
                {
                    // For the names handled by the Flate helpers or LzwFilter, a parameter
                    // dictionary moves to a new stage inserted right after this one, under the
                    // name that CloneDirectory sends to DeleteNode. Example: filters [F] with
                    // padded parms [D, null] become filters [F, P] with parms [null, D, null].
                    PdfCosDictionary _parm = prmParms[_i] as PdfCosDictionary;
                    if(_parm != null)
                    {
                        prmParms[_i] = PdfCosNull.CleanAssembly;
                        prmFilters.Insert(_i + 1, new PdfCosName(ClientSettings.CloneDirectory(506793)));
                        prmParms.Insert(_i + 1, _parm);
                    }
                }
            }
        }

        /// <summary>
        /// Runs each filter in prmFilters over the data in order and returns the final stream. A
        /// filter name that no branch matches leaves the data unchanged.
        /// </summary>
        internal static PdfStream CloneDirectory(PdfStream prmInput, PdfCosArray prmFilters, PdfCosArray prmParms, bool prmNoDecodeParms)
        {
            PdfStream _input = prmInput;

            for(int _i = 0; _i < prmFilters.Length; _i++)
            {
                string _filter = prmFilters[_i].ToString();

                if(_filter == ClientSettings.CloneDirectory(450864) || _filter == ClientSettings.CloneDirectory(506816))
                {
                    _input = AddOutline(_input);
                }
                else if(_filter == ClientSettings.CloneDirectory(450835) || _filter == ClientSettings.CloneDirectory(506825))
                {
                    _input = ListPage(_input);
                }
                else if(_filter == ClientSettings.CloneDirectory(456439) || _filter == ClientSettings.CloneDirectory(450111))
                {
                    _input = DeployDatabase(_input);
                }
                else if(_filter == ClientSettings.CloneDirectory(453151) || _filter == ClientSettings.CloneDirectory(506777))
                {
                    // prmNoDecodeParms picks DisposeMethod over SelectTreeNode. DisposeMethod lets
                    // exceptions through and rewinds the input to where StreamTree stopped.
                    if(prmNoDecodeParms)
                        _input = DisposeMethod(_input);
                    else
                        _input = SelectTreeNode(_input);
                }
                else if(_filter == ClientSettings.CloneDirectory(506793))
                {
                    // A predictor stage with no dictionary is skipped, so its input passes through
                    // unchanged.
                    PdfCosDictionary _parms = prmParms[_i] as PdfCosDictionary;
                    if(_parms != null) _input = DeleteNode(_input, _parms);
                }
                else if(_filter == ClientSettings.CloneDirectory(451359) || _filter == ClientSettings.CloneDirectory(506768))
                {
                    ToolboxInfo _decoder = new ToolboxInfo(prmParms[_i] as PdfCosDictionary);
                    _input = _decoder.SplitSymbol(_input);
                }
                else if(_filter == ClientSettings.CloneDirectory(453920) || _filter == ClientSettings.CloneDirectory(506834))
                {
                    try
                    {
                        // On any failure the stage's input stream is truncated to length 0, so the
                        // later stages see no data.
                        FunctionDictionary _decoder = new FunctionDictionary(prmParms[_i] as PdfCosDictionary);
                        _input = _decoder.CloneDirectory(_input);
                    }
                    catch { _input.SetLength(0); }
                }
                else if(_filter == ClientSettings.CloneDirectory(27138) || _filter == ClientSettings.CloneDirectory(27095))
                {
                    NodeQueue _decoder = new NodeQueue(prmParms[_i] as PdfCosDictionary);
                    // The same prmNoDecodeParms flag is passed to the decoder through its ListPage
                    // property.
                    _decoder.ListPage = prmNoDecodeParms;
                    _input = _decoder.DisposeMethod(_input, false, true);
                }
                else if(_filter == ClientSettings.CloneDirectory(453972) || _filter == ClientSettings.CloneDirectory(27104))
                {
                    try
                    {
                        // The width and height that come back are not kept here. Only Register
                        // passes them on to its caller.
                        int _width = 0, _height = 0;
                        TeltanexProvider _filter1 = new TeltanexProvider();
                        // If this stage throws, _input still holds the stage's input, so the
                        // undecoded bytes flow on to the next stage.
                        _input = _filter1.AddOutline(_input, ref _width, ref _height);
                    }
                    catch { }
                }
                else if(_filter == ClientSettings.CloneDirectory(454277) || _filter == ClientSettings.CloneDirectory(506784))
                {
                    LzwFilter _filter1 = new LzwFilter(prmParms[_i] as PdfCosDictionary);
                    // BeginDecode is called before DeleteNode decodes the data. A failure in
                    // DeleteNode leaves _input unchanged.
                    _filter1.BeginDecode();
                    try
                    {
                        _input = _filter1.DeleteNode(_input);
                    }
                    catch { }
                }
            }

            // The stream is rewound so the caller reads from the start. With an empty filter array
            // the input comes back untouched, at whatever position it had.
            if(_input != null)
            {
                if(prmFilters.Length > 0)
                    _input.Position = 0;
            }

            return _input;
        }

        /// <summary>
        /// Runs every filter except the last through CloneDirectory, then decodes the last filter
        /// straight into a new PdfImageStream. RemoveAt changes the caller's prmFilters. prmParms
        /// keeps its last entry, which has already been read into _lastParm.
        /// </summary>
        internal static PdfImageStream Register(PdfStream prmInput, PdfCosArray prmFilters, PdfCosArray prmParms, bool prmNoMoreFilters, bool prmNoDecodeParms, bool prmReserved, int prmLastWidth, int prmStride, ref int prmWidth, ref int prmHeight)
        {
            int _filtersLastPos = prmFilters.Length - 1;
            // With an empty filter array the last filter is the name from
            // ClientSettings.CloneDirectory(1806), which the raw-copy branch below matches.
            PdfCosName _lastFilter = new PdfCosName(ClientSettings.CloneDirectory(1806));
            PdfCosDictionary _lastParm = null;
            if(_filtersLastPos >= 0)
            {
                _lastFilter = prmFilters[_filtersLastPos] as PdfCosName;
                _lastParm = prmParms[_filtersLastPos] as PdfCosDictionary;
                prmFilters.RemoveAt(_filtersLastPos);
            }

            PdfStream _input = CloneDirectory(prmInput, prmFilters, prmParms, prmNoDecodeParms);
            PdfImageStream _image;

            string _lastFilterMethodString = _lastFilter.ToString();
            // When the last name is one that NodeQueue or TeltanexProvider decodes and
            // prmNoMoreFilters is false, that stage is not run. The bytes it would have received
            // are copied as they are into an image built as (input length, 1).
            if((_lastFilterMethodString == ClientSettings.CloneDirectory(27138) || _lastFilterMethodString == ClientSettings.CloneDirectory(27095) || _lastFilterMethodString == ClientSettings.CloneDirectory(453972) || _lastFilterMethodString == ClientSettings.CloneDirectory(27104)) && !prmNoMoreFilters)
            {
                _image = new PdfImageStream((int)_input.Length, 1);
                for(int _i = 0; _i < _image.Strips.Length; _i++)
                    _input.Read(_image.Strips[_i], 0, _image.Strips[_i].Length);
            }
            else
            {
                // The TeltanexProvider case starts with an image built as (0, 0), because that
                // decoder reports the size through prmWidth and prmHeight. Every other case is
                // built as (prmStride, prmHeight).
                if(_lastFilterMethodString == ClientSettings.CloneDirectory(453972) || _lastFilterMethodString == ClientSettings.CloneDirectory(27104))
                {
                    _image = new PdfImageStream(0, 0);
                }
                else
                {
                    _image = new PdfImageStream(prmStride, prmHeight);
                }

                if(_lastFilterMethodString == ClientSettings.CloneDirectory(1806))
                {
                    // Copies the bytes as they are, strip by strip, until each strip is full or
                    // the input runs out.
                    for(int _i = 0; _i < _image.Strips.Length; _i++)
                        _input.Read(_image.Strips[_i], 0, _image.Strips[_i].Length);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(450864) || _lastFilterMethodString == ClientSettings.CloneDirectory(506816))
                {
                    AddOutline(_input, _image);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(450835) || _lastFilterMethodString == ClientSettings.CloneDirectory(506825))
                {
                    ListPage(_input, _image);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(456439) || _lastFilterMethodString == ClientSettings.CloneDirectory(450111))
                {
                    DeployDatabase(_input, _image);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(453151) || _lastFilterMethodString == ClientSettings.CloneDirectory(506777))
                {
                    if(prmNoDecodeParms)
                        DisposeMethod(_input, _image);
                    else
                        SelectTreeNode(_input, _image);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(506793))
                {
                    // Without a parameter dictionary the predictor step writes nothing, and the
                    // image stays at position 0.
                    if(_lastParm != null) DeleteNode(_input, _lastParm, _image, false);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(451359) || _lastFilterMethodString == ClientSettings.CloneDirectory(506768))
                {
                    ToolboxInfo _decoder = new ToolboxInfo(_lastParm);
                    _decoder.SplitSymbol(_input, _image);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(453920) || _lastFilterMethodString == ClientSettings.CloneDirectory(506834))
                {
                    try
                    {
                        FunctionDictionary _decoder = new FunctionDictionary(_lastParm);
                        _decoder.CloneDirectory(_input, _image);
                    }
                    catch { _image.SetLength(0); }
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(27138) || _lastFilterMethodString == ClientSettings.CloneDirectory(27095))
                {
                    NodeQueue _decoder = new NodeQueue(_lastParm);
                    _decoder.ListPage = prmNoDecodeParms;
                    // The decoder gets the last stage's parameter, which BatchBuildTeltanex may
                    // have replaced with the stream object, and it gets the prmNoDecodeParms flag.
                    _decoder.DisposeMethod(_input, _image, false, true);
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(453972) || _lastFilterMethodString == ClientSettings.CloneDirectory(27104))
                { 
                    try
                    {
                        TeltanexProvider _decoder = new TeltanexProvider();
                        // The decoder may update prmWidth and prmHeight through the refs, and the
                        // caller receives those values.
                        _decoder.AddOutline(_input, _image, ref prmWidth, ref prmHeight);
                    }
                    catch { }
                }
                else if(_lastFilterMethodString == ClientSettings.CloneDirectory(454277) || _lastFilterMethodString == ClientSettings.CloneDirectory(506784))
                {
                    LzwFilter _decoder = new LzwFilter(_lastParm);
                    _decoder.BeginDecode();
                    try
                    {
                        // BeginDecode must come before Decode. A decode failure is swallowed, and
                        // whatever was written is kept.
                        _decoder.Decode(_input, _image);
                    }
                    catch { }
                }
            }

            // GenerateImage(255) is called only when the image was partly filled, meaning 0 <
            // Position < Length. An empty or full image skips it.
            if(_image.Position > 0)
            {
                if(_image.Position < _image.Length)
                    _image.GenerateImage(255);
            }
            
            // The image is always rewound before it is returned, in every branch.
            _image.Position = 0;

            return _image;
        }
        #endregion

        #region RunLength
        /// <summary>
        /// Decodes the run-length data into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream DeployDatabase(System.IO.Stream prmInput)
        {
            PdfBlockStream _output = new PdfBlockStream();
            DeployDatabase(prmInput, _output);
            return _output;
        }

        /// <summary>
        /// Each length byte n from 0 to 127 copies the next n+1 bytes. An n from 129 to 255 repeats
        /// the next byte 257-n times. A value of 128, or the end of input, stops decoding. Example:
        /// 2, a, b, c gives abc, and 253, x gives xxxx.
        /// </summary>
        internal static void DeployDatabase(System.IO.Stream prmInput, PdfStream prmOutput)
        {
            byte[] _buffer = new byte[128];
            int _byte = 0;
            int _count = 0;
            long _length = -1;
            bool _adjust = false;
            PdfImageStream _image = prmOutput as PdfImageStream;
            // Only a PdfImageStream target sets a limit. For other outputs _length stays -1 and
            // runs are never clipped.
            if(_image != null) _length = _image.Length;

            while(true)
            {
                _byte = prmInput.ReadByte();
                if(_byte == 128 || _byte == -1) break;

                if(_byte < 128)
                {
                    if(_length != -1)
                    {
                        // A literal run is clipped to the space left in the image. Example: with 3
                        // bytes left and n = 9, n becomes 2 and 3 bytes are copied. If nothing is
                        // left, n becomes -1 and nothing is read. Repeat runs are not clipped.
                        if(_byte + 1 > _length - prmOutput.Position)
                        {
                            _byte = (int)(_length - prmOutput.Position - 1);
                            _adjust = true;
                        }
                    }

                    _count = prmInput.Read(_buffer, 0, _byte + 1);
                    prmOutput.Write(_buffer, 0, _count);

                    // Decoding goes on only after a full, unclipped copy. A short read or a
                    // clipped run ends it.
                    if(_count == _byte + 1 && !_adjust) continue;
                    break;
                }

                _count = prmInput.ReadByte();
                if(_count == -1) break;

                // Example: a length byte of 254 writes the next byte 257-254 = 3 times.
                for(int _i = 0; _i < 257 - _byte; _i++) prmOutput.WriteByte((byte)_count);
            }

            // The output is rewound for the caller, whatever stopped the loop.
            prmOutput.Position = 0;
        }
        #endregion

        #region ASCIIHex
        /// <summary>
        /// Decodes the hex data into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream AddOutline(System.IO.Stream prmInput)
        {
            PdfBlockStream _output = new PdfBlockStream();
            AddOutline(prmInput, _output);
            return _output;
        }

        /// <summary>
        /// Bytes that XmlFileTable.CloneDirectory accepts are turned into 4-bit values by
        /// XmlFileTable.Register. These pair up, high half first, into one output byte. Example:
        /// halves 4 and 1 give (4 &lt;&lt; 4) | 1 = 65.
        /// </summary>
        internal static void AddOutline(System.IO.Stream prmInput, PdfStream prmOutput)
        {
            int _hbyte = 0;
            int _lbyte = 0;
            int _byte;

            // _hex is true while a high half is waiting for its low half.
            bool _hex = false;

            while(true)
            {
                _byte = prmInput.ReadByte();
                if(_byte < 0) break;

                if(XmlFileTable.CloneDirectory(_byte))
                {
                    if(!_hex)
                    {
                        _hbyte = XmlFileTable.Register(_byte);
                        _hex = true;
                    }
                    else
                    {
                        _lbyte = XmlFileTable.Register(_byte);
                        _lbyte = _hbyte << 4 | _lbyte;
                        prmOutput.WriteByte((byte)_lbyte);
                        _hex = false;
                    }
                }
                else if(_byte == 62)
                {
                    // Byte 62 ends the data. A lone pending high half is written with a zero low
                    // half, so halves 7 then end give 112.
                    if(!_hex) break;

                    _lbyte = _hbyte << 4;
                    prmOutput.WriteByte((byte)_lbyte);

                    break;
                }
                else
                {
                    // Any other byte is skipped when ComponentTable.DeployDatabase accepts it.
                    // Otherwise decoding stops, and what was decoded so far is kept.
                    if(!ComponentTable.DeployDatabase(_byte)) break;
                }
            }

            prmOutput.Position = 0;
        }
        #endregion

        #region Ascii85
        /// <summary>
        /// Decodes the base-85 data into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream ListPage(System.IO.Stream prmInput)
        {
            PdfBlockStream _output = new PdfBlockStream();
            ListPage(prmInput, _output);
            return _output;
        }

        /// <summary>
        /// Bytes from 33 to 117 are digits worth byte-33. Five digits build one 32-bit word as
        /// d0*85^4 + ... + d4, and the word is written high byte first. _i counts the digits in the
        /// current group.
        /// </summary>
        internal static void ListPage(System.IO.Stream prmInput, PdfStream prmOutput)
        {
            int _i = 0;
            int _word = 0;
            int _byte;

            while(true)
            {
                _byte = prmInput.ReadByte();
                if(_byte < 0) break;

                if(_byte >= 33 && _byte <= 117)
                {
                    if(_i == 4)
                    {
                        // Words above int.MaxValue wrap to negative. The shifts and 0xFF masks
                        // still take the right low 32 bits, so the four bytes come out correct.
                        _word = _word * 85 + (_byte - 33);

                        prmOutput.WriteByte((byte)((_word >> 24) & 0xFF));
                        prmOutput.WriteByte((byte)((_word >> 16) & 0xFF));
                        prmOutput.WriteByte((byte)((_word >> 8) & 0xFF));
                        prmOutput.WriteByte((byte)(_word & 0xFF));

                        _word = 0;
                        _i = 0;
                    }
                    else
                    {
                        _word = _word * 85 + (_byte - 33);
                        _i++;
                    }
                }
                else if(_byte == 122 && _i == 0)
                {
                    prmOutput.WriteByte((byte)0);
                    prmOutput.WriteByte((byte)0);
                    prmOutput.WriteByte((byte)0);
                    prmOutput.WriteByte((byte)0);
                }
                else if(_byte == 126)
                {
                    // Byte 126 ends the data. The next byte is read and discarded. A partial group
                    // of k digits is scaled up as if 5-k digits followed, the all-ones low bytes
                    // are added, and k-1 bytes are written. A single pending digit writes nothing.
                    _byte = prmInput.ReadByte();

                    switch(_i)
                    {
                        case 2:
                            _word = _word * 85 * 85 * 85 + 16777215;
                            prmOutput.WriteByte((byte)((_word >> 24) & 0xFF));
                            break;
                        case 3:
                            _word = _word * 85 * 85 + 65535;
                            prmOutput.WriteByte((byte)((_word >> 24) & 0xFF));
                            prmOutput.WriteByte((byte)((_word >> 16) & 0xFF));
                            break;
                        case 4:
                            _word = _word * 85 + 255;
                            prmOutput.WriteByte((byte)((_word >> 24) & 0xFF));
                            prmOutput.WriteByte((byte)((_word >> 16) & 0xFF));
                            prmOutput.WriteByte((byte)((_word >> 8) & 0xFF));
                            break;
                    }
                    break;
                }
                else
                {
                    if(!ComponentTable.DeployDatabase(_byte)) break;
                }
            }

            prmOutput.Position = 0;
        }
        #endregion

        #region Flate
        /// <summary>
        /// Feeds the input in 4096-byte blocks to a StreamTree that writes to prmOutput, then
        /// finishes the tree. It returns the number of bytes added to the output. Decode and encode
        /// differ only in the prmSide value their callers pass.
        /// </summary>
        static long ProcessFlate(System.IO.Stream prmInput, System.IO.Stream prmOutput, ImageToken prmSide)
        {
            long _startPos = prmOutput.Position;
            int _bufferSize = 4096;
            byte[] _buffer = new byte[_bufferSize];
            StreamTree _filler = new StreamTree(prmOutput, prmSide, ComponentSerializer.nodePosition);

            try
            {
                int _count = prmInput.Read(_buffer, 0, _bufferSize);

                while(_count > 0)
                {
                    // The index CloneTextFile returns is not read here, unlike in DisposeMethod,
                    // so all of the input is fed in.
                    int _index = _filler.CloneTextFile(_buffer, 0, _count);

                    _count = prmInput.Read(_buffer, 0, _bufferSize);
                }

                // Once all input is fed, ReplaceGroup and then ResolveActivity are called, in the
                // same order as in DisposeMethod. An exception at any point is swallowed, and the
                // bytes written so far are kept.
                _filler.ReplaceGroup();
                _filler.ResolveActivity();
            }
            catch
            {
                // filter exception, do nothing
            }

            // The count is taken before the rewind. Example: a start of 100 and an end of 612
            // return 512. The output is still rewound to 0, not to the start position.
            long _endPos = prmOutput.Position;
            prmOutput.Position = 0;
            return _endPos - _startPos;
        }

        /// <summary>
        /// Decodes the input into a new PdfBlockStream, which comes back rewound to 0.
        /// </summary>
        internal static PdfBlockStream DisposeMethod(System.IO.Stream prmInput)
        {
            PdfBlockStream _output = new PdfBlockStream();
            DisposeMethod(prmInput, _output);
            return _output;
        }

        /// <summary>
        /// Works like ProcessFlate with firstNode but has no exception handling, so failures reach
        /// the caller. A positive index from CloneTextFile stops the feeding, and the input moves
        /// back by that many bytes. This needs a seekable input, and it leaves the input just after
        /// the consumed data.
        /// </summary>
        static void DisposeMethod(System.IO.Stream prmInput, PdfStream prmOutput)
        {
            int _bufferSize = 4096;
            int _index = 0;
            byte[] _buffer = new byte[_bufferSize];
            StreamTree _filler = new StreamTree(prmOutput, ImageToken.firstNode, ComponentSerializer.nodePosition);

            int _count = prmInput.Read(_buffer, 0, _bufferSize);

            while(_count > 0)
            {
                _index = _filler.CloneTextFile(_buffer, 0, _count);
                if(_index > 0)
                {
                    // Example: a 4096-byte read that returns index 10 moves the input back 10
                    // bytes, so those bytes are left for whoever reads next.
                    prmInput.Position -= _index;
                    break;
                }

                _count = prmInput.Read(_buffer, 0, _bufferSize);
            }

            _filler.ReplaceGroup();
            _filler.ResolveActivity();

            prmOutput.Position = 0;
        }
        #endregion

        #region FlateDecode
        /// <summary>
        /// Decodes the input into a new PdfBlockStream, using StreamTree with firstNode. The byte
        /// count is dropped.
        /// </summary>
        internal static PdfBlockStream SelectTreeNode(System.IO.Stream prmInput)
        {
            PdfBlockStream _output = new PdfBlockStream();
            long _result = ProcessFlate(prmInput, _output, ImageToken.firstNode);
            return _output;
        }

        /// <summary>
        /// Writes into the caller's stream, which ProcessFlate leaves rewound to 0.
        /// </summary>
        internal static void SelectTreeNode(System.IO.Stream prmInput, PdfStream prmOutput)
        {
            ProcessFlate(prmInput, prmOutput, ImageToken.firstNode);
        }
        #endregion

        #region FlateEncode
        /// <summary>
        /// Rewinds the input and runs StreamTree with syncObjectHandle into a new PdfBlockStream.
        /// </summary>
        internal static PdfBlockStream UncheckNode(System.IO.Stream prmInput)
        {
            prmInput.Position = 0;
            PdfBlockStream _output = new PdfBlockStream();
            long _result = ProcessFlate(prmInput, _output, ImageToken.syncObjectHandle);
            return _output;
        }

        /// <summary>
        /// Compresses the input data with the Flate method.
        /// </summary>
        /// <param name="input">The data to compress.</param>
        /// <param name="output">The stream that receives the compressed data.</param>
        /// <returns>The number of bytes written to the output.</returns>
        [EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public static long FlateEncode(System.IO.Stream input, System.IO.Stream output)
        {
            // The input is rewound first, so the whole stream is encoded no matter where it was
            // positioned.
            input.Position = 0;
            return ProcessFlate(input, output, ImageToken.syncObjectHandle);
        }
        #endregion

        #region Predictors
        /// <summary>
        /// Applies the predictor described by prmDictionary into a new PdfBlockStream, which comes
        /// back rewound to 0.
        /// </summary>
        internal static PdfStream DeleteNode(System.IO.Stream prmInput, PdfCosDictionary prmDictionary)
        {
            PdfBlockStream _pdfBlockStream = new PdfBlockStream();
            DeleteNode(prmInput, prmDictionary, _pdfBlockStream, true);
            return _pdfBlockStream;
        }

        internal static void DeleteNode(System.IO.Stream prmInput, PdfCosDictionary prmDictionary, PdfStream prmOutput, bool prmSetPositionToZero)
        {
            // Reads four integer entries, with defaults of 0, 8, 1 and 1 when an entry is missing.
            int _predictor = prmDictionary.ChangeConnection(ClientSettings.CloneDirectory(455393), 0);
            int _bitsPerComponent = prmDictionary.ChangeConnection(ClientSettings.CloneDirectory(77020), 8);
            int _colors = prmDictionary.ChangeConnection(ClientSettings.CloneDirectory(451583), 1);
            int _columns = prmDictionary.ChangeConnection(ClientSettings.CloneDirectory(451788), 1);

            // The layout must be positive, and colors × bits × columns must stay within int after
            // adding 7, so the row-length sums below cannot overflow.
            bool _validLayout = _colors > 0 && _bitsPerComponent > 0 && _columns > 0 &&
                                (long)_colors * _bitsPerComponent <= (int.MaxValue - 7L) / _columns;

            // Example: 3 colors × 8 bits × 100 columns gives 3 bytes per pixel and a row of 300
            // bytes. One 1-bit color over 10 columns gives 1 byte per pixel and a row of 2 bytes.
            int _bytesPerPixel = _validLayout ? (_colors * _bitsPerComponent + 7) / 8 : 0;
            int _rowLength = _validLayout ? (_columns * _bitsPerComponent * _colors + 7) / 8 : 0;

            switch(_predictor)
            {
                // Predictor 0 copies the whole stream with WriteTo, which treats the input as a
                // PdfBlockStream.
                case 0:
                    (prmInput as PdfBlockStream).WriteTo(prmOutput);
                    break;

                // Predictor 1 copies the input as it is, from its current position to the end, in
                // 64 KB blocks.
                case 1:
                    byte[] _buffer = new byte[65536];
                    while(true)
                    {
                        int _count = prmInput.Read(_buffer, 0, _buffer.Length);
                        if(_count <= 0) break;
                        prmOutput.Write(_buffer, 0, _count);
                    }
                    break;

                // Predictor 2 is TIFF horizontal differencing. With an invalid layout nothing is
                // written, and the same holds for unlisted predictor values.
                case 2:
                    if(_validLayout)
                        DecodeTiffPredictor(prmInput, _rowLength, _columns, _colors, _bitsPerComponent, prmOutput);
                    break;

                // Values 10 to 15 all use the PNG decoder, because each row carries its own
                // filter-type byte.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    if(_validLayout)
                        DecodePngPredictor(prmInput, _rowLength, _bytesPerPixel, prmOutput);
                    break;
            }
            // Register passes false here, so the image stream keeps its write position for the
            // tail check.
            if(prmSetPositionToZero)
                prmOutput.Position = 0;
        }

        /// <summary>
        /// Undoes horizontal differencing for each color component, one row at a time. Each sample
        /// is added to the decoded value of the same component in the pixel to its left.
        /// </summary>
        static void DecodeTiffPredictor(System.IO.Stream prmInput, int prmRowLength, int prmColumns, int prmColors, int prmBitsPerComponent, PdfStream prmOutput)
        {
            byte[] _row = new byte[prmRowLength];
            byte[] _decodedRow = new byte[prmRowLength];
            // The array has at least 16 slots, but only the first prmColors are used.
            int[] _lastPixel = new int[Math.Max(16, prmColors)];
            int _pixelValue;
            int _pixelPosition, _colorComponent;

            for(_colorComponent = 0; _colorComponent < prmColors; _colorComponent++)
            {
                _lastPixel[_colorComponent] = 0;
            }

            while(true)//write a row for every turn
            {
                // Only complete rows are decoded. A shorter final read is dropped.
                if(prmInput.Read(_row, 0, _row.Length) < _row.Length)
                    break;

                // The decoded row must start at zero, because the 1-, 2- and 4-bit cases OR their
                // bits into place.
                Array.Clear(_decodedRow, 0, _decodedRow.Length);

                for(_pixelPosition = 0; _pixelPosition < prmColumns; _pixelPosition++)
                {
                    for(_colorComponent = 0; _colorComponent < prmColors; _colorComponent++)
                    {
                        int _cValue = 0; //color component value
                        int _pixelIndex = (_pixelPosition * prmColors) + _colorComponent;

                        switch(prmBitsPerComponent)
                        {
                            // Samples are packed high bits first. With 2 bits, sample index 5 sits
                            // in byte 1, shifted by (3-1) × 2 = 4.
                            case 1: _cValue = (_row[_pixelIndex >> 3] >> (7 - (_pixelIndex & 7))) & 1; break;
                            case 2: _cValue = (_row[_pixelIndex >> 2] >> ((3 - (_pixelIndex & 3)) << 1)) & 3; break;
                            case 4: _cValue = (_row[_pixelIndex >> 1] >> ((1 - (_pixelIndex & 1)) << 2)) & 15; break;
                            case 8: _cValue = _row[_pixelIndex]; break;
                            default: break;
                        }

                        // The sum wraps modulo 2^bits. Example with 8 bits: 10, 5, 250 decode to
                        // 10, 15, 9. A bit depth not listed here reads 0 and writes nothing, so it
                        // yields zero rows.
                        int _decodedValue = (_cValue + _lastPixel[_colorComponent]) % (1 << prmBitsPerComponent);

                        switch(prmBitsPerComponent)
                        {
                            case 1: _decodedRow[_pixelIndex >> 3] = (byte)(_decodedRow[_pixelIndex >> 3] | (_decodedValue << (7 - (_pixelIndex & 7)))); break;
                            case 2: _decodedRow[_pixelIndex >> 2] = (byte)(_decodedRow[_pixelIndex >> 2] | (_decodedValue << ((3 - (_pixelIndex & 3)) << 1))); break;
                            case 4: _decodedRow[_pixelIndex >> 1] = (byte)(_decodedRow[_pixelIndex >> 1] | (_decodedValue << ((1 - (_pixelIndex & 1)) << 2))); break;
                            case 8: _decodedRow[_pixelIndex] = (byte)_decodedValue; break;
                            default: break;
                        }

                        _lastPixel[_colorComponent] = _decodedValue;
                    }
                }

                prmOutput.Write(_decodedRow, 0, _decodedRow.Length);
                // The running values are cleared after each row, so every row starts from 0.
                Array.Clear(_lastPixel, 0, _lastPixel.Length);
            }
        }

        /// <summary>
        /// Undoes the PNG row filters. Each row is one filter-type byte followed by prmRowLength
        /// bytes. The previous row starts as all zeros.
        /// </summary>
        private static void DecodePngPredictor(Stream prmInput, int prmRowLength, int prmBytesPerPixel, PdfStream prmOutput)
        {
            byte[] _row = new byte[prmRowLength];
            byte[] _decodedRow = new byte[prmRowLength];
            byte[] _previousRow = new byte[prmRowLength];

            // The input is always read from its start, unlike predictor 1, which reads from the
            // current position.
            prmInput.Position = 0;
            int _filterType = 0;
            bool _goon = true;
            while(_goon)
            {
                // At the end of input this returns -1. That falls to the default branch, which
                // stops the loop without writing.
                _filterType = prmInput.ReadByte();
                int _count = prmInput.Read(_row, 0, prmRowLength);

                switch(_filterType)
                {
                    case 0:
                        Buffer.BlockCopy(_row, 0, _decodedRow, 0, prmRowLength);
                        Buffer.BlockCopy(_decodedRow, 0, _previousRow, 0, prmRowLength);
                        break;

                    // Type 1 adds the byte one pixel to the left. Example with 1 byte per pixel:
                    // 5, 3, 2 decode to 5, 8, 10.
                    case 1:
                        for(int _i = 0; _i < prmBytesPerPixel; _i++) _decodedRow[_i] = _row[_i];
                        for(int _i = prmBytesPerPixel; _i < prmRowLength; _i++)
                            _decodedRow[_i] = (byte)(_row[_i] + _decodedRow[_i - prmBytesPerPixel]);

                        Array.Copy(_decodedRow, _previousRow, prmRowLength);
                        break;

                    // Type 2 adds the byte above it. Example: a previous row of 1, 2, 3 with 1, 1,
                    // 1 gives 2, 3, 4.
                    case 2:
                        for(int _i = 0; _i < prmRowLength; _i++) _decodedRow[_i] = (byte)(_row[_i] + _previousRow[_i]);

                        Array.Copy(_decodedRow, _previousRow, prmRowLength);
                        break;

                    // Type 3 adds the floor of the average of left and above. In the first pixel,
                    // left counts as 0.
                    case 3:
                        for(int _i = 0; _i < prmBytesPerPixel; _i++) _decodedRow[_i] = (byte)(_row[_i] + (_previousRow[_i] >> 1));
                        for(int _i = prmBytesPerPixel; _i < prmRowLength; _i++)
                            _decodedRow[_i] = (byte)(_row[_i] + ((_decodedRow[_i - prmBytesPerPixel] + _previousRow[_i]) >> 1));

                        Array.Copy(_decodedRow, _previousRow, prmRowLength);
                        break;

                    // Type 4 adds the Paeth choice among left, above and upper-left. In the first
                    // pixel, left and upper-left count as 0.
                    case 4:
                        for(int _i = 0; _i < prmBytesPerPixel; _i++) _decodedRow[_i] = (byte)(_row[_i] + PaethPredictor(0, _previousRow[_i], 0));
                        for(int _i = prmBytesPerPixel; _i < prmRowLength; _i++)
                            _decodedRow[_i] = (byte)(_row[_i] + PaethPredictor(_decodedRow[_i - prmBytesPerPixel], _previousRow[_i], _previousRow[_i - prmBytesPerPixel]));

                        Array.Copy(_decodedRow, _previousRow, prmRowLength);
                        break;

                    default:
                        _goon = false;
                        break;
                }
                if(_filterType >= 0)
                    prmOutput.Write(_decodedRow, 0, prmRowLength);
                // A short row is still written once, and then the loop ends.
                if(_count < prmRowLength)//read finish
                    _goon = false;
            }
        }

        /// <summary>
        /// Decodes an Adam7-interlaced PNG image of 1 or 8 bits per component into prmOutput. All
        /// seven passes are unfiltered into a temporary stream first, and then each pass's pixels
        /// are scattered to their final places.
        /// </summary>
        internal static PdfBlockStream ResolveActivity(Stream prmInput, int prmWidth, int prmHeight, int prmBitsPerComponent, int prmBytesPerPixel, PdfBlockStream prmOutput)
        {
            int[] _passRowLength = new int[7];
            int[] _passRows = new int[7];
            // Each pass gets its pixels per row and its row count. Example: a 10×10 image gives
            // widths 2, 1, 3, 2, 5, 5, 10 and rows 2, 2, 1, 3, 2, 5, 5, which is 100 pixels in
            // all.
            _passRowLength[0] = (prmWidth + 7) / 8;
            _passRows[0] = (prmHeight + 7)/8;

            _passRowLength[1] = (prmWidth + 3)/ 8;
            _passRows[1] = (prmHeight +7 )/ 8;

            _passRowLength[2] = (prmWidth + 3) / 4;
            _passRows[2] = (prmHeight + 3)/ 8;

            _passRowLength[3] = (prmWidth + 1) / 4;
            _passRows[3] =  (prmHeight + 3)/ 4;

            _passRowLength[4] = (prmWidth + 1)/ 2;
            _passRows[4] =  (prmHeight + 1)/ 4;

            _passRowLength[5] = prmWidth / 2;
            _passRows[5] = (prmHeight + 1) / 2;
            
            _passRowLength[6] = prmWidth;
            _passRows[6] = prmHeight / 2;

            int _rowLength;
            PdfBlockStream _tempOutput = new PdfBlockStream();
            for(int _i = 0;_i< 7;_i++)
            {
                // One bit per component packs 8 pixels per byte. Eight bits use prmBytesPerPixel
                // bytes per pixel. Any other depth throws PngDecodeException.
                switch(prmBitsPerComponent)
                {
                    case 1:
                        _rowLength = (_passRowLength[_i] + 7) / 8;
                        break;
                    case 8:
                        _rowLength = _passRowLength[_i] * prmBytesPerPixel;
                        break;
                    default:
                        throw new MivaFen.Imaging.Png.PngDecodeException(ClientSettings.CloneDirectory(506847) + prmBitsPerComponent);
                }

                // New buffers are made for each pass, so each pass's first row is unfiltered
                // against a zero prior row.
                byte[] _row = new byte[_rowLength];
                byte[] _decodedRow = new byte[_rowLength];
                byte[] _priorRow = new byte[_rowLength];

                int _filterType = 0;

                // Every row is one filter-type byte followed by _rowLength bytes, the same layout
                // DecodePngPredictor reads.
                for(int _rowIdx = 0;_rowIdx < _passRows[_i];_rowIdx++)
                {
                    _filterType = prmInput.ReadByte();
                    int _count = prmInput.Read(_row, 0, _rowLength);

                    switch(_filterType)
                    {
                        case 0:
                            Buffer.BlockCopy(_row, 0, _decodedRow, 0, _rowLength);
                            Buffer.BlockCopy(_decodedRow, 0, _priorRow, 0, _rowLength);
                            break;

                        case 1:
                            for(int _j = 0; _j < prmBytesPerPixel; _j++) _decodedRow[_j] = _row[_j];
                            for(int _j = prmBytesPerPixel; _j < _rowLength; _j++)
                                _decodedRow[_j] = (byte)(_row[_j] + _decodedRow[_j - prmBytesPerPixel]);

                            Array.Copy(_decodedRow, _priorRow, _rowLength);
                            break;

                        case 2:
                            for(int _j = 0; _j < _rowLength; _j++) _decodedRow[_j] = (byte)(_row[_j] + _priorRow[_j]);

                            Array.Copy(_decodedRow, _priorRow, _rowLength);
                            break;

                        case 3:
                            for(int _j = 0; _j < prmBytesPerPixel; _j++) _decodedRow[_j] = (byte)(_row[_j] + (_priorRow[_j] >> 1));
                            for(int _j = prmBytesPerPixel; _j < _rowLength; _j++)
                                _decodedRow[_j] = (byte)(_row[_j] + ((_decodedRow[_j - prmBytesPerPixel] + _priorRow[_j]) >> 1));

                            Array.Copy(_decodedRow, _priorRow, _rowLength);
                            break;

                        case 4:
                            for(int _j = 0; _j < prmBytesPerPixel; _j++) _decodedRow[_j] = (byte)(_row[_j] + PaethPredictor(0, _priorRow[_j], 0));
                            for(int _j = prmBytesPerPixel; _j < _rowLength; _j++)
                                _decodedRow[_j] = (byte)(_row[_j] + PaethPredictor(_decodedRow[_j - prmBytesPerPixel], _priorRow[_j], _priorRow[_j - prmBytesPerPixel]));

                            Array.Copy(_decodedRow, _priorRow, _rowLength);
                            break;
                    }
                    // Each decoded row is appended to the temporary stream in pass order. The
                    // scatter step below reads them back in that same order.
                    _tempOutput.Write(_decodedRow, 0, _rowLength);
                }
            }
            _tempOutput.Position = 0;

            switch(prmBitsPerComponent)
            {
                case 1:
                    _rowLength = (prmWidth + 7) / 8;
                    // The output is sized to the full packed image before the pass helpers OR bits
                    // into it. Each helper reads only its own rows from the shared temporary
                    // stream, so their order matters.
                    prmOutput.SetLength(_rowLength * prmHeight);

                    DeinterlacePass1(prmOutput, _tempOutput, _passRows[0], _passRowLength[0], _rowLength);
                    DeinterlacePass2(prmOutput, _tempOutput, _passRows[1], _passRowLength[1], _rowLength);
                    DeinterlacePass3(prmOutput, _tempOutput, _passRows[2], _passRowLength[2], _rowLength);
                    DeinterlacePass4(prmOutput, _tempOutput, _passRows[3], _passRowLength[3], _rowLength);
                    DeinterlacePass5(prmOutput, _tempOutput, _passRows[4], _passRowLength[4], _rowLength);
                    DeinterlacePass6(prmOutput, _tempOutput, _passRows[5], _passRowLength[5], _rowLength);
                    DeinterlacePass7(prmOutput, _tempOutput, _passRows[6], _passRowLength[6], _rowLength);
                    break;

                case 8:
                    // The output is sized to width × height × bytes per pixel, and each source
                    // pixel is written to its final place.
                    prmOutput.SetLength(prmWidth * prmHeight * prmBytesPerPixel);//8 bits pre sample

                    byte[] _buffer = new byte[prmBytesPerPixel];
                    int _x = 0, _y = 0;
                    //8 bits per sample

                    for(int _i = 0;_i < 7;_i++)
                    {
                        for(int _j = 0;_j < _passRows[_i];_j++)
                        {
                            for(int _k = 0;_k < _passRowLength[_i];_k++)
                            {
                                int _bytesRead = _tempOutput.Read(_buffer, 0, _buffer.Length);

                                switch(_i)
                                {
                                    // Gives each pass its column and row offsets and steps.
                                    // Example: in the fourth pass, k = 1 and j = 2 give x = 6 and
                                    // y = 8.
                                    case 0: _x = 8*_k; _y = 8*_j; break;
                                    case 1: _x = 8*_k + 4; _y = 8*_j; break;
                                    case 2: _x = 4*_k; _y = 8*_j +4; break;
                                    case 3: _x = 4*_k + 2; _y = 4*_j; break;
                                    case 4: _x = 2*_k; _y = 4*_j + 2; break;
                                    case 5: _x = 2*_k + 1; _y = 2*_j; break;
                                    case 6: _x = _k; _y = 2*_j + 1; break;
                                }

                                // The write position is the pixel's byte offset in the row-major
                                // output, (y × width + x) × bytes per pixel.
                                prmOutput.Position = (_y * prmWidth + _x) * prmBytesPerPixel;
                                prmOutput.Write(_buffer, 0, _buffer.Length);
                            }
                        }
                    }
                    break;
            }
            return prmOutput;
        }

        /// <summary>
        /// Returns whichever of left (prmA), above (prmB) or upper-left (prmC) is nearest to left +
        /// above - upper-left, with ties going to left, then above. Example: 10, 20, 15 gives
        /// distances 5, 5 and 0, so it returns 15.
        /// </summary>
        private static int PaethPredictor(int prmA, int prmB, int prmC)
        {
            int _p = prmB - prmC;
            int _pa = prmA - prmC;
            int _pc = _p + _pa;
            int _a = _p < 0 ? -_p : _p;
            int _b = _pa < 0 ? -_pa : _pa;
            int _c = _pc < 0 ? -_pc : _pc;

            if(_a <= _b && _a <= _c)
                return prmA;
            
            if(_b <= _c)
                return prmB;
            
            return prmC;
        }

        /// <summary>
        /// Scatters the 1-bit first pass. Source pixel k of a row goes to column 8k of row 8r,
        /// which is bit 7 of byte k. Bits are ORed into the output, so pixels that were already set
        /// stay set.
        /// </summary>
        private static void DeinterlacePass1(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                for(int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    int _in = prmSrcStm.ReadByte();
                    int _ic = Math.Min(8,prmSrcCols - _sc); 
                    int _out;
                    int _dstIdx,_srcIdx, _pixel;
                    _dstIdx = _sc;
                    _srcIdx = 8*_sr;
                    while(_ic > 0)
                    {
                        _pixel =_in & 0x80;
                        // _srcIdx is the output row and _dstIdx the output byte. One pixel per
                        // output byte means _dstIdx advances once per bit.
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        // Peek reads the current byte for the OR, then WriteByte writes it back at
                        // the same place.
                        _out = prmDstStm.Peek();
                        _out |= _pixel;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                        _in <<= 1;
                        _ic--;
                    }
                }
            } 
        }

        /// <summary>
        /// Scatters the second pass. Pixel k goes to column 8k + 4 of row 8r, which is bit 3 (0x08)
        /// of byte k.
        /// </summary>
        private static void DeinterlacePass2(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                for(int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    int _in = prmSrcStm.ReadByte();
                    int _ic = Math.Min(8,prmSrcCols - _sc);
                    int _out;
                    int _dstIdx,_srcIdx, _pixel;
                    _dstIdx = _sc;
                    _srcIdx = 8*_sr;
                    while(_ic > 0)
                    {
                        _pixel =(_in & 0x80) >> 4;
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _out |= _pixel;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                        _in <<= 1;
                        _ic--;
                    }
                }
            } 
        }

        /// <summary>
        /// Scatters the third pass. Pixels go to columns 4k of row 8r + 4, two per output byte, in
        /// bits 7 and 3.
        /// </summary>
        private static void DeinterlacePass3(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                int _dstIdx = 0;
                int _srcIdx = 4 + 8*_sr;
                for(int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    int _in = prmSrcStm.ReadByte();
                    int _ic = Math.Min(8,prmSrcCols - _sc); 
                    int _out;
                    int _pixel;
                    //two pixels at a time
                    int _n = _ic/2;
                    // Each pair of source pixels fills one output byte, and _dstIdx runs on across
                    // source bytes within the row.
                    for(int _i = 0;_i < _n;_i++)
                    {
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _pixel =_in & 0x80;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 4;
                        _out |= _pixel;
                        _in <<= 1;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                    }
                    _ic -= _n*2;
                    // An odd pixel left over at the row's end sets only bit 7 of the next byte.
                    if(_ic > 0)
                    {
                        _pixel =_in & 0x80;
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _out |= _pixel;
                        prmDstStm.WriteByte((byte)_out);
                    }
                }
            } 
        }

        /// <summary>
        /// Scatters the fourth pass. Pixels go to columns 4k + 2 of row 4r, two per byte, in bits 5
        /// and 1.
        /// </summary>
        private static void DeinterlacePass4(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                int _dstIdx = 0;
                int _srcIdx = 4*_sr;
                for (int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    int _in = prmSrcStm.ReadByte();
                    int _ic = Math.Min(8,prmSrcCols - _sc);
                    int _out;
                    int _pixel;
                    //two pixels at a time
                    int _n = _ic/2;
                    for(int _i = 0;_i < _n;_i++)
                    {
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _pixel =(_in & 0x80) >> 2;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 6;
                        _out |= _pixel;
                        _in <<= 1;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                    }
                    _ic -= _n*2;
                    if(_ic > 0)
                    {
                        _pixel =(_in & 0x80) >> 2;
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _out |= _pixel;
                        prmDstStm.WriteByte((byte)_out);
                    }
                }
            } 
        }

        /// <summary>
        /// Scatters the fifth pass. Pixels go to columns 2k of row 4r + 2, four per byte, in bits
        /// 7, 5, 3 and 1.
        /// </summary>
        private static void DeinterlacePass5(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            int _dstIdx,_srcIdx,_out,_in,_pixel,_ic;
            int[] _ppr = new int[]{0,2,4};//pixels right shift position per stride
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                _dstIdx = 0;
                _srcIdx = 2 + 4*_sr;
                int _p = 0;
                for(int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    _in = prmSrcStm.ReadByte();
                   _ic = Math.Min(8,prmSrcCols - _sc);
                    //four pixels at a time
                    int _n = _ic/4;
                    for(int _i = 0;_i < _n;_i++)
                    {
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _pixel =_in & 0x80;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 2;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 4;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 6;
                        _out |= _pixel;
                        _in <<= 1;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                    }
                    _ic -= _n*4;
                    // Up to three leftover pixels can only occur in a row's last source byte, so
                    // _p needs resetting only per row. With no leftovers, the byte is read and
                    // written back unchanged.
                    prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                    _out = prmDstStm.Peek();
                    while(_ic > 0)
                    { 
                        _pixel =(_in & 0x80) >> _ppr[_p];
                        _out |= _pixel;
                        _in <<= 1;
                        _p++;
                        _ic--;
                    }
                    prmDstStm.WriteByte((byte)_out);
                }
            } 
        }

        /// <summary>
        /// Scatters the sixth pass. Pixels go to columns 2k + 1 of row 2r, four per byte, in bits
        /// 6, 4, 2 and 0.
        /// </summary>
        private static void DeinterlacePass6(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            int _dstIdx,_srcIdx,_out,_in,_pixel,_ic;
            int[] _ppr = new int[]{1,3,5};//pixels right shift position per stride
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                _dstIdx = 0;
                _srcIdx = 2*_sr;
                int _p = 0;
                for(int _sc = 0;_sc < prmSrcCols;_sc += 8)
                {
                    _in = prmSrcStm.ReadByte();
                    _ic = Math.Min(8,prmSrcCols - _sc);  
                    //four pixels at a time
                    int _n = _ic/4;
                    for(int _i = 0;_i < _n;_i++)
                    {
                        prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                        _out = prmDstStm.Peek();
                        _pixel =(_in & 0x80) >> 1;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 3;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 5;
                        _out |= _pixel;
                        _in <<= 1;
                        _pixel = (_in & 0x80) >> 7;
                        _out |= _pixel;
                        _in <<= 1;
                        prmDstStm.WriteByte((byte)_out);
                        _dstIdx++;
                    }
                    _ic -= _n*4;
                    prmDstStm.Position = _srcIdx*prmDstRowLen + _dstIdx;
                    _out = prmDstStm.Peek();
                    while(_ic > 0)
                    {                               
                        _pixel =(_in & 0x80) >> _ppr[_p];
                        _out |= _pixel;
                        _in <<= 1;
                        _p++;
                        _ic--;
                    }
                    prmDstStm.WriteByte((byte)_out);
                }
            } 
        }

        /// <summary>
        /// The seventh pass holds complete rows, so each one is copied whole into row 2r + 1
        /// without any bit merging.
        /// </summary>
        private static void DeinterlacePass7(PdfStream prmDstStm, PdfStream prmSrcStm, int prmSrcRows, int prmSrcCols, int prmDstRowLen)
        {
            int _srcIdx;
            byte[] _row = new byte[prmDstRowLen];
           
            for(int _sr = 0;_sr < prmSrcRows;_sr++)
            {
                _srcIdx = 2*_sr + 1;
                prmSrcStm.Read(_row, 0, prmDstRowLen);
                prmDstStm.Position = _srcIdx*prmDstRowLen;
                prmDstStm.Write(_row, 0, prmDstRowLen);
            }
        }
        #endregion
    }
}
