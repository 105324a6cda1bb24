/*
 * Composites source pixels onto a destination buffer in place under a per-pixel coverage mask,
 * using integer arithmetic that divides by 256 with a +0xff bias. Each channel blends as the
 * larger of source-times-destination-alpha and destination-times-source-alpha, plus each side's
 * part not covered by the other, which is the premultiplied lighten composite. Every overload
 * either reads source pixels from an array at an offset or applies one packed colour to every
 * covered pixel. DisableNode handles four-channel pixels as packed ints or RGBA bytes,
 * HideBookmark three-byte RGB, ResolveControl single bytes, and CheckToolbox value-and-alpha byte
 * pairs.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Keeps no fields, so calls need no set-up or order. In every overload the destination is the
    /// first array, starting at nextContainer, and valuesMap pixels are processed; a pixel whose
    /// mask byte is zero, or whose mask-scaled source alpha is zero, is left exactly as it was.
    /// </summary>
    internal class AssistantService : PageSite
    {
        public AssistantService()
        {

        }

        /// <summary>
        /// Pixels are packed ints with alpha in bits 24-31, then red, green and blue. Pixel i reads
        /// timer[nextContainer + i], captionEnabled[containerID + i] and mask byte
        /// cancelMap[windowLength + i]. The destination is read as straight colour, blended in
        /// premultiplied form, then divided back to straight colour under its new alpha.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
            byte dr, dg, db, da;
            byte sa1, sr, sg, sb;
            byte msr, msg, msb;
            byte msr1, msg1, msb1;
		    for (int i = 0; i < valuesMap; i++)
		    {
			    // A zero mask byte skips the pixel before anything is read from the source.
			    if (cancelMap[windowLength + i] != 0)
			    {
				    // The & 0xff after each shift matters because >> on an int copies the sign
				    // bit, and a source with alpha of 128 or more is a negative int.
				    sa1 = (byte)((captionEnabled[containerID + i] >> 24) & 0xff);
				    sr = (byte)((captionEnabled[containerID + i] >> 16) & 0xff);
				    sg = (byte)((captionEnabled[containerID + i] >> 8) & 0xff);
				    sb = (byte)((captionEnabled[containerID + i] & 0xff));
				    // A full mask keeps the source alpha; a partial one scales it by roughly
				    // mask/256, rounded up by the +0xff: alpha 200 under mask 128 gives (25600 +
				    // 255) >> 8 = 100.
				    if (cancelMap[windowLength + i] < 255)
					    sa1 = (byte)((sa1* cancelMap[windowLength + i] + 0xff) >> 8);
				    // Skipping a zero alpha also guarantees sa1 is at least 1 below, which keeps
				    // the new alpha nonzero for the division.
				    if (sa1 != 0)
				    {
					    // Premultiply the source by its coverage: sr 200 with sa1 128 gives (25600
					    // + 255) >> 8 = 100.
					    msr = (byte)((sr*sa1 + 0xff) >> 8); 
					    msg = (byte)((sg*sa1 + 0xff) >> 8); 
					    msb = (byte)((sb*sa1 + 0xff) >> 8); 

					    da = (byte)((timer[nextContainer + i] >> 24) & 0xff);
					    dr = (byte)((timer[nextContainer + i] >> 16) & 0xff);
					    dg = (byte)((timer[nextContainer + i] >> 8) & 0xff);
					    db = (byte)((timer[nextContainer + i] & 0xff));

					    // Premultiply the destination the same way; against an opaque destination
					    // this returns every channel value unchanged, e.g. dr 100 with da 255
					    // gives 25755 >> 8 = 100.
					    msr1 = (byte)((dr*da + 0xff) >> 8); 
					    msg1 = (byte)((dg*da + 0xff) >> 8); 
					    msb1 = (byte)((db*da + 0xff) >> 8); 

					    // The complements are each side's uncovered share. Continuing the example
					    // (msr 100, msr1 100, sa1 128, da 255), red in the blend below becomes
					    // (max(25500, 12800) + 0 + 100 * 127 + 255) >> 8 = 38455 >> 8 = 150.
					    byte da_invert = (byte)(0xff - da);
					    byte sa1_invert = (byte)(0xff - sa1);

					    // The numerator is at most 255*255*2 plus 255, so it fits in an int. A
					    // pixel is usually drawn with a single byte per channel, though, so the
					    // cast to byte wraps any sum above 255 after the shift. The result is
					    // premultiplied-scale, so it is divided by the new alpha before it is stored.
					    dr = (byte)((Math.Max(msr*da, msr1*sa1) + msr*da_invert + msr1*sa1_invert + 0xff) >> 8);
					    dg = (byte)((Math.Max(msg*da, msg1*sa1) + msg*da_invert + msg1*sa1_invert + 0xff) >> 8);
					    db = (byte)((Math.Max(msb*da, msb1*sa1) + msb*da_invert + msb1*sa1_invert + 0xff) >> 8);

                        // Alpha union sa1 + da minus their rounded product over 256. Because sa1
                        // is between 1 and 255 the result stays between sa1 and 255, so the byte
                        // cast does not wrap and the divisions below never see zero; sa1 128 over
                        // da 255 gives 383 - 128 = 255.
                        da = (byte)(sa1 + da - ((sa1*da + 0xff) >> 8));
                        // Back to straight colour, capped at 255; in the example 150 * 255 / 255
                        // stays 150. Over a transparent destination (da 0) the new alpha equals
                        // sa1, so this roughly undoes the source premultiply.
                        dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                        dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                        db = (byte)System.Math.Min(0xff, db * 0xff / da);

                        // da << 24 sets the sign bit when alpha is 128 or more; shifts are never
                        // overflow-checked, so this rebuilds the same packing the reads above
                        // expect.
                        timer[nextContainer + i] = (da << 24) +
									 (dr << 16) +
									 (dg << 8) +
									 (db);
				    }
			    }
            }
            }
        }

        /// <summary>
        /// Solid-colour form: every covered pixel blends with the one packed colour captionEnabled,
        /// and here containerID is the mask array and cancelMap its start offset.
        /// </summary>
        internal override void DisableNode(int[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte dr, dg, db, da;
            byte sa1;
            byte msr, msg, msb;
            byte msr1, msg1, msb1;
            // Colour channels are unpacked once; alpha is reloaded inside the loop because mask
            // scaling overwrites sa1 for each pixel.
            byte csr = (byte)((captionEnabled >> 16) & 0xff);
            byte csg = (byte)((captionEnabled >> 8) & 0xff);
            byte csb = (byte)((captionEnabled) & 0xff);

            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    sa1 = (byte)((captionEnabled >> 24) & 0xff);
				    if (containerID[cancelMap + i ] < 255)
					    sa1 = (byte)((sa1* containerID[cancelMap + i ] + 0xff) >> 8);
				    if (sa1 != 0)
				    {
					    msr = (byte)((csr*sa1 + 0xff) >> 8); 
					    msg = (byte)((csg*sa1 + 0xff) >> 8);
					    msb = (byte)((csb*sa1 + 0xff) >> 8); 

					    da = (byte)((timer[nextContainer + i] >> 24) & 0xff);
					    dr = (byte)((timer[nextContainer + i] >> 16) & 0xff);
					    dg = (byte)((timer[nextContainer + i] >> 8) & 0xff);
					    db = (byte)((timer[nextContainer + i] & 0xff));

					    msr1 = (byte)((dr*da + 0xff) >> 8); 
					    msg1 = (byte)((dg*da + 0xff) >> 8); 
					    msb1 = (byte)((db*da + 0xff) >> 8); 

					    byte da_invert = (byte)(0xff - da);
					    byte sa1_invert = (byte)(0xff - sa1);

					    dr = (byte)((Math.Max(msr*da, msr1*sa1) + msr*da_invert + msr1*sa1_invert + 0xff) >> 8);
					    dg = (byte)((Math.Max(msg*da, msg1*sa1) + msg*da_invert + msg1*sa1_invert + 0xff) >> 8);
					    db = (byte)((Math.Max(msb*da, msb1*sa1) + msb*da_invert + msb1*sa1_invert + 0xff) >> 8);

                        da = (byte)(sa1 + da - ((sa1*da + 0xff) >> 8));
                        dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                        dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                        db = (byte)System.Math.Min(0xff, db * 0xff / da);

                        timer[nextContainer + i] = (da << 24) +
									 (dr << 16) +
									 (dg << 8) +
									 (db);
			        }
		        }
            }
        }

        /// <summary>
        /// RGBA byte form: four bytes per pixel in R, G, B, A order, so pixel i starts at offset +
        /// 4 * i in source and destination while the mask still has one byte per pixel. The
        /// arithmetic matches the packed-int overload step for step.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
            byte dr, dg, db, da;
            byte sa1, sr, sg, sb;
            byte msr, msg, msb;
            byte msr1, msg1, msb1;
            for (int i = 0; i < valuesMap; i++)
            {
                if (cancelMap[windowLength + i] != 0)
                {
                    sr = captionEnabled[containerID + 4 * i];
                    sg = captionEnabled[containerID + 4 * i + 1];
                    sb = captionEnabled[containerID + 4 * i + 2];
                    sa1 = captionEnabled[containerID + 4 * i + 3];
				    if (cancelMap[windowLength + i] < 255)
					    sa1 = (byte)((sa1* cancelMap[windowLength + i] + 0xff) >> 8);
				    if (sa1 != 0)
				    {
					    msr = (byte)((sr * sa1 + 0xff) >> 8); 
					    msg = (byte)((sg*sa1 + 0xff) >> 8); 
					    msb = (byte)((sb*sa1 + 0xff) >> 8); 

					    // Destination bytes are read in the same R, G, B, A order as the source,
					    // and written back in that order with alpha last.
					    dr = timer[nextContainer + 4 * i];
					    dg = timer[nextContainer + 4 * i + 1];
					    db = timer[nextContainer + 4 * i + 2];
                        da = timer[nextContainer + 4 * i + 3];

					    msr1 = (byte)((dr*da + 0xff) >> 8); 
					    msg1 = (byte)((dg*da + 0xff) >> 8); 
					    msb1 = (byte)((db*da + 0xff) >> 8); 

					    byte da_invert = (byte)(0xff - da);
					    byte sa1_invert = (byte)(0xff - sa1);

					    dr = (byte)((Math.Max(msr*da, msr1*sa1) + msr*da_invert + msr1*sa1_invert + 0xff) >> 8);
					    dg = (byte)((Math.Max(msg*da, msg1*sa1) + msg*da_invert + msg1*sa1_invert + 0xff) >> 8);
					    db = (byte)((Math.Max(msb*da, msb1*sa1) + msb*da_invert + msb1*sa1_invert + 0xff) >> 8);

                        da = (byte)(sa1 + da - ((sa1*da + 0xff) >> 8));
                        dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                        dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                        db = (byte)System.Math.Min(0xff, db * 0xff / da);

                        timer[nextContainer + 4 * i] = dr;
                        timer[nextContainer + 4 * i + 1] = dg;
                        timer[nextContainer + 4 * i + 2] = db;
                        timer[nextContainer + 4 * i + 3] = da;
				    }
			    }
            }
            }
        }

        /// <summary>
        /// Solid colour onto RGBA bytes, with containerID as the mask array and cancelMap its
        /// offset; csr, csg and csb are unpacked once and alpha is taken for each pixel from bits
        /// 24-31.
        /// </summary>
        internal override void DisableNode(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
		    byte dr, dg, db, da;
		    byte sa1;
		    byte msr, msg, msb;
		    byte msr1, msg1, msb1;
            byte csr = (byte)((captionEnabled >> 16) & 0xff);
            byte csg = (byte)((captionEnabled >> 8) & 0xff);
            byte csb = (byte)((captionEnabled) & 0xff);

            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    sa1 = (byte)((captionEnabled >> 24) & 0xff);
				    if (containerID[cancelMap + i] < 255)
					    sa1 = (byte)((sa1* containerID[cancelMap + i]+ 0xff) >> 8); 
				    if (sa1 != 0)
				    {
					    msr = (byte)((csr*sa1 + 0xff) >> 8); 
					    msg = (byte)((csg*sa1 + 0xff) >> 8); 
					    msb = (byte)((csb*sa1 + 0xff) >> 8); 

					    dr = timer[nextContainer + 4 * i];
					    dg = timer[nextContainer + 4 * i + 1];
					    db = timer[nextContainer + 4 * i + 2];
                        da = timer[nextContainer + 4 * i + 3];

					    msr1 = (byte)((dr*da + 0xff) >> 8); 
					    msg1 = (byte)((dg*da + 0xff) >> 8); 
					    msb1 = (byte)((db*da + 0xff) >> 8); 

					    byte da_invert = (byte)(0xff - da);
					    byte sa1_invert = (byte)(0xff - sa1);

					    dr = (byte)((Math.Max(msr*da, msr1*sa1) + msr*da_invert + msr1*sa1_invert + 0xff) >> 8);
					    dg = (byte)((Math.Max(msg*da, msg1*sa1) + msg*da_invert + msg1*sa1_invert + 0xff) >> 8);
					    db = (byte)((Math.Max(msb*da, msb1*sa1) + msb*da_invert + msb1*sa1_invert + 0xff) >> 8);

                        da = (byte)(sa1 + da - ((sa1*da + 0xff) >> 8));
                        dr = (byte)System.Math.Min(0xff, dr * 0xff / da);
                        dg = (byte)System.Math.Min(0xff, dg * 0xff / da);
                        db = (byte)System.Math.Min(0xff, db * 0xff / da);

                        timer[nextContainer + 4 * i] = dr;
                        timer[nextContainer + 4 * i + 1] = dg;
                        timer[nextContainer + 4 * i + 2] = db;
                        timer[nextContainer + 4 * i + 3] = da;
				    }
			    }
		    }
        }

        /// <summary>
        /// Three-byte RGB destination under a four-byte RGBA source. The destination has no alpha,
        /// so da is fixed at 0xff: da_invert is 0, the destination premultiply returns each channel
        /// unchanged, and the blend reduces to (max(src * 255, dst * sa1) + dst * (255 - sa1) +
        /// 255) &gt;&gt; 8.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
		    byte da = 0xff;
		    byte sa1, sr, sg, sb;
		    {
			    byte msr, msg, msb;
			    byte dr, dg, db, msdr, msdg, msdb;
                for (int i = 0; i < valuesMap; i++)
                {
                    if (cancelMap[windowLength+i] != 0)
                    {
                        sr = captionEnabled[containerID + 4 * i];
                        sg = captionEnabled[containerID + 4 * i + 1];
                        sb = captionEnabled[containerID + 4 * i + 2];
                        sa1 = captionEnabled[containerID + 4 * i + 3];
				        if (cancelMap[windowLength + i] < 255)
					        sa1 = (byte)((sa1* cancelMap[windowLength + i] + 0xff) >> 8); 
				        if (sa1 != 0)
				        {
					        msr = (byte)((sr*sa1+0xff) >> 8); 
					        msg = (byte)((sg*sa1+0xff) >> 8);
					        msb = (byte)((sb*sa1+0xff) >> 8); 

					        // The destination stride is 3 against 4 in the source array, so the
					        // two offsets advance at different rates.
					        dr = timer[nextContainer + 3*i]; 
					        dg = timer[nextContainer + 3*i+1]; 
					        db = timer[nextContainer + 3*i+2]; 

					        msdr = (byte)((dr*da+0xff) >> 8); 
					        msdg = (byte)((dg*da+0xff) >> 8); 
					        msdb = (byte)((db*da+0xff) >> 8); 

					        byte da_invert = (byte)(0xff - da); 
					        byte sa1_invert = (byte)(0xff - sa1);

					        // Same numbers as DisableNode: source red 200 at sa1 128 over 100
					        // gives 150. No alpha is written and no division follows, as the
					        // destination is treated as opaque.
					        dr = (byte)((Math.Max(msr*da, msdr*sa1) + msr*da_invert + msdr*sa1_invert + 0xff) >> 8);
					        dg = (byte)((Math.Max(msg*da, msdg*sa1) + msg*da_invert + msdg*sa1_invert + 0xff) >> 8);
					        db = (byte)((Math.Max(msb*da, msdb*sa1) + msb*da_invert + msdb*sa1_invert + 0xff) >> 8);

					        timer[nextContainer + 3*i] = dr; 
					        timer[nextContainer + 3*i+1] = dg; 
					        timer[nextContainer + 3*i+2] = db;
				        }
				    }
                }
		    }
        }

        /// <summary>
        /// Solid-colour RGB form; csa is copied into sa1 for each pixel because mask scaling
        /// overwrites it.
        /// </summary>
        internal override void HideBookmark(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
		    byte da = 0xff;
		    byte msr, msg, msb;
		    byte sa1, dr, dg, db, msdr, msdg, msdb;
            byte csa = (byte)((captionEnabled >> 24) & 0xff);
            byte csr = (byte)((captionEnabled >> 16) & 0xff);
            byte csg = (byte)((captionEnabled >> 8) & 0xff);
            byte csb = (byte)((captionEnabled) & 0xff);

            for (int i = 0; i < valuesMap; i++)
            {
                if (containerID[cancelMap + i] != 0)
                {
                    sa1 = csa;
				    if (containerID[cancelMap + i] < 255)
					    sa1 = (byte)((sa1* containerID[cancelMap + i]+0xff) >> 8); 
				    if (sa1 != 0)
				    {
					    msr = (byte)((csr*sa1+0xff) >> 8); 
					    msg = (byte)((csg*sa1+0xff) >> 8); 
					    msb = (byte)((csb*sa1+0xff) >> 8); 

					    dr = timer[nextContainer + 3 * i];
					    dg = timer[nextContainer + 3 * i + 1];
					    db = timer[nextContainer + 3 * i + 2]; 

					    msdr = (byte)((dr*da+0xff) >> 8); 
					    msdg = (byte)((dg*da+0xff) >> 8); 
					    msdb = (byte)((db*da+0xff) >> 8); 

					    byte da_invert = (byte)(0xff - da);
					    byte sa1_invert = (byte)(0xff - sa1);

					    dr = (byte)((Math.Max(msr*da, msdr*sa1) + msr*da_invert + msdr*sa1_invert + 0xff) >> 8);
					    dg = (byte)((Math.Max(msg*da, msdg*sa1) + msg*da_invert + msdg*sa1_invert + 0xff) >> 8);
					    db = (byte)((Math.Max(msb*da, msdb*sa1) + msb*da_invert + msdb*sa1_invert + 0xff) >> 8);

					    timer[nextContainer + 3 * i] = dr;
					    timer[nextContainer + 3 * i + 1] = dg;
					    timer[nextContainer + 3 * i + 2] = db;
				    }
			    }
            }
        }

        /// <summary>
        /// Single-channel form: one destination byte per pixel and a value/alpha byte pair per
        /// source pixel (value at 2 * i, alpha at 2 * i + 1). As in HideBookmark the destination is
        /// treated as opaque, so only the value changes.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            byte da = 0xff;
		    byte sa1, sb;
		    {
			    byte msb;
                byte db, msdb;
                for (int i = 0; i < valuesMap; i++)
                {
                    if (cancelMap[windowLength + i] != 0)
                    {
                        sb = captionEnabled[containerID + 2 * i];
                        sa1 = captionEnabled[containerID + 2 * i + 1];
                        if (cancelMap[windowLength + i] < 255)
                            sa1 = (byte)((sa1 * cancelMap[windowLength + i] + 0xff) >> 8);
                        if (sa1 != 0)
                        {
                            msb = (byte)((sb * sa1 + 0xff) >> 8);
                            // The destination stride is 1 while the source stride is 2.
                            db = timer[nextContainer + i]; 

                            msdb = (byte)((db * da + 0xff) >> 8);

                            byte da_invert = (byte)(0xff - da);
                            byte sa1_invert = (byte)(0xff - sa1);

                            // With da 255 this is (max(msb * 255, db * sa1) + db * (255 - sa1) +
                            // 255) >> 8; source value 0 at sa1 128 over 200 gives (25600 + 25400 +
                            // 255) >> 8 = 200, since the max keeps the lighter side.
                            db = (byte)((Math.Max(msb * da, msdb * sa1) + msb * da_invert + msdb * sa1_invert + 0xff) >> 8);

                            timer[nextContainer + i] = db; 
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Solid form; the packed colour holds alpha in bits 8-15 and the value in bits 0-7.
        /// </summary>
        internal override void ResolveControl(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte da = 0xff;
		    byte sa1, db;
		    byte csa= (byte)((captionEnabled >> 8) & 0xff);
		    byte csb= (byte)((captionEnabled) & 0xff);
		    {
			    byte msb;
                byte sb, msdb;
                for (int i = 0; i < valuesMap; i++)
                {
                    if (containerID[cancelMap + i] != 0)
                    {
                        sb = csb;
                        sa1 = csa;
				        if (containerID[cancelMap + i] < 255)
					        sa1 = (byte)((sa1 * containerID[cancelMap + i] + 0xff) >> 8); 
				        if (sa1 != 0)
				        {
					        msb = (byte)((sb*sa1 + 0xff) >> 8); 
					        db = timer[nextContainer + i];
					        msdb = (byte)((db*da+0xff) >> 8); 

					        byte da_invert = (byte)(0xff - da);
					        byte sa1_invert = (byte)(0xff - sa1); 

					        db = (byte)((Math.Max(msb*da, msdb*sa1) + msb*da_invert + msdb*sa1_invert + 0xff) >> 8);

					        timer[nextContainer + i] = db;
				        }
				    }
                }
            }
        }

        /// <summary>
        /// Value/alpha pairs on both sides. Here da holds the destination value and sa the
        /// destination alpha, and both bytes of each pixel are rewritten.
        /// </summary>
        internal override void CheckToolbox(byte[] timer, int nextContainer, int valuesMap, byte[] captionEnabled, int containerID, byte[] cancelMap, int windowLength)
        {
            {
		    byte sa1, sa, da; 
		    for (int i = 0; i < valuesMap; i++)
		    {
			    if (cancelMap[windowLength + i] != 0)
			    {
				    byte msb, msda;
				    byte sb;
                    sb = captionEnabled[containerID + 2 * i];
				    sa1 = captionEnabled[containerID + 2 * i + 1];
				    if (cancelMap[windowLength + i] < 255)
					    sa1 = (byte)((sa1* cancelMap[windowLength + i] + 0xff) >> 8);
				    if (sa1 != 0)
				    {
					    msb = (byte)((sb*sa1+0xff) >> 8);
					    
					    // Destination pair: value at 2 * i, alpha at 2 * i + 1.
					    da = timer[nextContainer + 2 * i];
					    sa = timer[nextContainer + 2 * i + 1];

					    // The destination value is premultiplied by its own alpha before the
					    // blend.
					    msda = (byte)((da*sa+0xff) >> 8);

					    byte sa_invert = (byte)(0xff - sa);
					    byte sa1_invert = (byte)(0xff - sa1);

					    // The blended value is stored as computed, without the division by the new
					    // alpha that DisableNode applies.
					    da = (byte)((Math.Max(msb*sa, msda*sa1) + msb*sa_invert + msda*sa1_invert + 0xff) >> 8);
					    // Alpha union as in DisableNode: sa1 128 over a transparent pair (sa 0)
					    // gives 128 + 0 - (255 >> 8) = 128.
					    sa = (byte)(sa1 + sa - ((sa1*sa + 0xff) >> 8));

					    timer[nextContainer + 2 * i] = da;
					    timer[nextContainer + 2 * i+1] = sa;
				    }
				 }
		    }
		    }
        }

        /// <summary>
        /// Solid form: db1 takes alpha from bits 8-15 and db2 the value from bits 0-7.
        /// </summary>
        internal override void CheckToolbox(byte[] timer, int nextContainer, int valuesMap, int captionEnabled, byte[] containerID, int cancelMap)
        {
            byte sa1, sa, da;
            byte db1 = (byte)((captionEnabled >> 8) & 0xff);
            byte db2 = (byte)((captionEnabled) & 0xff);
            {
                for (int i = 0; i < valuesMap; i++)
                {
                    byte msb, msda;

                    if (containerID[cancelMap + i] != 0)
                    {
                        sa1 = db1;
                        if (containerID[cancelMap + i] < 255)
                            sa1 = (byte)((sa1*containerID[cancelMap + i] + 0xff) >> 8);
                        if (sa1 != 0)
                        {

                            msb = (byte)((db2 * sa1 + 0xff) >> 8);
                            da = timer[nextContainer + 2 * i];
                            sa = timer[nextContainer + 2 * i + 1];
                            msda = (byte)((da * sa + 0xff) >> 8);

                            byte sa_invert = (byte)(0xff - sa);
                            byte sa1_invert = (byte)(0xff - sa1);

                            da = (byte)((Math.Max(msb * sa, msda * sa1) + msb * sa_invert + msda * sa1_invert + 0xff) >> 8);
                            sa = (byte)(sa1 + sa - ((sa1 * sa + 0xff) >> 8));

                            timer[nextContainer + 2 * i] = da;
                            timer[nextContainer + 2 * i + 1] = sa;
                        }
                    }
                }
            }
        }
    }
}
