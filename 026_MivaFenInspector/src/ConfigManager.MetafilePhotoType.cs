/*
 * Splits a byte stream into tokens. ExitAssistant reads one byte at a time and skips runs through
 * ReplaceComponent and AttachDrive. It then either returns a kind for a short token or passes the
 * stream to one of four readers: ToggleDatabase, EditConfig, RemoveProcess or DisposeMethod. Each
 * reader copies or decodes the token's bytes into the caller's buffer, and the generic EditConfig
 * path has RebuildAddin compare the collected bytes against fixed sequences to choose a more
 * specific kind. The stream position is the only state the methods share, so each call continues
 * where the previous one stopped. Every comparison value, count start, Seek argument and result
 * kind comes from PaneManagerContextEditor.SaveLine.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// Wraps one stream and reads tokens from it. The instance methods advance the same stream, so
    /// one instance should serve one reader at a time, with calls made in sequence. The static
    /// helpers touch no stream and can be used alone.
    /// </summary>
    internal class ConfigToken
    {
        /// <summary>
        /// The source of every byte. ReadByte advances it, and Seek repositions it when a reader
        /// meets a byte that does not belong to its token.
        /// </summary>
        private TeltanexManager stream;

        /// <summary>
        /// The stream is stored without a check. Every instance method calls ReadByte on it, so a
        /// null stream fails on the first read and not here.
        /// </summary>
        internal ConfigToken(TeltanexManager stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Classifies a value with comparisons only, with no stream and no state. The value is true
        /// at once when it lies in either of two inclusive ranges whose bounds come from SaveLine.
        /// Other values go through the nested conditional below.
        /// </summary>
        internal static bool NavigateXmlFile(int value)
        {
            int result;

            // Both range tests are inclusive at each end, so a value equal to a bound counts as
            // inside.
            if ((value >= PaneManagerContextEditor.SaveLine(1801736) && value <= PaneManagerContextEditor.SaveLine(1801740)) ||
                (value >= PaneManagerContextEditor.SaveLine(1801744) && value <= PaneManagerContextEditor.SaveLine(1801748)))
            {
                result = PaneManagerContextEditor.SaveLine(1801768);
            }
            else
            {
                // A value below the lower bound takes the fixed SaveLine(1801764). At or above
                // that bound, the flag "value is above the upper bound" is compared with
                // SaveLine(1801760), and a match gives 1 and a mismatch gives 0.
                result = value < PaneManagerContextEditor.SaveLine(1801752)
                    ? PaneManagerContextEditor.SaveLine(1801764)
                    : (value > PaneManagerContextEditor.SaveLine(1801756) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1801760) ? 1 : 0;
            }

            // Any nonzero result means true. This includes the fixed value picked for low inputs,
            // so that value alone decides the answer for them.
            return result != 0;
        }

        /// <summary>
        /// Converts one input value into a number by finding the range that holds it and
        /// subtracting that range's base. The second and third ranges also add an offset.
        /// DisposeMethod calls this unqualified to turn each accepted byte into the number it
        /// combines. It is a separate method from PaneManagerContextEditor.SaveLine, which supplies
        /// every bound and offset used here.
        /// </summary>
        internal static int SaveLine(int value)
        {
            // The three range tests use the same shape as the else branch of NavigateXmlFile. They
            // run in order and the first that holds returns, so a value inside two ranges gets the
            // result of the earlier one.
            if ((value < PaneManagerContextEditor.SaveLine(1801772)
                ? PaneManagerContextEditor.SaveLine(1801784)
                : (value > PaneManagerContextEditor.SaveLine(1801776) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1801780) ? 1 : 0) != 0)
            {
                return value - PaneManagerContextEditor.SaveLine(1801788);
            }
            else if ((value < PaneManagerContextEditor.SaveLine(1801792)
                ? PaneManagerContextEditor.SaveLine(1801804)
                : (value > PaneManagerContextEditor.SaveLine(1801796) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1801800) ? 1 : 0) != 0)
            {
                // For a value v in this range the result is v minus the base plus the offset. For
                // example, v two above the base returns the offset plus 2.
                return value - PaneManagerContextEditor.SaveLine(1801808) + PaneManagerContextEditor.SaveLine(1801812);
            }
            else if ((value < PaneManagerContextEditor.SaveLine(1801816)
                ? PaneManagerContextEditor.SaveLine(1801828)
                : (value > PaneManagerContextEditor.SaveLine(1801820) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1801824) ? 1 : 0) != 0)
            {
                return value - PaneManagerContextEditor.SaveLine(1801832) + PaneManagerContextEditor.SaveLine(1801836);
            }

            // A value that no range accepts gets this fixed fallback. DisposeMethod only calls
            // this for bytes it has already taken as digits, so the fallback appears there only if
            // its digit test and these ranges disagree.
            return PaneManagerContextEditor.SaveLine(1801840);
        }

        /// <summary>
        /// Chooses a specific kind for the first length bytes of buffer by comparing them with
        /// fixed byte sequences. The byte at one fixed index picks which candidate sequences are
        /// tried. Each candidate is matched only when length equals that candidate's exact length.
        /// The method only reads buffer. ExitAssistant calls it after EditConfig has filled the
        /// buffer, and passes EditConfig's count as length.
        /// </summary>
        internal static ConfigInvoker RebuildAddin(byte[] buffer, int length)
        {
            // A length at or below this threshold skips every comparison and gets the default kind
            // at the end. The threshold also comes before the first index into buffer.
            if (length > PaneManagerContextEditor.SaveLine(1801844))
            {
                // The dispatch byte. Its value picks one group of candidates, so a sequence is
                // never compared unless its dispatch byte matches.
                int first = buffer[PaneManagerContextEditor.SaveLine(1801848)];

                // The dispatch byte is tested against one bound first. Values at or below it go to
                // the two-value checks, one value above it has its own candidate, and the rest go
                // to the offset switch further down.
                if (first <= PaneManagerContextEditor.SaveLine(1801852))
                {
                    if (first == PaneManagerContextEditor.SaveLine(1801856))
                    {
                        // When length differs from the expected value, the fixed SaveLine(1801888)
                        // decides. When it matches, one byte comparison decides whether this kind
                        // is returned.
                        if ((length != PaneManagerContextEditor.SaveLine(1801876)
                            ? PaneManagerContextEditor.SaveLine(1801888)
                            : buffer[PaneManagerContextEditor.SaveLine(1801880)] == PaneManagerContextEditor.SaveLine(1801884) ? 1 : 0) != 0)
                        {
                            return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1801892);
                        }
                    }
                    else if (first == PaneManagerContextEditor.SaveLine(1801860))
                    {
                        // Every candidate below uses the same shape. The length test comes first
                        // in the && chain, so the byte reads run only once the length matches. If
                        // any test in the chain fails, the fixed SaveLine(1802192) decides the
                        // outcome. If all pass, a final byte comparison decides it. A nonzero
                        // outcome returns the candidate's kind.
                        if ((!(length == PaneManagerContextEditor.SaveLine(1802140) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802144)] == PaneManagerContextEditor.SaveLine(1802148) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802152)] == PaneManagerContextEditor.SaveLine(1802156) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802160)] == PaneManagerContextEditor.SaveLine(1802164) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802168)] == PaneManagerContextEditor.SaveLine(1802172) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802176)] == PaneManagerContextEditor.SaveLine(1802180))
                            ? PaneManagerContextEditor.SaveLine(1802192)
                            : buffer[PaneManagerContextEditor.SaveLine(1802184)] == PaneManagerContextEditor.SaveLine(1802188) ? 1 : 0) != 0)
                        {
                            return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802196);
                        }

                        // The second candidate for the same dispatch byte is tried only when the
                        // first one did not return. A buffer that matches neither falls through to
                        // the default kind.
                        if ((!(length == PaneManagerContextEditor.SaveLine(1802200) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802204)] == PaneManagerContextEditor.SaveLine(1802208) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802212)] == PaneManagerContextEditor.SaveLine(1802216) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802220)] == PaneManagerContextEditor.SaveLine(1802224) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802228)] == PaneManagerContextEditor.SaveLine(1802232) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802236)] == PaneManagerContextEditor.SaveLine(1802240) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802244)] == PaneManagerContextEditor.SaveLine(1802248) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802252)] == PaneManagerContextEditor.SaveLine(1802256) &&
                                buffer[PaneManagerContextEditor.SaveLine(1802260)] == PaneManagerContextEditor.SaveLine(1802264))
                            ? PaneManagerContextEditor.SaveLine(1802276)
                            : buffer[PaneManagerContextEditor.SaveLine(1802268)] == PaneManagerContextEditor.SaveLine(1802272) ? 1 : 0) != 0)
                        {
                            return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802280);
                        }
                    }
                }
                else if (first == PaneManagerContextEditor.SaveLine(1801864))
                {
                    if ((!(length == PaneManagerContextEditor.SaveLine(1802008) &&
                            buffer[PaneManagerContextEditor.SaveLine(1802012)] == PaneManagerContextEditor.SaveLine(1802016) &&
                            buffer[PaneManagerContextEditor.SaveLine(1802020)] == PaneManagerContextEditor.SaveLine(1802024) &&
                            buffer[PaneManagerContextEditor.SaveLine(1802028)] == PaneManagerContextEditor.SaveLine(1802032) &&
                            buffer[PaneManagerContextEditor.SaveLine(1802036)] == PaneManagerContextEditor.SaveLine(1802040))
                        ? PaneManagerContextEditor.SaveLine(1802052)
                        : buffer[PaneManagerContextEditor.SaveLine(1802044)] == PaneManagerContextEditor.SaveLine(1802048) ? 1 : 0) != 0)
                    {
                        return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802056);
                    }
                }
                else
                {
                    // Switches on the dispatch byte's offset from a base. Offsets 0, 1, 5 and 6
                    // have candidates, and offsets 2 to 4 have none. An offset outside 0 to 6,
                    // including a negative one, goes to default, which checks one more specific
                    // dispatch value.
                    switch (first - PaneManagerContextEditor.SaveLine(1801868))
                    {
                        case 0:
                            if ((!(length == PaneManagerContextEditor.SaveLine(1802060) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802064)] == PaneManagerContextEditor.SaveLine(1802068) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802072)] == PaneManagerContextEditor.SaveLine(1802076) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802080)] == PaneManagerContextEditor.SaveLine(1802084))
                                ? PaneManagerContextEditor.SaveLine(1802096)
                                : buffer[PaneManagerContextEditor.SaveLine(1802088)] == PaneManagerContextEditor.SaveLine(1802092) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802100);
                            }
                            break;

                        case 1:
                            if ((!(length == PaneManagerContextEditor.SaveLine(1802104) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802108)] == PaneManagerContextEditor.SaveLine(1802112) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802116)] == PaneManagerContextEditor.SaveLine(1802120))
                                ? PaneManagerContextEditor.SaveLine(1802132)
                                : buffer[PaneManagerContextEditor.SaveLine(1802124)] == PaneManagerContextEditor.SaveLine(1802128) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802136);
                            }
                            break;

                        case 2:
                        case 3:
                        case 4:
                            // These offsets have no candidate sequence, so the buffer gets the
                            // default kind.
                            break;

                        case 5:
                            if ((!(length == PaneManagerContextEditor.SaveLine(1802284) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802288)] == PaneManagerContextEditor.SaveLine(1802292) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802296)] == PaneManagerContextEditor.SaveLine(1802300) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802304)] == PaneManagerContextEditor.SaveLine(1802308) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802312)] == PaneManagerContextEditor.SaveLine(1802316) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802320)] == PaneManagerContextEditor.SaveLine(1802324))
                                ? PaneManagerContextEditor.SaveLine(1802336)
                                : buffer[PaneManagerContextEditor.SaveLine(1802328)] == PaneManagerContextEditor.SaveLine(1802332) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802340);
                            }

                            if ((!(length == PaneManagerContextEditor.SaveLine(1802344) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802348)] == PaneManagerContextEditor.SaveLine(1802352) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802356)] == PaneManagerContextEditor.SaveLine(1802360) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802364)] == PaneManagerContextEditor.SaveLine(1802368) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802372)] == PaneManagerContextEditor.SaveLine(1802376) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802380)] == PaneManagerContextEditor.SaveLine(1802384) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802388)] == PaneManagerContextEditor.SaveLine(1802392) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802396)] == PaneManagerContextEditor.SaveLine(1802400) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1802404)] == PaneManagerContextEditor.SaveLine(1802408))
                                ? PaneManagerContextEditor.SaveLine(1802420)
                                : buffer[PaneManagerContextEditor.SaveLine(1802412)] == PaneManagerContextEditor.SaveLine(1802416) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802424);
                            }
                            break;

                        case 6:
                            if ((!(length == PaneManagerContextEditor.SaveLine(1801896) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801900)] == PaneManagerContextEditor.SaveLine(1801904) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801908)] == PaneManagerContextEditor.SaveLine(1801912) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801916)] == PaneManagerContextEditor.SaveLine(1801920))
                                ? PaneManagerContextEditor.SaveLine(1801932)
                                : buffer[PaneManagerContextEditor.SaveLine(1801924)] == PaneManagerContextEditor.SaveLine(1801928) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1801936);
                            }

                            if ((!(length == PaneManagerContextEditor.SaveLine(1801940) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801944)] == PaneManagerContextEditor.SaveLine(1801948) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801952)] == PaneManagerContextEditor.SaveLine(1801956) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801960)] == PaneManagerContextEditor.SaveLine(1801964) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801968)] == PaneManagerContextEditor.SaveLine(1801972) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801976)] == PaneManagerContextEditor.SaveLine(1801980) &&
                                    buffer[PaneManagerContextEditor.SaveLine(1801984)] == PaneManagerContextEditor.SaveLine(1801988))
                                ? PaneManagerContextEditor.SaveLine(1802000)
                                : buffer[PaneManagerContextEditor.SaveLine(1801992)] == PaneManagerContextEditor.SaveLine(1801996) ? 1 : 0) != 0)
                            {
                                return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802004);
                            }
                            break;

                        default:
                            // Only one dispatch value outside the switch's offsets has a
                            // candidate. Any other value gets the default kind.
                            if (first == PaneManagerContextEditor.SaveLine(1801872))
                            {
                                if ((!(length == PaneManagerContextEditor.SaveLine(1802428) &&
                                        buffer[PaneManagerContextEditor.SaveLine(1802432)] == PaneManagerContextEditor.SaveLine(1802436) &&
                                        buffer[PaneManagerContextEditor.SaveLine(1802440)] == PaneManagerContextEditor.SaveLine(1802444) &&
                                        buffer[PaneManagerContextEditor.SaveLine(1802448)] == PaneManagerContextEditor.SaveLine(1802452))
                                    ? PaneManagerContextEditor.SaveLine(1802464)
                                    : buffer[PaneManagerContextEditor.SaveLine(1802456)] == PaneManagerContextEditor.SaveLine(1802460) ? 1 : 0) != 0)
                                {
                                    return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802468);
                                }
                            }
                            break;
                    }
                }
            }

            // The result for every buffer that is too short or matches no candidate. ExitAssistant
            // returns this as the kind of a generic token.
            return (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802472);
        }

        /// <summary>
        /// Consumes a run of bytes for as long as VectorAttribute.RebuildAddin accepts them.
        /// Because the loop is do-while, at least one byte is always read, even when that first
        /// byte is rejected. ExitAssistant calls this and then reads the next byte itself.
        /// </summary>
        internal void ReplaceComponent()
        {
            int value;

            do
            {
                value = this.stream.ReadByte();
            }
            while (VectorAttribute.RebuildAddin(value));

            // After the loop, value holds the byte that ended the run. When its comparison with
            // SaveLine(1802476) matches SaveLine(1802480), the stream is repositioned with the
            // configured offset and origin before returning. Otherwise that byte stays consumed.
            if ((value == PaneManagerContextEditor.SaveLine(1802476) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1802480))
            {
                this.stream.Seek(PaneManagerContextEditor.SaveLine(1802484), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1802488));
            }
        }

        /// <summary>
        /// Consumes bytes until one of them drives repeat to zero. It never calls Seek, so the byte
        /// that ends the loop stays consumed, and ExitAssistant continues with the byte after it.
        /// </summary>
        internal void AttachDrive()
        {
            int repeat;

            do
            {
                int value = this.stream.ReadByte();

                // Either of two specific bytes sets repeat to the fixed SaveLine(1802508). Any
                // other byte sets repeat to 1 or 0, depending on whether its equality with a third
                // value matches SaveLine(1802504).
                repeat = !(value != PaneManagerContextEditor.SaveLine(1802492) && value != PaneManagerContextEditor.SaveLine(1802496))
                    ? PaneManagerContextEditor.SaveLine(1802508)
                    : (value == PaneManagerContextEditor.SaveLine(1802500) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1802504) ? 1 : 0;
            }
            while (repeat != 0);
        }

        /// <summary>
        /// Reads a token in up to three stages: one leading byte, an optional body, and an optional
        /// trailer. Each accepted byte is stored at count, and the method returns the final count.
        /// The leading byte's offset decides which stages run. A case-3 byte in the body moves on
        /// to the trailer, sets kind and ends the body. ExitAssistant calls this after
        /// repositioning the stream, and returns its count and kind unchanged.
        /// </summary>
        internal int ToggleDatabase(byte[] buffer, out ConfigInvoker kind)
        {
            // count starts at a configured value, so the return is that start plus the number of
            // bytes stored. kind, readTrailer and readBody also start from configured values, and
            // the first byte may override them.
            int count = PaneManagerContextEditor.SaveLine(1802512);
            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802516);
            bool readTrailer = PaneManagerContextEditor.SaveLine(1802520) != 0;
            bool readBody = PaneManagerContextEditor.SaveLine(1802524) != 0;

            int value = this.stream.ReadByte();

            // When the leading byte equals this value, nothing is stored and both stage flags keep
            // their starting values.
            if (value != PaneManagerContextEditor.SaveLine(1802528))
            {
                // The leading byte's offset from a base selects its role. An offset outside the
                // listed cases, including a negative one, is not part of this token and goes to
                // default.
                switch (value - PaneManagerContextEditor.SaveLine(1802532))
                {
                    // A leading byte at offset 3 is stored and goes straight to the trailer stage.
                    // readBody keeps its starting value here.
                    case 3:
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1802536);
                        kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802540);
                        readTrailer = PaneManagerContextEditor.SaveLine(1802544) != 0;
                        break;

                    // These offsets start a body. The byte is stored, and readBody decides whether
                    // the loop below runs.
                    case 0:
                    case 2:
                    case 5:
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                    case 11:
                    case 12:
                    case 13:
                    case 14:
                        // The leading byte is written without comparing count to buffer.Length.
                        // The buffer must have room at the starting count, or this write throws
                        // IndexOutOfRangeException.
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1802548);
                        readBody = PaneManagerContextEditor.SaveLine(1802552) != 0;
                        break;

                    default:
                        // A leading byte that fits no case is not stored. The stream is
                        // repositioned with the configured arguments, and count stays at its start
                        // unless a later stage stores bytes.
                        this.stream.Seek(PaneManagerContextEditor.SaveLine(1802556), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1802560));
                        break;
                }
            }

            if (readBody)
            {
                bool stop = PaneManagerContextEditor.SaveLine(1802564) != 0;

                // The body stops when buffer is full, when the end value arrives, or when a byte
                // fits no case. When it stops because the buffer is full, no further byte is read.
                while (count < buffer.Length)
                {
                    value = this.stream.ReadByte();

                    if (value != PaneManagerContextEditor.SaveLine(1802568))
                    {
                        switch (value - PaneManagerContextEditor.SaveLine(1802572))
                        {
                            // A second offset-3 byte inside the body is stored, sets kind,
                            // switches to the trailer stage and ends the body.
                            case 3:
                                buffer[count] = (byte)value;
                                count += PaneManagerContextEditor.SaveLine(1802576);
                                kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1802580);
                                readTrailer = PaneManagerContextEditor.SaveLine(1802584) != 0;
                                stop = PaneManagerContextEditor.SaveLine(1802588) != 0;
                                break;

                            // Offsets 0 and 2 and offsets 5 to 14 get the same action here: the
                            // byte is stored and reading continues.
                            case 0:
                            case 2:
                                buffer[count] = (byte)value;
                                count += PaneManagerContextEditor.SaveLine(1802592);
                                break;

                            case 5:
                            case 6:
                            case 7:
                            case 8:
                            case 9:
                            case 10:
                            case 11:
                            case 12:
                            case 13:
                            case 14:
                                buffer[count] = (byte)value;
                                count += PaneManagerContextEditor.SaveLine(1802596);
                                break;

                            default:
                                // A byte that fits no body case is not stored. The stream is
                                // repositioned and the body ends. readTrailer keeps whatever value
                                // it already had.
                                this.stream.Seek(PaneManagerContextEditor.SaveLine(1802600), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1802604));
                                stop = PaneManagerContextEditor.SaveLine(1802608) != 0;
                                break;
                        }
                    }
                    else
                    {
                        // The end value stops the body without being stored.
                        stop = PaneManagerContextEditor.SaveLine(1802612) != 0;
                    }

                    if (stop)
                    {
                        break;
                    }
                }
            }

            if (readTrailer)
            {
                bool stop = PaneManagerContextEditor.SaveLine(1802616) != 0;

                // The trailer is bounded by buffer.Length in the same way as the body, and it also
                // reads until a stop byte arrives.
                while (count < buffer.Length)
                {
                    value = this.stream.ReadByte();

                    if (value != PaneManagerContextEditor.SaveLine(1802620))
                    {
                        // A byte equal to SaveLine(1802624) is read and dropped here. It is
                        // neither stored nor a reason to stop, so the trailer goes on past it.
                        if (value != PaneManagerContextEditor.SaveLine(1802624))
                        {
                            // Only bytes inside this inclusive range are stored in the trailer.
                            // For example, a byte equal to the range start plus its width is still
                            // accepted.
                            if (value >= PaneManagerContextEditor.SaveLine(1802628) &&
                                value <= PaneManagerContextEditor.SaveLine(1802628) + PaneManagerContextEditor.SaveLine(1802632))
                            {
                                buffer[count] = (byte)value;
                                count += PaneManagerContextEditor.SaveLine(1802636);
                            }
                            else
                            {
                                // Any other byte ends the trailer, after the stream is
                                // repositioned, and the byte is not stored.
                                this.stream.Seek(PaneManagerContextEditor.SaveLine(1802640), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1802644));
                                stop = PaneManagerContextEditor.SaveLine(1802648) != 0;
                            }
                        }
                    }
                    else
                    {
                        stop = PaneManagerContextEditor.SaveLine(1802652) != 0;
                    }

                    if (stop)
                    {
                        break;
                    }
                }
            }

            // Bytes beyond count in buffer are left as they were, so callers must use only the
            // first count bytes.
            return count;
        }

        /// <summary>
        /// Copies a token into buffer. Ordinary bytes are copied as read. An escape byte is
        /// followed by up to two more bytes, and they either combine into one decoded byte or are
        /// written out literally with a prefix. The copy stops at an end value, at a byte that does
        /// not belong to the token (after a Seek), or when buffer is full. The method returns the
        /// final count, and ExitAssistant passes that count to RebuildAddin.
        /// </summary>
        internal int EditConfig(byte[] buffer)
        {
            int count = PaneManagerContextEditor.SaveLine(1802656);
            bool stop = PaneManagerContextEditor.SaveLine(1802660) != 0;

            // The bound is checked at the top of each pass. An escape pass can write up to three
            // bytes, so each byte after the first is written only while buffer has room.
            while (count < buffer.Length)
            {
                int value = this.stream.ReadByte();
                bool isEnd = false;
                bool isSkipped = false;
                bool isEscape = false;

                // A nested ladder of bounds sorts each byte into end, skipped, escape or ordinary.
                // Any byte that no test flags stays ordinary and is copied.
                if (value <= PaneManagerContextEditor.SaveLine(1802664))
                {
                    if (value <= PaneManagerContextEditor.SaveLine(1802668))
                    {
                        if (value == PaneManagerContextEditor.SaveLine(1802672))
                        {
                            isEnd = true;
                        }
                        else
                        {
                            // Zero and the bytes in this inclusive range are treated as skipped,
                            // which means the token ends here.
                            isSkipped = value == 0 ||
                                (value >= PaneManagerContextEditor.SaveLine(1802676) &&
                                 value <= PaneManagerContextEditor.SaveLine(1802676) + PaneManagerContextEditor.SaveLine(1802680));
                        }
                    }
                    else if ((value >= PaneManagerContextEditor.SaveLine(1802684) &&
                              value <= PaneManagerContextEditor.SaveLine(1802684) + PaneManagerContextEditor.SaveLine(1802688)) ||
                             value == PaneManagerContextEditor.SaveLine(1802692))
                    {
                        isSkipped = true;
                    }
                    else
                    {
                        // Only offset 0 from this base starts an escape. Offsets 2, 5 and 6 are
                        // skipped. Every other offset leaves all flags false, so those bytes are
                        // copied as ordinary.
                        switch (value - PaneManagerContextEditor.SaveLine(1802696))
                        {
                            case 0:
                                isEscape = true;
                                break;

                            case 2:
                            case 5:
                            case 6:
                                isSkipped = true;
                                break;
                        }
                    }
                }
                else if (value <= PaneManagerContextEditor.SaveLine(1802700))
                {
                    // Above the first bound, only the few listed values end the token. Every other
                    // value in these higher bands is copied.
                    isSkipped = value == PaneManagerContextEditor.SaveLine(1802704) ||
                        value == PaneManagerContextEditor.SaveLine(1802708) ||
                        value == PaneManagerContextEditor.SaveLine(1802712);
                }
                else if (value <= PaneManagerContextEditor.SaveLine(1802716))
                {
                    isSkipped = value == PaneManagerContextEditor.SaveLine(1802720) ||
                        value == PaneManagerContextEditor.SaveLine(1802724);
                }
                else
                {
                    isSkipped = value == PaneManagerContextEditor.SaveLine(1802728) ||
                        value == PaneManagerContextEditor.SaveLine(1802732);
                }

                if (isEnd)
                {
                    // The end value stops the loop without storing the byte and without a Seek.
                    stop = PaneManagerContextEditor.SaveLine(1802736) != 0;
                }
                else if (isSkipped)
                {
                    // A skipped byte is not stored. The stream is repositioned with the configured
                    // arguments and the token ends, so that byte is left for the next read.
                    this.stream.Seek(PaneManagerContextEditor.SaveLine(1802740), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1802744));
                    stop = PaneManagerContextEditor.SaveLine(1802748) != 0;
                }
                else if (isEscape)
                {
                    // readSecond, high and low start from configured values. The ranges below set
                    // high, and the later ranges set low. In the branches that set high,
                    // readSecond is not changed, so whether a second byte is read there depends on
                    // its starting value.
                    bool readSecond = PaneManagerContextEditor.SaveLine(1802752) != 0;
                    int high = PaneManagerContextEditor.SaveLine(1802756);
                    int low = PaneManagerContextEditor.SaveLine(1802760);
                    // The byte after the escape. Depending on its value it supplies the high part,
                    // ends the token, or is written out literally.
                    int first = this.stream.ReadByte();

                    if (first <= PaneManagerContextEditor.SaveLine(1802764))
                    {
                        // An end value right after the escape writes a prefix byte and this byte,
                        // and then stops the token.
                        if (first == PaneManagerContextEditor.SaveLine(1802768))
                        {
                            buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802832);
                            count += PaneManagerContextEditor.SaveLine(1802828);
                            if (count < buffer.Length)
                            {
                                buffer[count] = (byte)first;
                                count += PaneManagerContextEditor.SaveLine(1802836);
                            }
                            stop = PaneManagerContextEditor.SaveLine(1802840) != 0;
                        }
                        else if (first >= PaneManagerContextEditor.SaveLine(1802772) &&
                                 first <= PaneManagerContextEditor.SaveLine(1802772) + PaneManagerContextEditor.SaveLine(1802776))
                        {
                            // A byte in this range becomes the high part by subtracting a base and
                            // shifting left. The two ranges further down add an offset before the
                            // shift, so bytes from different bands can map to a shared set of high
                            // parts.
                            high = (first - PaneManagerContextEditor.SaveLine(1802796)) << PaneManagerContextEditor.SaveLine(1802800);
                        }
                        else
                        {
                            // A byte that fits no range cannot be decoded. The prefix and the byte
                            // itself are written literally, each only while buffer has room, and
                            // readSecond is set from a configured value.
                            buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802848);
                            count += PaneManagerContextEditor.SaveLine(1802844);
                            if (count < buffer.Length)
                            {
                                buffer[count] = (byte)first;
                                count += PaneManagerContextEditor.SaveLine(1802852);
                            }
                            readSecond = PaneManagerContextEditor.SaveLine(1802856) != 0;
                        }
                    }
                    else if (first >= PaneManagerContextEditor.SaveLine(1802780) &&
                             first <= PaneManagerContextEditor.SaveLine(1802780) + PaneManagerContextEditor.SaveLine(1802784))
                    {
                        high = (first - PaneManagerContextEditor.SaveLine(1802816) + PaneManagerContextEditor.SaveLine(1802820)) << PaneManagerContextEditor.SaveLine(1802824);
                    }
                    else if (first >= PaneManagerContextEditor.SaveLine(1802788) &&
                             first <= PaneManagerContextEditor.SaveLine(1802788) + PaneManagerContextEditor.SaveLine(1802792))
                    {
                        high = (first - PaneManagerContextEditor.SaveLine(1802804) + PaneManagerContextEditor.SaveLine(1802808)) << PaneManagerContextEditor.SaveLine(1802812);
                    }
                    else
                    {
                        buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802848);
                        count += PaneManagerContextEditor.SaveLine(1802844);
                        if (count < buffer.Length)
                        {
                            buffer[count] = (byte)first;
                            count += PaneManagerContextEditor.SaveLine(1802852);
                        }
                        readSecond = PaneManagerContextEditor.SaveLine(1802856) != 0;
                    }

                    if (!stop && readSecond)
                    {
                        // The second byte after the escape is handled the same way as the first:
                        // ranges give the low part, the end value stops the token, and anything
                        // else is written literally.
                        int next = this.stream.ReadByte();

                        if (next <= PaneManagerContextEditor.SaveLine(1802860))
                        {
                            // An end value in the second position writes a prefix byte and the
                            // escape's first byte, and then stops.
                            if (next == PaneManagerContextEditor.SaveLine(1802864))
                            {
                                buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802916);
                                count += PaneManagerContextEditor.SaveLine(1802912);
                                if (count < buffer.Length)
                                {
                                    buffer[count] = (byte)first;
                                    count += PaneManagerContextEditor.SaveLine(1802920);
                                }
                                stop = PaneManagerContextEditor.SaveLine(1802924) != 0;
                            }
                            else if (next >= PaneManagerContextEditor.SaveLine(1802868) &&
                                     next <= PaneManagerContextEditor.SaveLine(1802868) + PaneManagerContextEditor.SaveLine(1802872))
                            {
                                // The low part is the byte minus this range's base. The two ranges
                                // below also add an offset.
                                low = next - PaneManagerContextEditor.SaveLine(1802892);
                            }
                            else
                            {
                                // When the second byte cannot be decoded, up to three bytes are
                                // written (the prefix, the first byte and this byte), each only
                                // while buffer has room.
                                buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802932);
                                count += PaneManagerContextEditor.SaveLine(1802928);
                                if (count < buffer.Length)
                                {
                                    buffer[count] = (byte)first;
                                    count += PaneManagerContextEditor.SaveLine(1802936);
                                }
                                if (count < buffer.Length)
                                {
                                    buffer[count] = (byte)next;
                                    count += PaneManagerContextEditor.SaveLine(1802940);
                                }
                            }
                        }
                        else if (next >= PaneManagerContextEditor.SaveLine(1802876) &&
                                 next <= PaneManagerContextEditor.SaveLine(1802876) + PaneManagerContextEditor.SaveLine(1802880))
                        {
                            low = next - PaneManagerContextEditor.SaveLine(1802904) + PaneManagerContextEditor.SaveLine(1802908);
                        }
                        else if (next >= PaneManagerContextEditor.SaveLine(1802884) &&
                                 next <= PaneManagerContextEditor.SaveLine(1802884) + PaneManagerContextEditor.SaveLine(1802888))
                        {
                            low = next - PaneManagerContextEditor.SaveLine(1802896) + PaneManagerContextEditor.SaveLine(1802900);
                        }
                        else
                        {
                            buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1802932);
                            count += PaneManagerContextEditor.SaveLine(1802928);
                            if (count < buffer.Length)
                            {
                                buffer[count] = (byte)first;
                                count += PaneManagerContextEditor.SaveLine(1802936);
                            }
                            if (count < buffer.Length)
                            {
                                buffer[count] = (byte)next;
                                count += PaneManagerContextEditor.SaveLine(1802940);
                            }
                        }
                    }

                    // Writes the combined byte only when the token has not stopped and the test on
                    // high and low passes. The test follows the same shape as the other nested
                    // conditionals, with a fixed value for one case of high.
                    if (!stop &&
                        (high == PaneManagerContextEditor.SaveLine(1802944)
                            ? PaneManagerContextEditor.SaveLine(1802956)
                            : (low == PaneManagerContextEditor.SaveLine(1802948) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1802952) ? 1 : 0) != 0)
                    {
                        // The sum is cast to byte, which keeps only its low eight bits. For
                        // example, a sum of 300 would be stored as 44.
                        buffer[count] = (byte)(high + low);
                        count += PaneManagerContextEditor.SaveLine(1802960);
                    }
                }
                else
                {
                    // An ordinary byte is copied unchanged. The loop's bound check guarantees room
                    // for this single write.
                    buffer[count] = (byte)value;
                    count += PaneManagerContextEditor.SaveLine(1802964);
                }

                if (stop)
                {
                    break;
                }
            }

            // The number of bytes stored, counted from the configured starting count. The bytes of
            // an escape written literally count as individual bytes.
            return count;
        }

        /// <summary>
        /// Reads a token bounded by a nesting depth and returns the position where it ended. One
        /// byte raises depth. Another byte lowers depth, and the token ends when depth reaches a
        /// configured value, so inner closing bytes are kept and only the final one is dropped. An
        /// escape byte introduces replacements, dropped bytes, or a number of up to three digits
        /// stored as one byte.
        /// </summary>
        internal int RemoveProcess(byte[] buffer)
        {
            int count = PaneManagerContextEditor.SaveLine(1802968);
            // end is what the method returns. It changes only when a terminator is seen. If buffer
            // fills first, the return is this starting value and not the number of bytes written.
            int end = PaneManagerContextEditor.SaveLine(1802972);
            int depth = PaneManagerContextEditor.SaveLine(1802976);
            int number = PaneManagerContextEditor.SaveLine(1802980);
            int value = PaneManagerContextEditor.SaveLine(1802984);

            // The loop is left either when buffer fills or when count is forced to buffer.Length
            // at a terminator. In the second case, end holds the real position.
            while (count < buffer.Length)
            {
                value = this.stream.ReadByte();

                if (value <= PaneManagerContextEditor.SaveLine(1802988))
                {
                    if (value == PaneManagerContextEditor.SaveLine(1802992))
                    {
                        // Records the position before forcing count past the bound, because count
                        // itself is overwritten here.
                        end = count;
                        count = buffer.Length;
                    }
                    else if (value == PaneManagerContextEditor.SaveLine(1802996))
                    {
                        // Each opening byte increases depth and is kept in the output, so nested
                        // pairs survive intact.
                        depth += PaneManagerContextEditor.SaveLine(1803008);
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1803012);
                    }
                    else
                    {
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1803260);
                    }
                }
                else if (value == PaneManagerContextEditor.SaveLine(1803000))
                {
                    // A closing byte lowers depth. It is stored only when depth has not yet
                    // reached the target, so the closing byte that ends the token is never
                    // written.
                    depth -= PaneManagerContextEditor.SaveLine(1803016);

                    if (depth == PaneManagerContextEditor.SaveLine(1803020))
                    {
                        end = count;
                        count = buffer.Length;
                    }
                    else
                    {
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1803024);
                    }
                }
                else if (value == PaneManagerContextEditor.SaveLine(1803004))
                {
                    // The byte after the escape decides what is stored. It may end the token,
                    // vanish, be replaced by a fixed byte, start a number, or be copied as is.
                    value = this.stream.ReadByte();
                    bool copyValue = false;

                    if (value <= PaneManagerContextEditor.SaveLine(1803028))
                    {
                        if (value <= PaneManagerContextEditor.SaveLine(1803032))
                        {
                            if (value == PaneManagerContextEditor.SaveLine(1803036))
                            {
                                // A terminator right after the escape also ends the token, and the
                                // escape byte itself is not stored.
                                end = count;
                                count = buffer.Length;
                            }
                            else
                            {
                                // One value in this band is dropped together with the escape.
                                // Every other value is copied.
                                copyValue = value != PaneManagerContextEditor.SaveLine(1803040);
                            }
                        }
                        else if (value == PaneManagerContextEditor.SaveLine(1803044))
                        {
                            // This value reads one more byte and may reposition the stream.
                            // Nothing is stored, so the escape and the bytes after it leave no
                            // trace in buffer.
                            value = this.stream.ReadByte();

                            if ((value == PaneManagerContextEditor.SaveLine(1803232)
                                ? PaneManagerContextEditor.SaveLine(1803244)
                                : (value == PaneManagerContextEditor.SaveLine(1803236) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803240) ? 1 : 0) != 0)
                            {
                                this.stream.Seek(PaneManagerContextEditor.SaveLine(1803248), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803252));
                            }
                        }
                        else
                        {
                            // Offsets 0 and 1 map to fixed replacement bytes. Offsets 2 to 7 are
                            // copied as is. Offsets 8 to 17 start a number. Any other offset is
                            // either one more replacement or a literal copy.
                            switch (value - PaneManagerContextEditor.SaveLine(1803048))
                            {
                                case 0:
                                    buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803124);
                                    count += PaneManagerContextEditor.SaveLine(1803120);
                                    break;

                                case 1:
                                    buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803132);
                                    count += PaneManagerContextEditor.SaveLine(1803128);
                                    break;

                                case 2:
                                case 3:
                                case 4:
                                case 5:
                                case 6:
                                case 7:
                                    copyValue = true;
                                    break;

                                case 8:
                                case 9:
                                case 10:
                                case 11:
                                case 12:
                                case 13:
                                case 14:
                                case 15:
                                case 16:
                                case 17:
                                    // The number's first digit is the byte's offset from a base.
                                    // Up to two more digit bytes follow, and each one multiplies
                                    // number by the factor and adds its own offset. With digits
                                    // d1, d2 and d3 and factor f, the result is (d1 × f + d2) × f
                                    // + d3.
                                    number = value - PaneManagerContextEditor.SaveLine(1803144);
                                    value = this.stream.ReadByte();

                                    // The digit test checks that the byte lies between two bounds,
                                    // with the same nested shape used throughout the file. A byte
                                    // that fails the test ends the number early.
                                    if ((value < PaneManagerContextEditor.SaveLine(1803148)
                                        ? PaneManagerContextEditor.SaveLine(1803160)
                                        : (value > PaneManagerContextEditor.SaveLine(1803152) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803156) ? 1 : 0) != 0)
                                    {
                                        number = number * PaneManagerContextEditor.SaveLine(1803164) + (value - PaneManagerContextEditor.SaveLine(1803168));
                                        value = this.stream.ReadByte();

                                        if ((value < PaneManagerContextEditor.SaveLine(1803172)
                                            ? PaneManagerContextEditor.SaveLine(1803184)
                                            : (value > PaneManagerContextEditor.SaveLine(1803176) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803180) ? 1 : 0) != 0)
                                        {
                                            number = number * PaneManagerContextEditor.SaveLine(1803188) + (value - PaneManagerContextEditor.SaveLine(1803192));
                                        }
                                        else if ((value == PaneManagerContextEditor.SaveLine(1803196) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803200))
                                        {
                                            // When the third byte is not a digit and its
                                            // comparison holds, the stream is repositioned so the
                                            // byte is not lost to the number.
                                            this.stream.Seek(PaneManagerContextEditor.SaveLine(1803204), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803208));
                                        }
                                    }
                                    else if ((value == PaneManagerContextEditor.SaveLine(1803212) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803216))
                                    {
                                        this.stream.Seek(PaneManagerContextEditor.SaveLine(1803220), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803224));
                                    }

                                    // The accumulated number is stored as one byte, keeping only
                                    // its low eight bits. For example, a value of 300 would be
                                    // stored as 44.
                                    buffer[count] = (byte)number;
                                    count += PaneManagerContextEditor.SaveLine(1803228);
                                    break;

                                default:
                                    if (value == PaneManagerContextEditor.SaveLine(1803052))
                                    {
                                        buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803140);
                                        count += PaneManagerContextEditor.SaveLine(1803136);
                                    }
                                    else
                                    {
                                        copyValue = true;
                                    }
                                    break;
                            }
                        }
                    }
                    else if (value <= PaneManagerContextEditor.SaveLine(1803056))
                    {
                        // Values up to this bound either have fixed replacements or are copied
                        // literally.
                        if (value == PaneManagerContextEditor.SaveLine(1803060))
                        {
                            buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803108);
                            count += PaneManagerContextEditor.SaveLine(1803104);
                        }
                        else if (value == PaneManagerContextEditor.SaveLine(1803064))
                        {
                            buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803116);
                            count += PaneManagerContextEditor.SaveLine(1803112);
                        }
                        else
                        {
                            copyValue = true;
                        }
                    }
                    else if (value == PaneManagerContextEditor.SaveLine(1803068))
                    {
                        // The three values checked here each map to a fixed replacement byte. Any
                        // other escaped value is copied as is.
                        buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803084);
                        count += PaneManagerContextEditor.SaveLine(1803080);
                    }
                    else if (value == PaneManagerContextEditor.SaveLine(1803072))
                    {
                        buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803092);
                        count += PaneManagerContextEditor.SaveLine(1803088);
                    }
                    else if (value == PaneManagerContextEditor.SaveLine(1803076))
                    {
                        buffer[count] = (byte)PaneManagerContextEditor.SaveLine(1803100);
                        count += PaneManagerContextEditor.SaveLine(1803096);
                    }
                    else
                    {
                        copyValue = true;
                    }

                    if (copyValue)
                    {
                        // A value flagged for copying is stored unchanged, without the escape byte
                        // before it.
                        buffer[count] = (byte)value;
                        count += PaneManagerContextEditor.SaveLine(1803256);
                    }
                }
                else
                {
                    buffer[count] = (byte)value;
                    count += PaneManagerContextEditor.SaveLine(1803260);
                }
            }

            // Returns end and not count. A caller gets the real token length only when a
            // terminator or the final closing byte was seen before buffer filled.
            return end;
        }

        /// <summary>
        /// Decodes pairs of digit bytes into single bytes until an end value arrives, and returns
        /// the position where it arrived. Bytes that are neither digits nor the end value are
        /// skipped silently. ConfigToken.SaveLine converts each digit byte to its numeric value,
        /// and the first digit of a pair is held in high until the second digit comes.
        /// </summary>
        internal int DisposeMethod(byte[] buffer)
        {
            int count = PaneManagerContextEditor.SaveLine(1803264);
            int end = PaneManagerContextEditor.SaveLine(1803268);
            // pending says whether a first digit is waiting in high. Its starting value comes from
            // configuration.
            bool pending = PaneManagerContextEditor.SaveLine(1803272) != 0;
            int high = PaneManagerContextEditor.SaveLine(1803276);

            while (count < buffer.Length)
            {
                int value = this.stream.ReadByte();
                bool isDigit = false;
                bool isEnd = false;

                // Bytes at or below the first bound can only be the end value. Bytes above it but
                // not above the second bound are ignored. Only bytes above the second bound can be
                // digits.
                if (value <= PaneManagerContextEditor.SaveLine(1803280))
                {
                    isEnd = value == PaneManagerContextEditor.SaveLine(1803284);
                }
                else if (value > PaneManagerContextEditor.SaveLine(1803296))
                {
                    // Offsets 0 to 9 and 17 to 22 count as digits, and offset 14 is the end value.
                    // Offsets 10 to 13, 15 and 16 are ignored. Offsets outside 0 to 22 are digits
                    // only when they fall in the extra range tested under default.
                    switch (value - PaneManagerContextEditor.SaveLine(1803312))
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                            isDigit = true;
                            break;

                        case 14:
                            isEnd = true;
                            break;

                        case 10:
                        case 11:
                        case 12:
                        case 13:
                        case 15:
                        case 16:
                            break;

                        default:
                            isDigit = value >= PaneManagerContextEditor.SaveLine(1803316) &&
                                value <= PaneManagerContextEditor.SaveLine(1803316) + PaneManagerContextEditor.SaveLine(1803320);
                            break;
                    }
                }

                if (isDigit)
                {
                    if (pending)
                    {
                        // Completes a pair. The stored byte is (high × factor + digit) cast to
                        // byte, so any result above 255 keeps only its low eight bits.
                        buffer[count] = (byte)(high * PaneManagerContextEditor.SaveLine(1803324) + SaveLine(value));
                        count += PaneManagerContextEditor.SaveLine(1803328);
                    }
                    else
                    {
                        // Holds the first digit of a pair. Nothing is stored until its partner
                        // arrives.
                        high = SaveLine(value);
                    }

                    // pending is recomputed by comparing its old value with SaveLine(1803332).
                    // This alternates the role of each digit between first and second of a pair.
                    pending = (pending ? 1 : 0) == PaneManagerContextEditor.SaveLine(1803332);
                }
                else if (isEnd)
                {
                    // At the end value, a first digit still waiting in high is discarded. If
                    // buffer fills before any end value arrives, end keeps its starting value.
                    end = count;
                    count = buffer.Length;
                }
            }

            return end;
        }

        /// <summary>
        /// Reads the next token and returns its length, giving its kind through kind. Runs of bytes
        /// are skipped through ReplaceComponent or AttachDrive. A few bytes form complete tokens on
        /// their own, and other bytes hand the stream to one of the readers. Any byte without its
        /// own case falls through to a generic path, where EditConfig copies the token and
        /// RebuildAddin chooses its kind.
        /// </summary>
        internal int ExitAssistant(byte[] buffer, out ConfigInvoker kind)
        {
            int count = PaneManagerContextEditor.SaveLine(1803336);
            int value = PaneManagerContextEditor.SaveLine(1803340);
            // The loop runs while running is true. Only the two cases that set running from
            // configuration can end it without returning directly.
            bool running = PaneManagerContextEditor.SaveLine(1803344) != 0;

            while (running)
            {
                value = this.stream.ReadByte();

                if (value <= PaneManagerContextEditor.SaveLine(1803348))
                {
                    if (value <= PaneManagerContextEditor.SaveLine(1803352))
                    {
                        // These single-byte tokens return at once. count is still its starting
                        // value because nothing was written.
                        if (value == PaneManagerContextEditor.SaveLine(1803356))
                        {
                            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803400);
                            return count;
                        }

                        // A zero byte is skipped along with the run that follows it. continue goes
                        // back to the top of the while loop and not to the generic path below.
                        if (value == 0)
                        {
                            ReplaceComponent();
                            continue;
                        }
                    }
                    else if ((value >= PaneManagerContextEditor.SaveLine(1803360) &&
                              value <= PaneManagerContextEditor.SaveLine(1803360) + PaneManagerContextEditor.SaveLine(1803364)) ||
                             (value >= PaneManagerContextEditor.SaveLine(1803368) &&
                              value <= PaneManagerContextEditor.SaveLine(1803368) + PaneManagerContextEditor.SaveLine(1803372)))
                    {
                        ReplaceComponent();
                        continue;
                    }
                }
                else if (value <= PaneManagerContextEditor.SaveLine(1803376))
                {
                    // The offset from this base chooses among skipping, single-byte tokens,
                    // lookahead tokens and the readers. break only leaves the switch, so the
                    // listed break cases reach the generic path after the ladder.
                    switch (value - PaneManagerContextEditor.SaveLine(1803380))
                    {
                        case 0:
                            ReplaceComponent();
                            continue;

                        case 5:
                            AttachDrive();
                            continue;

                        // The count returned here is RemoveProcess's recorded end position and not
                        // the number of bytes it wrote.
                        case 8:
                            count = RemoveProcess(buffer);
                            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803408);
                            return count;

                        case 9:
                            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803412);
                            // running takes a configured value here. If it stays true the loop
                            // reads another byte, and if it becomes false the method ends with the
                            // fixed kind and count at the bottom.
                            running = PaneManagerContextEditor.SaveLine(1803416) != 0;
                            continue;

                        case 11:
                        case 13:
                        case 14:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                            // The stream is repositioned before ToggleDatabase runs. That reader
                            // sets kind itself and its count is returned unchanged.
                            this.stream.Seek(PaneManagerContextEditor.SaveLine(1803472), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803476));
                            count = ToggleDatabase(buffer, out kind);
                            return count;

                        case 15:
                            count = EditConfig(buffer);
                            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803404);
                            return count;

                        case 28:
                            // Looks ahead one byte. A match forms a two-byte token that writes
                            // nothing to buffer. Otherwise the stream is repositioned and the
                            // digit reader takes over.
                            value = this.stream.ReadByte();

                            if (value == PaneManagerContextEditor.SaveLine(1803420))
                            {
                                kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803424);
                            }
                            else
                            {
                                this.stream.Seek(PaneManagerContextEditor.SaveLine(1803428), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803432));
                                count = DisposeMethod(buffer);
                                kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803436);
                            }

                            return count;

                        case 30:
                            // The same lookahead as case 28. A match returns a token with no
                            // content, and any other byte leaves the decision to running.
                            value = this.stream.ReadByte();

                            if (value == PaneManagerContextEditor.SaveLine(1803440))
                            {
                                kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803444);
                                return count;
                            }

                            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803448);
                            running = PaneManagerContextEditor.SaveLine(1803452) != 0;
                            continue;

                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 6:
                        case 7:
                        case 10:
                        case 12:
                        case 26:
                        case 27:
                        case 29:
                            // These offsets have no handling of their own. break leaves the switch
                            // and sends them to the generic path below.
                            break;

                        default:
                            if (value == PaneManagerContextEditor.SaveLine(1803384))
                            {
                                kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803456);
                                return count;
                            }
                            break;
                    }
                }
                else if (value == PaneManagerContextEditor.SaveLine(1803388))
                {
                    kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803460);
                    return count;
                }
                else if (value == PaneManagerContextEditor.SaveLine(1803392))
                {
                    kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803464);
                    return count;
                }
                else if (value == PaneManagerContextEditor.SaveLine(1803396))
                {
                    kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803468);
                    return count;
                }

                // The generic path repositions the stream and lets EditConfig copy the token.
                // RebuildAddin then matches the copied bytes against its known sequences, and
                // bytes that match none get its default kind.
                this.stream.Seek(PaneManagerContextEditor.SaveLine(1803480), (System.IO.SeekOrigin)PaneManagerContextEditor.SaveLine(1803484));
                count = EditConfig(buffer);
                kind = RebuildAddin(buffer, count);
                return count;
            }

            // Reached only when running has become false. The kind set in case 9 or case 30 is
            // replaced here by this fixed kind, and the returned count is a fixed value as well.
            kind = (ConfigInvoker)PaneManagerContextEditor.SaveLine(1803488);
            return PaneManagerContextEditor.SaveLine(1803492);
        }
    }
}
