/*
 * Blends source pixels into nextName in place with the color-dodge formula, brightening
 * destination channels according to the source and working in integer arithmetic on 0–255 values.
 * It covers packed ints with alpha in the top byte, four-byte pixels with alpha in byte 3,
 * three-byte opaque pixels, and one-byte pixels fed by two-byte value-alpha sources, each with an
 * array and a single-color overload. Every method scales the source alpha by coverage, skips zero
 * results, and picks per channel between a saturating branch and a division branch. Where the
 * destination has alpha, it then combines alphas as sa + da − sa·da.
 */
namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Overrides the same OptionsTree hooks as the alpha-over blender but with a dodge rule; it has
    /// no fields, so calls are independent of one another.
    /// </summary>
    internal class DeploymentEditor : OptionsTree
    {
        public DeploymentEditor()
        {
        }

        /// <summary>
        /// Packed-int array overload: source ints from childOptions, destination ints from
        /// firstOutput, coverage from captionSet. Color bytes enter the formula as read, with no
        /// premultiplying step, and every product of two bytes is brought back to 0–255 by &gt;&gt;
        /// 8.
        /// </summary>
        internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2;
            byte srcScreenText, srcIceLin, srcScreenText2, _foregroundItem;
            int _activitiesMedium, _screenSgrid, _countUsed2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    // source
                    srcScreenText = (byte)((userDataDisposed[childOptions + chars] >> 24) & 0xFF);
                    srcIceLin = (byte)((userDataDisposed[childOptions + chars] >> 16) & 0xFF);
                    srcScreenText2 = (byte)((userDataDisposed[childOptions + chars] >> 8) & 0xFF);
                    _foregroundItem = (byte)((userDataDisposed[childOptions + chars]) & 0xFF);

                    // apply global alpha on source
                    if (lockCache[captionSet + chars] < 255)
                    {
                        // Coverage scales alpha only when below 255, so full coverage keeps the
                        // source alpha exact; for example, alpha 200 at coverage 128 becomes
                        // (25600 + 255) >> 8 = 100.
                        srcScreenText = (byte)((srcScreenText * lockCache[captionSet + chars] + 255) >> 8);
                    }

                    // A source that ends up fully transparent leaves the destination untouched.
                    if (srcScreenText != 0)
                    {
                        // If source is not full transparent
                        // target
                        _foregroundSessions = (byte)((nextName[firstOutput + chars] >> 24) & 0xFF);
                        _originalText = (byte)((nextName[firstOutput + chars] >> 16) & 0xFF);
                        _parentBroadcast = (byte)((nextName[firstOutput + chars] >> 8) & 0xFF);
                        _colormap2 = (byte)((nextName[firstOutput + chars]) & 0xFF);

                        // The inverse alphas weight the parts where only one of source or
                        // destination is present, such as sc·(255−da) and dc·(255−sa).
                        inverseTargetAlpha = (byte)(255 - _foregroundSessions);
                        inverseSourceAlpha = (byte)(255 - srcScreenText);   // Inverse alpha of source

                        // Products of destination channels with source alpha; they feed both the
                        // branch test and the division branch.
                        scaledTarget = _originalText * srcScreenText;
                        _parentLbl = _parentBroadcast * srcScreenText;
                        _parentCancel = _colormap2 * srcScreenText;

                        _activitiesMedium = srcIceLin * _foregroundSessions;    // sb*ta
                        _screenSgrid = srcScreenText2 * _foregroundSessions;  // sg*ta
                        _countUsed2 = _foregroundItem * _foregroundSessions;    // sr*ta

                        // sa·da is the threshold each channel is compared against and the value a
                        // saturated channel is built from.
                        alphaProduct = srcScreenText * _foregroundSessions;  // a*ta

                        // When sc·da + dc·sa reaches sa·da, the channel saturates to (sa·da +
                        // sc·(255−da) + dc·(255−sa) + 255) >> 8. With sa = da = 255, source 200
                        // and destination 100 give 51000 + 25500 ≥ 65025, then 65280 >> 8 = 255.
                        // Otherwise, the destination product is divided by 255 minus sc·256/sa and
                        // the one-sided terms are added. Source 64 over 100 gives 16384 / 255 =
                        // 64, then 25500 / 191 = 133 plus 0, so 100 brightens to 133.
                        _originalText = (byte)((_activitiesMedium + scaledTarget >= alphaProduct) ?
                                                                 (alphaProduct + (srcIceLin * inverseTargetAlpha) + (_originalText * inverseSourceAlpha) + 255) >> 8 :
                                                                 ((scaledTarget / (255 - ((srcIceLin << 8) / srcScreenText))) +
                                                                 ((srcIceLin * inverseTargetAlpha + _originalText * inverseSourceAlpha + 255) >> 8)));

                        // The second and third channels repeat the same test and branches, each
                        // with its own products.
                        _parentBroadcast = (byte)((_screenSgrid + _parentLbl >= alphaProduct) ?
                                                                     (alphaProduct + (srcScreenText2 * inverseTargetAlpha) + (_parentBroadcast * inverseSourceAlpha) + 255) >> 8 :
                                                                     ((_parentLbl / (255 - ((srcScreenText2 << 8) / srcScreenText))) +
                                                                     ((srcScreenText2 * inverseTargetAlpha + _parentBroadcast * inverseSourceAlpha + 255) >> 8)));


                        _colormap2 = (byte)((_countUsed2 + _parentCancel >= alphaProduct) ?
                                                                 (alphaProduct + (_foregroundItem * inverseTargetAlpha) + (_colormap2 * inverseSourceAlpha) + 255) >> 8 :
                                                                 ((_parentCancel / (255 - ((_foregroundItem << 8) / srcScreenText))) +
                                                                 ((_foregroundItem * inverseTargetAlpha + _colormap2 * inverseSourceAlpha + 255) >> 8)));


                        // Alpha union with the same +255 bias; for example, 128 over 128 gives 128
                        // + 128 − (16639 >> 8) = 256 − 64 = 192.
                        _foregroundSessions = (byte)(srcScreenText + _foregroundSessions - ((srcScreenText * _foregroundSessions + 255) >> 8));
                        // Repacked in the read layout; the bytes occupy separate bit ranges, so
                        // addition works like OR.
                        nextName[firstOutput + chars] = (_foregroundSessions << 24) + (_originalText << 16) + (_parentBroadcast << 8) + (_colormap2);
                    }
                }
            }
        }

        /// <summary>
        /// Single-color packed-int overload; the same per-channel dodge is applied with a constant
        /// source and per-pixel coverage from childOptions starting at lockCache.
        /// </summary>
        internal override void JoinDrive(int[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2;
            byte srcScreenCheckbox, _iceLin, _foregroundSgrid, _screenItem;
            int _activitiesMedium, _screenSgrid, _countUsed2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    // The color is unpacked inside the loop because srcScreenCheckbox is
                    // overwritten by the coverage scaling for each pixel.
                    srcScreenCheckbox = (byte)((userDataDisposed >> 24) & 0xFF);
                    _iceLin = (byte)((userDataDisposed >> 16) & 0xFF);
                    _foregroundSgrid = (byte)((userDataDisposed >> 8) & 0xFF);
                    _screenItem = (byte)((userDataDisposed) & 0xFF);

                    // As in the array overload, only partial coverage changes the alpha, so full
                    // coverage uses the color's own alpha.
                    if (childOptions[lockCache + chars] < 255)
                    {
                        srcScreenCheckbox = (byte)((srcScreenCheckbox * childOptions[lockCache + chars] + 255) >> 8);
                    }

                    if (srcScreenCheckbox != 0)
                    {
                        _foregroundSessions = (byte)((nextName[firstOutput + chars] >> 24) & 0xFF);
                        _originalText = (byte)((nextName[firstOutput + chars] >> 16) & 0xFF);
                        _parentBroadcast = (byte)((nextName[firstOutput + chars] >> 8) & 0xFF);
                        _colormap2 = (byte)((nextName[firstOutput + chars]) & 0xFF);

                        inverseTargetAlpha = (byte)(255 - _foregroundSessions);
                        inverseSourceAlpha = (byte)(255 - srcScreenCheckbox);

                        scaledTarget = _originalText * srcScreenCheckbox;
                        _parentLbl = _parentBroadcast * srcScreenCheckbox;
                        _parentCancel = _colormap2 * srcScreenCheckbox;

                        _activitiesMedium = _iceLin * _foregroundSessions;
                        _screenSgrid = _foregroundSgrid * _foregroundSessions;
                        _countUsed2 = _screenItem * _foregroundSessions;

                        // Threshold sa·da for the saturate-or-divide choice made for each of the
                        // three channels below.
                        alphaProduct = srcScreenCheckbox * _foregroundSessions;

                        _originalText = (byte)((_activitiesMedium + scaledTarget >= alphaProduct) ?
                                                                (alphaProduct + (_iceLin * inverseTargetAlpha) + (_originalText * inverseSourceAlpha) + 255) >> 8 :
                                                                ((scaledTarget / (255 - ((_iceLin << 8) / srcScreenCheckbox))) +
                                                                ((_iceLin * inverseTargetAlpha + _originalText * inverseSourceAlpha + 255) >> 8)));

                        _parentBroadcast = (byte)((_screenSgrid + _parentLbl >= alphaProduct) ?
                                                                    (alphaProduct + (_foregroundSgrid * inverseTargetAlpha) + (_parentBroadcast * inverseSourceAlpha) + 255) >> 8 :
                                                                    ((_parentLbl / (255 - ((_foregroundSgrid << 8) / srcScreenCheckbox))) +
                                                                    ((_foregroundSgrid * inverseTargetAlpha + _parentBroadcast * inverseSourceAlpha + 255) >> 8)));


                        _colormap2 = (byte)((_countUsed2 + _parentCancel >= alphaProduct) ?
                                                                (alphaProduct + (_screenItem * inverseTargetAlpha) + (_colormap2 * inverseSourceAlpha) + 255) >> 8 :
                                                                ((_parentCancel / (255 - ((_screenItem << 8) / srcScreenCheckbox))) +
                                                                ((_screenItem * inverseTargetAlpha + _colormap2 * inverseSourceAlpha + 255) >> 8)));


                        // New destination alpha, combined with the same biased union as the array
                        // overload.
                        _foregroundSessions = (byte)(srcScreenCheckbox + _foregroundSessions - ((srcScreenCheckbox * _foregroundSessions + 255) >> 8));
                        nextName[firstOutput + chars] = (_foregroundSessions << 24) + (_originalText << 16) + (_parentBroadcast << 8) + (_colormap2);
                    }
                }
            }
        }

        /// <summary>
        /// Four-byte array overload: color in bytes 0–2 and alpha in byte 3 on both sides, with
        /// offsets stepping by 4 per pixel and coverage by 1. The arithmetic is identical to the
        /// packed-int version, so results match for the same channel values.
        /// </summary>
        internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2;
            byte srcScreenCheckbox, _iceLin, _foregroundSgrid, _screenItem;
            int _activitiesMedium, _screenSgrid, _countUsed2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    _iceLin = userDataDisposed[childOptions + 4 * chars];
                    _foregroundSgrid = userDataDisposed[childOptions + 4 * chars + 1];
                    _screenItem = userDataDisposed[childOptions + 4 * chars + 2];
                    srcScreenCheckbox = userDataDisposed[childOptions + 4 * chars + 3];

                    // Alpha is scaled by coverage with the biased shift only when coverage is
                    // partial.
                    if (lockCache[captionSet + chars] < 255)
                    {
                        srcScreenCheckbox = (byte)((srcScreenCheckbox * lockCache[captionSet + chars] + 255) >> 8);
                    }

                    if (srcScreenCheckbox != 0)
                    {
                        // Destination alpha comes from byte 3 and is both a weight in the formula
                        // and an input to the alpha union.
                        _originalText = nextName[firstOutput + 4 * chars];
                        _parentBroadcast = nextName[firstOutput + 4 * chars + 1];
                        _colormap2 = nextName[firstOutput + 4 * chars + 2];
                        _foregroundSessions = nextName[firstOutput + 4 * chars + 3];

                        inverseTargetAlpha = (byte)(255 - _foregroundSessions);
                        inverseSourceAlpha = (byte)(255 - srcScreenCheckbox);

                        scaledTarget = _originalText * srcScreenCheckbox;
                        _parentLbl = _parentBroadcast * srcScreenCheckbox;
                        _parentCancel = _colormap2 * srcScreenCheckbox;

                        _activitiesMedium = _iceLin * _foregroundSessions;
                        _screenSgrid = _foregroundSgrid * _foregroundSessions;
                        _countUsed2 = _screenItem * _foregroundSessions;

                        // sa·da threshold; when the destination is fully transparent it is 0, so
                        // every channel takes the saturating branch.
                        alphaProduct = srcScreenCheckbox * _foregroundSessions;

                        _originalText = (byte)((_activitiesMedium + scaledTarget >= alphaProduct) ?
                                                                (alphaProduct + (_iceLin * inverseTargetAlpha) + (_originalText * inverseSourceAlpha) + 255) >> 8 :
                                                                ((scaledTarget / (255 - ((_iceLin << 8) / srcScreenCheckbox))) +
                                                                ((_iceLin * inverseTargetAlpha + _originalText * inverseSourceAlpha + 255) >> 8)));

                        _parentBroadcast = (byte)((_screenSgrid + _parentLbl >= alphaProduct) ?
                                                                    (alphaProduct + (_foregroundSgrid * inverseTargetAlpha) + (_parentBroadcast * inverseSourceAlpha) + 255) >> 8 :
                                                                    ((_parentLbl / (255 - ((_foregroundSgrid << 8) / srcScreenCheckbox))) +
                                                                    ((_foregroundSgrid * inverseTargetAlpha + _parentBroadcast * inverseSourceAlpha + 255) >> 8)));


                        _colormap2 = (byte)((_countUsed2 + _parentCancel >= alphaProduct) ?
                                                               (alphaProduct + (_screenItem * inverseTargetAlpha) + (_colormap2 * inverseSourceAlpha) + 255) >> 8 :
                                                               ((_parentCancel / (255 - ((_screenItem << 8) / srcScreenCheckbox))) +
                                                               ((_screenItem * inverseTargetAlpha + _colormap2 * inverseSourceAlpha + 255) >> 8)));


                        // Alpha union first, then all four bytes are stored so the new alpha is
                        // kept with the color.
                        _foregroundSessions = (byte)(srcScreenCheckbox + _foregroundSessions - ((srcScreenCheckbox * _foregroundSessions + 255) >> 8));
                        nextName[firstOutput + 4 * chars] = (_originalText);
                        nextName[firstOutput + 4 * chars + 1] = (_parentBroadcast);
                        nextName[firstOutput + 4 * chars + 2] = (_colormap2);
                        nextName[firstOutput + 4 * chars + 3] = (_foregroundSessions);
                    }
                }
            }
        }

        /// <summary>
        /// Single-color four-byte overload: bits 16, 8 and 0 become bytes 0, 1 and 2, and bits
        /// 24–31 give the alpha scaled by each pixel's coverage.
        /// </summary>
        internal override void JoinDrive(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte _foregroundSessions, _originalText, _parentBroadcast, _colormap2;
            byte srcScreenCheckbox, _iceLin, _foregroundSgrid, _screenItem;
            int _activitiesMedium, _screenSgrid, _countUsed2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    // Re-read each pixel because the alpha variable is replaced by its
                    // coverage-scaled value below.
                    srcScreenCheckbox = (byte)((userDataDisposed >> 24) & 0xFF);
                    _iceLin = (byte)((userDataDisposed >> 16) & 0xFF);
                    _foregroundSgrid = (byte)((userDataDisposed >> 8) & 0xFF);
                    _screenItem = (byte)((userDataDisposed) & 0xFF);

                    if (childOptions[lockCache + chars] < 255)
                    {
                        srcScreenCheckbox = (byte)((srcScreenCheckbox * childOptions[lockCache + chars] + 255) >> 8);
                    }

                    if (srcScreenCheckbox != 0)
                    {
                        _originalText = nextName[firstOutput + 4 * chars];
                        _parentBroadcast = nextName[firstOutput + 4 * chars + 1];
                        _colormap2 = nextName[firstOutput + 4 * chars + 2];
                        _foregroundSessions = nextName[firstOutput + 4 * chars + 3];

                        inverseTargetAlpha = (byte)(255 - _foregroundSessions);
                        inverseSourceAlpha = (byte)(255 - srcScreenCheckbox);

                        scaledTarget = _originalText * srcScreenCheckbox;
                        _parentLbl = _parentBroadcast * srcScreenCheckbox;
                        _parentCancel = _colormap2 * srcScreenCheckbox;

                        _activitiesMedium = _iceLin * _foregroundSessions;
                        _screenSgrid = _foregroundSgrid * _foregroundSessions;
                        _countUsed2 = _screenItem * _foregroundSessions;

                        // Threshold for the per-channel branch choice, as in the other overloads.
                        alphaProduct = srcScreenCheckbox * _foregroundSessions;

                        _originalText = (byte)((_activitiesMedium + scaledTarget >= alphaProduct) ?
                                                                (alphaProduct + (_iceLin * inverseTargetAlpha) + (_originalText * inverseSourceAlpha) + 255) >> 8 :
                                                                ((scaledTarget / (255 - ((_iceLin << 8) / srcScreenCheckbox))) +
                                                                ((_iceLin * inverseTargetAlpha + _originalText * inverseSourceAlpha + 255) >> 8)));

                        _parentBroadcast = (byte)((_screenSgrid + _parentLbl >= alphaProduct) ?
                                                                    (alphaProduct + (_foregroundSgrid * inverseTargetAlpha) + (_parentBroadcast * inverseSourceAlpha) + 255) >> 8 :
                                                                    ((_parentLbl / (255 - ((_foregroundSgrid << 8) / srcScreenCheckbox))) +
                                                                    ((_foregroundSgrid * inverseTargetAlpha + _parentBroadcast * inverseSourceAlpha + 255) >> 8)));


                        _colormap2 = (byte)((_countUsed2 + _parentCancel >= alphaProduct) ?
                                                                (alphaProduct + (_screenItem * inverseTargetAlpha) + (_colormap2 * inverseSourceAlpha) + 255) >> 8 :
                                                                ((_parentCancel / (255 - ((_screenItem << 8) / srcScreenCheckbox))) +
                                                                ((_screenItem * inverseTargetAlpha + _colormap2 * inverseSourceAlpha + 255) >> 8)));


                        // The destination alpha in byte 3 is updated with the biased union before
                        // the four bytes are written.
                        _foregroundSessions = (byte)(srcScreenCheckbox + _foregroundSessions - ((srcScreenCheckbox * _foregroundSessions + 255) >> 8));
                        nextName[firstOutput + 4 * chars] = (_originalText);
                        nextName[firstOutput + 4 * chars + 1] = (_parentBroadcast);
                        nextName[firstOutput + 4 * chars + 2] = (_colormap2);
                        nextName[firstOutput + 4 * chars + 3] = (_foregroundSessions);
                    }
                }
            }
        }

        /// <summary>
        /// Three-byte destination with no stored alpha: srcFont fixes the destination alpha at 255,
        /// so the pixel is treated as opaque throughout. The four-byte source gives color from
        /// bytes 0–2 and alpha from byte 3. Offsets step by 4 on the source and 3 on the
        /// destination.
        /// </summary>
        internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte srcFont = 0xFF;
            byte _foregroundFilm, _screenItem, _foregroundItem;
            byte srcScreenCheckbox, _iceLin, _foregroundSgrid, _screenItem2;
            int _foregroundFilm2, _foregroundFilm3, _foregroundItem2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    _iceLin = userDataDisposed[childOptions + 4 * chars];
                    _foregroundSgrid = userDataDisposed[childOptions + 4 * chars + 1];
                    _screenItem2 = userDataDisposed[childOptions + 4 * chars + 2];
                    srcScreenCheckbox = userDataDisposed[childOptions + 4 * chars + 3];

                    // Coverage scaling applies only to partial coverage, using the same biased
                    // shift as the other overloads.
                    if (lockCache[captionSet + chars] < 255)
                    {
                        srcScreenCheckbox = (byte)((srcScreenCheckbox * lockCache[captionSet + chars] + 255) >> 8);
                    }

                    if (srcScreenCheckbox != 0)
                    {
                        _foregroundFilm = nextName[firstOutput + 3 * chars];
                        _screenItem = nextName[firstOutput + 3 * chars + 1];
                        _foregroundItem = nextName[firstOutput + 3 * chars + 2];

                        // With srcFont at 255 this is always 0, so the sc·(255−da) terms vanish
                        // from both branches.
                        inverseTargetAlpha = (byte)(255 - srcFont);
                        inverseSourceAlpha = (byte)(255 - srcScreenCheckbox);

                        scaledTarget = _foregroundFilm * srcScreenCheckbox;
                        _parentLbl = _screenItem * srcScreenCheckbox;
                        _parentCancel = _foregroundItem * srcScreenCheckbox;

                        // Source channels times the fixed destination alpha 255, used in the
                        // branch test.
                        _foregroundFilm2 = _iceLin * srcFont;
                        _foregroundFilm3 = _foregroundSgrid * srcFont;
                        _foregroundItem2 = _screenItem2 * srcFont;

                        // Threshold sa·255; a channel saturates when sc·255 + dc·sa reaches it.
                        alphaProduct = srcScreenCheckbox * srcFont;

                        _foregroundFilm = (byte)((_foregroundFilm2 + scaledTarget >= alphaProduct) ?
                                                               (alphaProduct + (_iceLin * inverseTargetAlpha) + (_foregroundFilm * inverseSourceAlpha) + 255) >> 8 :
                                                               ((scaledTarget / (255 - ((_iceLin << 8) / srcScreenCheckbox))) +
                                                               ((_iceLin * inverseTargetAlpha + _foregroundFilm * inverseSourceAlpha + 255) >> 8)));

                        _screenItem = (byte)((_foregroundFilm3 + _parentLbl >= alphaProduct) ?
                                                                   (alphaProduct + (_foregroundSgrid * inverseTargetAlpha) + (_screenItem * inverseSourceAlpha) + 255) >> 8 :
                                                                   ((_parentLbl / (255 - ((_foregroundSgrid << 8) / srcScreenCheckbox))) +
                                                                   ((_foregroundSgrid * inverseTargetAlpha + _screenItem * inverseSourceAlpha + 255) >> 8)));


                        _foregroundItem = (byte)((_foregroundItem2 + _parentCancel >= alphaProduct) ?
                                                                 (alphaProduct + (_screenItem2 * inverseTargetAlpha) + (_foregroundItem * inverseSourceAlpha) + 255) >> 8 :
                                                                 ((_parentCancel / (255 - ((_screenItem2 << 8) / srcScreenCheckbox))) +
                                                                 ((_screenItem2 * inverseTargetAlpha + _foregroundItem * inverseSourceAlpha + 255) >> 8)));


                        // Only three color bytes are written; the source alpha is used solely as a
                        // weight and is not stored.
                        nextName[firstOutput + 3 * chars] = (_foregroundFilm);
                        nextName[firstOutput + 3 * chars + 1] = (_screenItem);
                        nextName[firstOutput + 3 * chars + 2] = (_foregroundItem);
                    }
                }
            }
        }

        /// <summary>
        /// Single-color overload of the three-byte dodge; the color's top byte is the alpha, scaled
        /// per pixel by coverage, and bits 16, 8 and 0 feed bytes 0, 1 and 2.
        /// </summary>
        internal override void UncheckOptions(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte srcFont = 0xFF;
            byte _foregroundFilm, _screenItem, _foregroundItem;
            byte srcScreenCheckbox, _iceLin, _foregroundSgrid, _screenItem2;
            int _foregroundFilm2, _foregroundFilm3, _foregroundItem2;
            int alphaProduct, scaledTarget, _parentLbl, _parentCancel;
            byte inverseSourceAlpha, inverseTargetAlpha;
            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    // Unpacked inside the loop because srcScreenCheckbox is replaced with the
                    // coverage-scaled alpha each pixel.
                    srcScreenCheckbox = (byte)((userDataDisposed >> 24) & 0xFF);
                    _iceLin = (byte)((userDataDisposed >> 16) & 0xFF);
                    _foregroundSgrid = (byte)((userDataDisposed >> 8) & 0xFF);
                    _screenItem2 = (byte)((userDataDisposed) & 0xFF);

                    if (childOptions[lockCache + chars] < 255)
                    {
                        srcScreenCheckbox = (byte)((srcScreenCheckbox * childOptions[lockCache + chars] + 255) >> 8);
                    }

                    if (srcScreenCheckbox != 0)
                    {
                        _foregroundFilm = nextName[firstOutput + 3 * chars];
                        _screenItem = nextName[firstOutput + 3 * chars + 1];
                        _foregroundItem = nextName[firstOutput + 3 * chars + 2];

                        inverseTargetAlpha = (byte)(255 - srcFont);
                        inverseSourceAlpha = (byte)(255 - srcScreenCheckbox);

                        scaledTarget = _foregroundFilm * srcScreenCheckbox;
                        _parentLbl = _screenItem * srcScreenCheckbox;
                        _parentCancel = _foregroundItem * srcScreenCheckbox;

                        _foregroundFilm2 = _iceLin * srcFont;
                        _foregroundFilm3 = _foregroundSgrid * srcFont;
                        _foregroundItem2 = _screenItem2 * srcFont;

                        // Threshold with the destination alpha fixed at 255, as in the array
                        // overload.
                        alphaProduct = srcScreenCheckbox * srcFont;

                        _foregroundFilm = (byte)((_foregroundFilm2 + scaledTarget >= alphaProduct) ?
                                                               (alphaProduct + (_iceLin * inverseTargetAlpha) + (_foregroundFilm * inverseSourceAlpha) + 255) >> 8 :
                                                               ((scaledTarget / (255 - ((_iceLin << 8) / srcScreenCheckbox))) +
                                                               ((_iceLin * inverseTargetAlpha + _foregroundFilm * inverseSourceAlpha + 255) >> 8)));

                        _screenItem = (byte)((_foregroundFilm3 + _parentLbl >= alphaProduct) ?
                                                                   (alphaProduct + (_foregroundSgrid * inverseTargetAlpha) + (_screenItem * inverseSourceAlpha) + 255) >> 8 :
                                                                   ((_parentLbl / (255 - ((_foregroundSgrid << 8) / srcScreenCheckbox))) +
                                                                   ((_foregroundSgrid * inverseTargetAlpha + _screenItem * inverseSourceAlpha + 255) >> 8)));


                        _foregroundItem = (byte)((_foregroundItem2 + _parentCancel >= alphaProduct) ?
                                                                 (alphaProduct + (_screenItem2 * inverseTargetAlpha) + (_foregroundItem * inverseSourceAlpha) + 255) >> 8 :
                                                                 ((_parentCancel / (255 - ((_screenItem2 << 8) / srcScreenCheckbox))) +
                                                                 ((_screenItem2 * inverseTargetAlpha + _foregroundItem * inverseSourceAlpha + 255) >> 8)));


                        // Writes the three color bytes; there is no alpha byte in this layout to
                        // update.
                        nextName[firstOutput + 3 * chars] = (_foregroundFilm);
                        nextName[firstOutput + 3 * chars + 1] = (_screenItem);
                        nextName[firstOutput + 3 * chars + 2] = (_foregroundItem);
                    }
                }
            }
        }

        /// <summary>
        /// One-byte destination fed by two-byte source pixels of value then alpha. It applies the
        /// single-channel dodge with the destination alpha fixed at 255 and writes only the value
        /// byte.
        /// </summary>
        internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, byte[] userDataDisposed, int childOptions, byte[] lockCache, int captionSet)
        {
            byte srcFont = 0xFF;
            byte srcRect2, srcLin, srcLin2;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (lockCache[captionSet + chars] != 0)
                {
                    srcLin2 = userDataDisposed[childOptions + 2 * chars];
                    srcLin = userDataDisposed[childOptions + 2 * chars + 1];

                    // Only partial coverage rescales the source alpha, so full coverage keeps it
                    // exact.
                    if (lockCache[captionSet + chars] < 255)
                    {
                        srcLin = (byte)((srcLin * lockCache[captionSet + chars] + 255) >> 8);
                    }

                    if (srcLin != 0)
                    {
                        srcRect2 = nextName[firstOutput + chars];

                        byte inverseTargetAlpha = (byte)(255 - srcFont);
                        byte inverseSourceAlpha = (byte)(255 - srcLin);

                        int scaledTarget = srcRect2 * srcLin;           // d*ca
                        int scaledSource = srcLin2 * srcFont;            // s*a
                        int alphaProduct = srcLin * srcFont;             // ca*a

                        // Same two branches as the color layouts. With alpha 255, source 64 and
                        // destination 100 fall below the threshold (16320 + 25500 < 65025), then
                        // 16384 / 255 = 64 and 25500 / 191 = 133, so the byte becomes 133.
                        srcRect2 = (byte)((scaledSource + scaledTarget >= alphaProduct) ?
                                                        (alphaProduct + srcLin2 * inverseTargetAlpha + srcRect2 * inverseSourceAlpha + 255) >> 8 :
                                                        ((scaledTarget / (255 - ((srcLin2 << 8) / srcLin))) +
                                                        ((srcLin2 * inverseTargetAlpha + srcRect2 * inverseSourceAlpha + 255) >> 8)));

                        nextName[firstOutput + chars] = (srcRect2);
                    }
                }
            }
        }

        /// <summary>
        /// Single-value overload: bits 8–15 of userDataDisposed are the alpha and bits 0–7 the
        /// value. Both are re-read each pixel because the alpha is replaced by its coverage-scaled
        /// result.
        /// </summary>
        internal override void ListMemory(byte[] nextName, int firstOutput, int optionsHandle, int userDataDisposed, byte[] childOptions, int lockCache)
        {
            byte srcFont = 0xFF;
            byte srcRect2;
            byte srcLin, _screenSgrid;

            for (int chars = 0; chars < optionsHandle; chars++)
            {
                if (childOptions[lockCache + chars] != 0)
                {
                    srcLin = (byte)((userDataDisposed >> 8) & 0xFF);
                    _screenSgrid = (byte)((userDataDisposed) & 0xFF);

                    if (childOptions[lockCache + chars] < 255)
                    {
                        srcLin = (byte)((srcLin * childOptions[lockCache + chars] + 255) >> 8);
                    }

                    // A zero scaled alpha, from either the color or the coverage, leaves the
                    // destination byte unchanged.
                    if (srcLin != 0)
                    {
                        srcRect2 = nextName[firstOutput + chars];

                        byte inverseTargetAlpha = (byte)(255 - srcFont);
                        byte inverseSourceAlpha = (byte)(255 - srcLin);

                        int scaledTarget = srcRect2 * srcLin;           // d*ca
                        int scaledSource = _screenSgrid * srcFont;            // s*a
                        int alphaProduct = srcLin * srcFont;             // ca*a

                        // Same single-channel dodge as the array overload, with the constant value
                        // standing in for the source byte.
                        srcRect2 = (byte)((scaledSource + scaledTarget >= alphaProduct) ?
                                                        (alphaProduct + _screenSgrid * inverseTargetAlpha + srcRect2 * inverseSourceAlpha + 255) >> 8 :
                                                        ((scaledTarget / (255 - ((_screenSgrid << 8) / srcLin))) +
                                                        ((_screenSgrid * inverseTargetAlpha + srcRect2 * inverseSourceAlpha + 255) >> 8)));

                        nextName[firstOutput + chars] = (srcRect2);
                    }
                }
            }

        }
    }
}
