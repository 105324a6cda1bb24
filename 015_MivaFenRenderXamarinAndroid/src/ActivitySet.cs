/*
 * Blends source pixels into a destination buffer in place using ordinary alpha-over compositing on
 * unpremultiplied color, with each pixel's source alpha scaled by a coverage byte. Each override
 * handles one pixel layout. The layouts are packed 32-bit ints with alpha in the top byte,
 * four-byte pixels with alpha in byte 3, three-byte pixels with no destination alpha, one-byte
 * pixels fed by two-byte value-alpha sources, and two-byte value-alpha pixels on both sides. Each
 * layout has one overload reading a source array and one painting a single packed color. Every
 * method walks optionsHandle pixels from the given offsets, skips pixels whose coverage or
 * effective alpha is zero, and overwrites nextName with the result.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the OptionsTree pixel routines with alpha-over blending; it has no fields, so
    /// calls never affect one another and need no particular order.
    /// </summary>
    internal class ActivitySet : OptionsTree
    {
        public ActivitySet()
        {
        }

        /// <summary>
        /// Packed-int overload: userDataDisposed from childOptions is drawn over nextName from
        /// firstOutput, and lockCache from captionSet supplies one coverage byte per pixel. The
        /// destination alpha grows to da + sa − da·sa, and each color moves toward the source by sa
        /// divided by that new alpha. As a result, a source drawn over a fully transparent pixel
        /// replaces its color outright.
        /// </summary>
        internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2;
            byte _foregroundFactory, _screenSgrid, _countUsed2;
            byte _activitiesMedium;
            double dst_ua, screenKcontrast, _screenLin;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                // Effective alpha is source alpha times coverage, shifted down by 8 with a +255
                // bias so full values stay full: 255·255 gives (65025 + 255) >> 8 = 255, while
                // alpha 200 at coverage 128 gives (25600 + 255) >> 8 = 100.
                _activitiesMedium = (byte)(((userDataDisposed[childOptions + chars] >> 24 & 0xFF) * lockCache[captionSet + chars] + 255)
                                                                                >> 8);

                // A zero effective alpha leaves the destination pixel exactly as it was, without
                // reading it.
                if (_activitiesMedium != 0)
                {
                    // An opaque result copies the source int whole, including its alpha byte, and
                    // skips the floating-point mix.
                    if (_activitiesMedium == 255)
                    {
                        nextName[firstOutput + chars] = userDataDisposed[childOptions + chars];
                    }
                    else
                    {
                        // Source color bytes at bits 16, 8 and 0; the source alpha has already
                        // been folded into _activitiesMedium.
                        _foregroundFactory = (byte)(userDataDisposed[childOptions + chars] >> 16 & 0xFF);
                        _screenSgrid = (byte)(userDataDisposed[childOptions + chars] >> 8 & 0xFF);
                        _countUsed2 = (byte)(userDataDisposed[childOptions + chars] & 0xFF);

                        // The destination is unpacked in the same layout, with its alpha taken
                        // from bits 24–31.
                        _foregroundSessions = (byte)(nextName[firstOutput + chars] >> 24 & 0xFF);
                        _originalText = (byte)(nextName[firstOutput + chars] >> 16 & 0xFF);
                        _parentBroadcast = (byte)(nextName[firstOutput + chars] >> 8 & 0xFF);
                        _colormap2 = (byte)(nextName[firstOutput + chars] & 0xFF);

                        // Weight of the source as a fraction of one, before any correction for
                        // destination alpha.
                        screenKcontrast = _activitiesMedium / 255.0;
                        // An opaque destination keeps alpha 255 and uses the plain weight.
                        // Otherwise the new alpha is computed and the weight is divided by it.
                        // That division cannot hit zero, because the new alpha is at least the
                        // source alpha, which is non-zero here.
                        if (_foregroundSessions != 255)
                        {
                            dst_ua = _foregroundSessions / 255.0;
                            // Example: destination alpha 153 (0.6) under effective alpha 102 (0.4)
                            // gives 0.6 + 0.4 − 0.24 = 0.76, stored as 193 after truncation, and a
                            // weight of 0.4 / 0.76 ≈ 0.526.
                            dst_ua = dst_ua + screenKcontrast - dst_ua * screenKcontrast;
                            _foregroundSessions = (byte)(dst_ua * 255.0);
                            screenKcontrast /= dst_ua;
                        }
                        _screenLin = 1.0 - screenKcontrast;

                        // Each channel is a linear mix truncated to a byte; continuing the
                        // example, destination 200 and source 100 give 200 × 0.474 + 100 × 0.526 ≈
                        // 147.37, stored as 147.
                        _colormap2 = (byte)((_colormap2 * _screenLin) + (_countUsed2 * screenKcontrast));
                        _parentBroadcast = (byte)((_parentBroadcast * _screenLin) + (_screenSgrid * screenKcontrast));
                        _originalText = (byte)((_originalText * _screenLin) + (_foregroundFactory * screenKcontrast));

                        // Repacks in the layout it was read in; the shifted bytes occupy separate
                        // bit ranges, so the additions act like bitwise OR.
                        nextName[firstOutput + chars] = (_foregroundSessions << 24) + (_originalText << 16) + (_parentBroadcast << 8) + _colormap2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload of the packed-int blend: the color's channels are unpacked once
        /// before the loop, and only the coverage in childOptions from lockCache changes per pixel.
        /// Because of that, a color with alpha 0 yields zero effective alpha everywhere and writes
        /// nothing.
        /// </summary>
        internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2, _activitiesMedium;
            byte srcScreenCheckbox = (byte)(userDataDisposed >> 24 & 0xFF);
            byte _screenSgrid = (byte)(userDataDisposed >> 16 & 0xFF);
            byte _countUsed2 = (byte)(userDataDisposed >> 8 & 0xFF);
            byte _parentCancel = (byte)(userDataDisposed & 0xFF);
            double _dialogUrl, _screenLin, screenKcontrast;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                // Same biased integer scaling as the array overload, using the constant alpha
                // against this pixel's coverage.
                _activitiesMedium = (byte)((srcScreenCheckbox * childOptions[lockCache + chars] + 255) >> 8);

                if (_activitiesMedium != 0)
                {
                    if (_activitiesMedium == 255)
                    {
                        // Full coverage of an opaque color stores the packed color itself, alpha
                        // byte included.
                        nextName[firstOutput + chars] = userDataDisposed;
                    }
                    else
                    {
                        _foregroundSessions = (byte)(nextName[firstOutput + chars] >> 24 & 0xFF);
                        _originalText = (byte)(nextName[firstOutput + chars] >> 16 & 0xFF);
                        _parentBroadcast = (byte)(nextName[firstOutput + chars] >> 8 & 0xFF);
                        _colormap2 = (byte)(nextName[firstOutput + chars] & 0xFF);

                        _dialogUrl = _activitiesMedium / 255.0;
                        // Same renormalisation as the array overload; the new alpha is at least
                        // _dialogUrl, so the division has a non-zero divisor.
                        if (_foregroundSessions != 255)
                        {
                            screenKcontrast = _foregroundSessions / 255.0;
                            screenKcontrast = screenKcontrast + _dialogUrl - screenKcontrast * _dialogUrl;
                            _foregroundSessions = (byte)(screenKcontrast * 255.0);
                            _dialogUrl /= screenKcontrast;
                        }
                        _screenLin = 1.0 - _dialogUrl;

                        _colormap2 = (byte)((_colormap2 * _screenLin) + (_parentCancel * _dialogUrl));
                        _parentBroadcast = (byte)((_parentBroadcast * _screenLin) + (_countUsed2 * _dialogUrl));
                        _originalText = (byte)((_originalText * _screenLin) + (_screenSgrid * _dialogUrl));

                        nextName[firstOutput + chars] = (_foregroundSessions << 24) + (_originalText << 16) + (_parentBroadcast << 8) + _colormap2;
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte overload: color sits in bytes 0–2 and alpha in byte 3 for both the source and
        /// nextName, so pixel offsets step by 4 while coverage steps by 1. The effective alpha is
        /// computed in floating point, not with the biased shift. There is also no opaque shortcut,
        /// so full-alpha pixels still go through the mix.
        /// </summary>
        internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _iceLin, _foregroundSgrid, _screenItem, srcActive;
            byte _datasetBroadcast, srcIceLin, _foregroundItem, _foregroundItem2;
            double srcScreenText, _screenFactory, _activityServiceKcontrast;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                // Zero coverage or zero source alpha skips the pixel before anything is read from
                // the destination.
                if (lockCache[captionSet + chars] != 0)
                {
                    srcActive = userDataDisposed[childOptions + 4 * chars + 3];
                    if (srcActive != 0)
                    {
                        _iceLin = userDataDisposed[childOptions + 4 * chars];
                        _foregroundSgrid = userDataDisposed[childOptions + 4 * chars + 1];
                        _screenItem = userDataDisposed[childOptions + 4 * chars + 2];

                        _datasetBroadcast = nextName[firstOutput + 4 * chars];
                        srcIceLin = nextName[firstOutput + 4 * chars + 1];
                        _foregroundItem = nextName[firstOutput + 4 * chars + 2];
                        _foregroundItem2 = nextName[firstOutput + 4 * chars + 3];

                        // Coverage times source alpha over 255²; for example, coverage 255 and
                        // alpha 128 give 32640 / 65025 ≈ 0.502.
                        srcScreenText = (lockCache[captionSet + chars] * srcActive) / 255.0 / 255.0;
                        // Same alpha growth and weight correction as the packed-int path, with the
                        // destination alpha read from byte 3.
                        if (_foregroundItem2 != 255)
                        {
                            _activityServiceKcontrast = _foregroundItem2 / 255.0;
                            _activityServiceKcontrast = _activityServiceKcontrast + srcScreenText - _activityServiceKcontrast * srcScreenText;
                            _foregroundItem2 = (byte)(_activityServiceKcontrast * 255.0);
                            srcScreenText /= _activityServiceKcontrast;
                        }
                        _screenFactory = 1.0 - srcScreenText;

                        _foregroundItem = (byte)((_foregroundItem * _screenFactory) + (_screenItem * srcScreenText));
                        srcIceLin = (byte)((srcIceLin * _screenFactory) + (_foregroundSgrid * srcScreenText));
                        _datasetBroadcast = (byte)((_datasetBroadcast * _screenFactory) + (_iceLin * srcScreenText));

                        // All four bytes are written back, so the destination alpha is updated
                        // along with the color.
                        nextName[firstOutput + 4 * chars] = _datasetBroadcast;
                        nextName[firstOutput + 4 * chars + 1] = srcIceLin;
                        nextName[firstOutput + 4 * chars + 2] = _foregroundItem;
                        nextName[firstOutput + 4 * chars + 3] = _foregroundItem2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload for four-byte pixels. Bits 16, 8 and 0 of the packed color go to
        /// bytes 0, 1 and 2, and bits 24–31 are its alpha.
        /// </summary>
        internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte srcKcontrast2, _iceLin, _foregroundSgrid, _screenItem, _foregroundText2;
            byte srcFactory = (byte)(userDataDisposed >> 16 & 0xFF);
            byte _screenSgrid = (byte)(userDataDisposed >> 8 & 0xFF);
            byte _parentFactory = (byte)(userDataDisposed & 0xFF);
            double srcText, _screenFactory, _activityServiceKcontrast;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    // The alpha is re-extracted on every pixel because srcKcontrast2 is
                    // overwritten below with the coverage-scaled value.
                    srcKcontrast2 = (byte)(userDataDisposed >> 24 & 0xFF);
                    if (srcKcontrast2 != 0)
                    {
                        // Biased integer scaling, so full coverage of full alpha lands exactly on
                        // 255 and reaches the shortcut below.
                        srcKcontrast2 = (byte)((srcKcontrast2 * childOptions[lockCache + chars] + 255) >> 8);
                        // The opaque shortcut writes the three color bytes and alpha 255 without
                        // reading the destination.
                        if (srcKcontrast2 == 255)
                        {
                            nextName[firstOutput + 4 * chars] = srcFactory;
                            nextName[firstOutput + 4 * chars + 1] = _screenSgrid;
                            nextName[firstOutput + 4 * chars + 2] = _parentFactory;
                            nextName[firstOutput + 4 * chars + 3] = srcKcontrast2;
                        }
                        else
                        {
                            _iceLin = nextName[firstOutput + 4 * chars];
                            _foregroundSgrid = nextName[firstOutput + 4 * chars + 1];
                            _screenItem = nextName[firstOutput + 4 * chars + 2];
                            _foregroundText2 = nextName[firstOutput + 4 * chars + 3];

                            srcText = srcKcontrast2 / 255.0;
                            if (_foregroundText2 != 255)
                            {
                                _activityServiceKcontrast = _foregroundText2 / 255.0;
                                _activityServiceKcontrast = _activityServiceKcontrast + srcText - _activityServiceKcontrast * srcText;
                                _foregroundText2 = (byte)(_activityServiceKcontrast * 255.0);
                                srcText /= _activityServiceKcontrast;
                            }
                            _screenFactory = 1.0 - srcText;

                            _screenItem = (byte)((_screenItem * _screenFactory) + (_parentFactory * srcText));
                            _foregroundSgrid = (byte)((_foregroundSgrid * _screenFactory) + (_screenSgrid * srcText));
                            _iceLin = (byte)((_iceLin * _screenFactory) + (srcFactory * srcText));

                            nextName[firstOutput + 4 * chars] = _iceLin;
                            nextName[firstOutput + 4 * chars + 1] = _foregroundSgrid;
                            nextName[firstOutput + 4 * chars + 2] = _screenItem;
                            nextName[firstOutput + 4 * chars + 3] = _foregroundText2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws four-byte source pixels onto three-byte destination pixels that carry no alpha.
        /// Because of that, the destination counts as opaque: the weight is coverage × source alpha
        /// / 255² with no correction, and the source alpha byte is never stored. Source offsets
        /// step by 4 and destination offsets by 3 per pixel.
        /// </summary>
        internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _foregroundFilm, _screenItem, _foregroundItem;
            byte _iceLin, _datasetBroadcast, _foregroundItem2, srcLin;
            double srcKcontrast2, _screenFactory;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    srcLin = userDataDisposed[childOptions + 4 * chars + 3];
                    if (srcLin != 0)
                    {
                        _foregroundFilm = userDataDisposed[childOptions + 4 * chars];
                        _screenItem = userDataDisposed[childOptions + 4 * chars + 1];
                        _foregroundItem = userDataDisposed[childOptions + 4 * chars + 2];

                        _iceLin = nextName[firstOutput + 3 * chars];
                        _datasetBroadcast = nextName[firstOutput + 3 * chars + 1];
                        _foregroundItem2 = nextName[firstOutput + 3 * chars + 2];

                        // Example: coverage 128 with alpha 255 gives 32640 / 65025 ≈ 0.502, so
                        // each channel lands about halfway between destination and source.
                        srcKcontrast2 = (lockCache[captionSet + chars] * srcLin) / 255.0 / 255.0;
                        _screenFactory = 1.0 - srcKcontrast2;

                        _foregroundItem2 = (byte)((_foregroundItem2 * _screenFactory) + (_foregroundItem * srcKcontrast2));
                        _datasetBroadcast = (byte)((_datasetBroadcast * _screenFactory) + (_screenItem * srcKcontrast2));
                        _iceLin = (byte)((_iceLin * _screenFactory) + (_foregroundFilm * srcKcontrast2));

                        nextName[firstOutput + 3 * chars] = _iceLin;
                        nextName[firstOutput + 3 * chars + 1] = _datasetBroadcast;
                        nextName[firstOutput + 3 * chars + 2] = _foregroundItem2;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload for three-byte pixels. srcKcontrast3 is the top-byte alpha and
        /// bits 16, 8 and 0 feed bytes 0, 1 and 2; an alpha of 0 writes nothing at all.
        /// </summary>
        internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte _foregroundFilm, _screenItem, _foregroundItem;
            byte srcKcontrast3 = (byte)(userDataDisposed >> 24 & 0xFF);
            byte _screenSgrid = (byte)(userDataDisposed >> 16 & 0xFF);
            byte _parentFactory = (byte)(userDataDisposed >> 8 & 0xFF);
            byte _serviceText = (byte)(userDataDisposed & 0xFF);
            double _refineKcontrast2, _screenFactory;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    if (srcKcontrast3 != 0)
                    {
                        _foregroundFilm = nextName[firstOutput + 3 * chars];
                        _screenItem = nextName[firstOutput + 3 * chars + 1];
                        _foregroundItem = nextName[firstOutput + 3 * chars + 2];

                        // Same floating-point weight as the array overload, using the constant
                        // alpha instead of a per-pixel one.
                        _refineKcontrast2 = (childOptions[lockCache + chars] * srcKcontrast3) / 255.0 / 255.0;
                        _screenFactory = 1.0 - _refineKcontrast2;

                        _foregroundItem = (byte)((_foregroundItem * _screenFactory) + (_serviceText * _refineKcontrast2));
                        _screenItem = (byte)((_screenItem * _screenFactory) + (_parentFactory * _refineKcontrast2));
                        _foregroundFilm = (byte)((_foregroundFilm * _screenFactory) + (_screenSgrid * _refineKcontrast2));

                        nextName[firstOutput + 3 * chars] = _foregroundFilm;
                        nextName[firstOutput + 3 * chars + 1] = _screenItem;
                        nextName[firstOutput + 3 * chars + 2] = _foregroundItem;
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination fed by a two-byte source holding value then alpha. The destination
        /// is treated as opaque and moved toward the source value by coverage × source alpha /
        /// 255².
        /// </summary>
        internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte srcRect2, srcLin, srcLin2;
            double srcItem, _screenFactory;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    // Source alpha is the second byte of each two-byte pair, and the destination
                    // index advances by one per pixel.
                    srcLin = userDataDisposed[childOptions + 2 * chars + 1];
                    if (srcLin != 0)
                    {
                        srcLin2 = userDataDisposed[childOptions + 2 * chars];
                        srcRect2 = nextName[firstOutput + chars];

                        srcItem = (lockCache[captionSet + chars] * srcLin) / 255.0 / 255.0;
                        _screenFactory = 1.0 - srcItem;

                        srcRect2 = (byte)((srcRect2 * _screenFactory) + (srcLin2 * srcItem));
                        nextName[firstOutput + chars] = srcRect2;
                    }
                }
            }
        }

        /// <summary>
        /// For one-byte output the packed color uses only its low 16 bits: bits 8–15 are the alpha
        /// and bits 0–7 the value. Higher bits are ignored.
        /// </summary>
        internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte srcRect2;
            byte _screenSgrid = (byte)(userDataDisposed >> 8 & 0xFF);
            byte _countUsed2 = (byte)(userDataDisposed & 0xFF);
            double _screenOrig, _screenFactory;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                // The constant alpha is tested per pixel together with coverage, so either being
                // zero leaves the pixel unchanged.
                if (childOptions[lockCache + chars] != 0 && _screenSgrid != 0)
                {
                    srcRect2 = nextName[firstOutput + chars];

                    _screenOrig = (childOptions[lockCache + chars] * _screenSgrid) / 255.0 / 255.0;
                    _screenFactory = 1.0 - _screenOrig;

                    srcRect2 = (byte)((srcRect2 * _screenFactory) + (_countUsed2 * _screenOrig));
                    nextName[firstOutput + chars] = srcRect2;
                }
            }
        }

        /// <summary>
        /// Two-byte pixels of value then alpha on both sides. Unlike ListMemory, the destination
        /// keeps its own alpha, so this uses the same alpha growth and weight correction as the
        /// four-byte routines.
        /// </summary>
        internal override void CheckAddin(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _foregroundSessions, _colormap2;
            byte srcY, _screenGlobal;
            double _activitiesFitness, screenKcontrast, _dialogItem;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    srcY = userDataDisposed[childOptions + 2 * chars + 1];
                    if (srcY != 0)
                    {
                        _screenGlobal = userDataDisposed[childOptions + 2 * chars];
                        _colormap2 = nextName[firstOutput + 2 * chars];
                        _foregroundSessions = nextName[firstOutput + 2 * chars + 1];

                        // Weight in floating point from coverage and the source's alpha byte, as
                        // in the four-byte overload.
                        _activitiesFitness = (lockCache[captionSet + chars] * srcY) / 255.0 / 255.0;
                        if (_foregroundSessions != 255)
                        {
                            _dialogItem = _foregroundSessions / 255.0;
                            _dialogItem = _dialogItem + _activitiesFitness - _dialogItem * _activitiesFitness;
                            _foregroundSessions = (byte)(_dialogItem * 255.0);
                            _activitiesFitness /= _dialogItem;
                        }
                        screenKcontrast = 1.0 - _activitiesFitness;

                        _colormap2 = (byte)((_colormap2 * screenKcontrast) + (_screenGlobal * _activitiesFitness));

                        nextName[firstOutput + 2 * chars] = _colormap2;
                        // Both the mixed value and the updated alpha are stored back into the
                        // two-byte pixel.
                        nextName[firstOutput + 2 * chars + 1] = _foregroundSessions;
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload of the two-byte blend, reading alpha from bits 8–15 and the value
        /// from bits 0–7 of userDataDisposed.
        /// </summary>
        internal override void CheckAddin(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte _foregroundSessions, _colormap2;
            byte _screenGlobal = (byte)(userDataDisposed >> 8 & 0xFF);
            byte _parentCancel = (byte)(userDataDisposed & 0xFF);
            double _activitiesFitness, screenKcontrast, _dialogItem;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0 && _screenGlobal != 0)
                {
                    _colormap2 = nextName[firstOutput + 2 * chars];
                    _foregroundSessions = nextName[firstOutput + 2 * chars + 1];

                    // Coverage times the constant alpha over 255², then the same alpha growth as
                    // the array overload when the destination is not opaque.
                    _activitiesFitness = (childOptions[lockCache + chars] * _screenGlobal) / 255.0 / 255.0;
                    if (_foregroundSessions != 255)
                    {
                        _dialogItem = _foregroundSessions / 255.0;
                        _dialogItem = _dialogItem + _activitiesFitness - _dialogItem * _activitiesFitness;
                        _foregroundSessions = (byte)(_dialogItem * 255.0);
                        _activitiesFitness /= _dialogItem;
                    }
                    screenKcontrast = 1.0 - _activitiesFitness;

                    _colormap2 = (byte)((_colormap2 * screenKcontrast) + (_parentCancel * _activitiesFitness));

                    nextName[firstOutput + 2 * chars] = _colormap2;
                    nextName[firstOutput + 2 * chars + 1] = _foregroundSessions;
                }
            }
        }
    }
}
