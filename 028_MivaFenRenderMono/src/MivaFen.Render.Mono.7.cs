/*
 * Turns font programs into glyph outlines for rendering. BitmapService loads a TrueType or
 * OpenType stream and keeps the parsed OtfFont. It copies head, hhea, OS/2 and post metrics into
 * fields inherited from ContextHelper, and answers width and name-to-index queries. Each glyph
 * build goes through a new VectorList, which reads glyf data at offsets taken from a per-glyph
 * offset array. VectorList expands composite glyphs recursively with matrices that accumulate the
 * parent transform, and turns each simple glyph's points and flags into path calls.
 * ControlDesigner is another ContextHelper that forwards its lookups to a MethoselneNoer instead
 * of an OTF parser.
 */
using System;
using System.IO;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Services;
using MivaFen.Core.Encodings;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace MivaFen.Render.Mono {
    /// <summary>
    /// Font program whose lookups all go through a MethoselneNoer created in CloneComponent. No
    /// member may be used before CloneComponent has run, because lastPath is null until then.
    /// </summary>
    internal class ControlDesigner : MivaFen.Render.Mono.ContextHelper {
		
		/// <summary>
		/// Receives every delegated lookup. A second CloneComponent call replaces it with a fresh
		/// instance and drops the previous name array.
		/// </summary>
		private MethoselneNoer lastPath;

		/// <summary>
        ///     Initializes a new instance of the <see cref="ControlDesigner"/>
        ///     class.
        /// </summary>
        public ControlDesigner() {
        }

        internal void CloneComponent(string lineLength) {
			lastPath = new MethoselneNoer();

			// When the supplied name equals the value from PluginTable.AllocateControl(42998), a
			// different name from the same table is loaded instead. Any other value is passed
			// through unchanged.
			if(lineLength == PluginTable.AllocateControl(42998)) {
				lastPath.CloneComponent(PluginTable.AllocateControl(43029));
            }
            else {
            	lastPath.CloneComponent(lineLength);
            }

            // Installs a fresh 256-entry name array after loading, replacing any array set during
            // loading with all-null entries.
            lastPath.UpdateActivator = new string[256];
			
            // Copies the loaded program's values into the same inherited fields that
            // BitmapService.EditDisk fills with units per em and the bounding box.
            activeMessage = lastPath.AllocateDevice;
            managerInitialized = lastPath.ListIcon;
        }

        internal WindowSet FormatIcon() {
            return null;
        }

        internal TeltanexToken ChangeContext {
            get { return TeltanexToken.windowCache; }
        }

        internal override int ReducePlugin(string lineLength) {
            return lastPath.ReducePlugin(lineLength);
        }

        internal override int UpdateSolution(int lineLength) {
            return lastPath.UpdateSolution(lineLength);
        }

        /// <summary>
        /// Builds a new Menu over the loaded program for each glyph request. Only the index and the
        /// target path are passed on; the double argument is not.
        /// </summary>
        protected override GlyphDefinition JoinReference(int lineLength, double windowCache, ExtensibleGraphicPath lastLog) {
            Menu b = new Menu(lastPath);
            return b.AllocateControl(lineLength, lastLog);
        }


        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] SortTemplate {
            get { return lastPath.SortTemplate; }
        }

        internal override string[] UpdateActivator {
            get { return lastPath.UpdateActivator; }
            set { lastPath.UpdateActivator = value; }
        }
    }


    /// <summary>
    /// Represents truetype or open-type font program.
    /// </summary>
    internal class BitmapService : MivaFen.Render.Mono.ContextHelper {
        internal BitmapService() : base() {
            childVersion = TeltanexToken.lineLength;
        }

        private OtfFont logLength;

        /// <summary>
        /// Gets OpenType font object. 
        /// </summary>
        internal OtfFont ChangeOutline {
            get { return logLength; }
        }

        internal override OtfEncodingRecordTable[] SortTemplate {
            // Yields null instead of throwing when the font has no cmap table. CloneComponent must
            // have run first, because logLength is null before it.
            get { return (logLength.CmapTable == null ? null : logLength.CmapTable.EncodingRecords); }
        }

        /// <summary>
        /// Consumes the leading version value from the stream, so callers must rewind before
        /// passing the same stream to CloneComponent. The result is true only for the six listed
        /// sfnt version tags.
        /// </summary>
        internal static bool CloneXmlFile(Stream lineLength) {
            // reads font version.
            long version = PdfNumberReader.ReadUInt(lineLength, new byte[8]);

            // returns true if font is true type.
            return (
                version == 0x00010000 ||
                version == 0x74746366 ||
                version == 0x74727565 ||
                version == 0x4F54544F ||
                version == 0x74797031 ||
                version == 0x00020000);
        }

        /// <summary>
        /// Loads the font with the listed tables requested. It returns the raw CFF bytes when a CFF
        /// table is present and null otherwise. Metrics are copied into the inherited fields only
        /// on the null path, so a CFF font leaves them unchanged.
        /// </summary>
        internal byte[] CloneComponent(Stream lineLength, int windowCache) {
            int[] req_tags = {
                0x636d6170, //cmap ~ Character to index mapping
                0x68656164, //head ~ Font header 
                0x68686561, //hhea ~ Horizontal header
                0x686d7478, //hmtx ~ Horizontal metrics
                0x6D617870, //maxp ~ Maximum profile
                0x4F532F32, //OS/2 ~ OS/2 and Windows specific metrics
                0x6C6F6361, //loca ~ Index to location
                0x706f7374, //post ~ PostScript information
                0x686d7478, //hmtx ~ Horizontal metrics
                0x676c7966, //glyf ~ Glyph data
                0x43464620  //CFF  ~ Compact Font Format
            };

            // loads font program.
            OtfStreamParser parser = new OtfStreamParser(lineLength, windowCache, req_tags);
            logLength = parser.LoadFont();

            // searches font table.
            OtfCffTable cff = logLength.GetFontTable(0x43464620) as OtfCffTable;

            if (cff != null) return cff.TableData;

            // copies data for missing font table to font dictionary.
            EditDisk();

            return null;
        }


        /// <summary>
        /// Expects the maxp, head and hhea tables to be present, since they are read without
        /// checks. OS/2 and post are treated as optional.
        /// </summary>
        private void EditDisk() {
            DisconnectPackage = logLength.MaxpTable.NumGlyphs;

            OtfHeadTable head = logLength.HeadTable;

            managerInitialized = new BoundingBox((Int32)head.XMin, (Int32)head.YMin, (Int32)head.XMax, (Int32)head.YMax);
            activeMessage = head.UnitsPerEm;

            OtfHheaTable hhea = logLength.HheaTable;

            firstUri = hhea.Ascender;
            propStoreMap = hhea.Descender;

            // Line height from hhea is ascender minus descender plus line gap, e.g. 800 - (-200) +
            // 90 = 1090.
            FindAssembly = (Int16)(firstUri - propStoreMap + hhea.LineGap);

            OtfOS2Table os2 = logLength.Os2Table;

            // Falls back to OS/2 only when hhea reports both ascender and descender as zero.
            // Typographic values win if either is nonzero; otherwise win ascent and negated win
            // descent are used, e.g. 900 and 250 give 900 and -250, line height 1150. wrapperCount
            // is assigned only on these paths, so handlerHeader otherwise receives its earlier
            // value.
            if (firstUri == 0) {
                if (propStoreMap == 0 && os2 != null) {
                    if (os2.STypoAscender != 0 || os2.STypoDescender != 0) {
                        firstUri = os2.STypoAscender;
                        propStoreMap = os2.STypoDescender;

                        wrapperCount = (Int16)(firstUri - propStoreMap + os2.STypoLineGap);
                    } else {
                        firstUri = (Int16)os2.UsWinAscent;
                        propStoreMap = (Int16)(-os2.UsWinDescent);

                        wrapperCount = (Int16)(firstUri - propStoreMap);
                    }
                }
            }

            keywordsInstance = (Int16)hhea.AdvanceWidthMax;
            handlerHeader = wrapperCount;

            OtfPostTable post = logLength.PostTable;

            if (post != null) {
                // The underline offset is moved down by half the thickness, e.g. position -100 and
                // thickness 50 give -125.
                lastCancel = (Int16)(post.UnderlinePosition - post.UnderlineThickness / 2);
                node = post.UnderlineThickness;
            }

            BatchBuildAssistant();
        }

        /// <summary>
        /// Each call builds with a fresh VectorList, so its recursion guard never carries over
        /// between glyph requests.
        /// </summary>
        protected override GlyphDefinition JoinReference(int lineLength, double windowCache, ExtensibleGraphicPath lastLog) {
            VectorList glyphBuilder = new VectorList(this);

            // Unless bit 0x4 of BatchBuildSymbol is set, a request for glyph 0 while TestDrive is
            // false is turned into -1 before it reaches BuildMemory.
            if ((IncreaseToolbox.BatchBuildSymbol & 0x00000004) != 0x00000004) {
                if (lineLength == 0) {
                    if (IncreaseToolbox.TestDrive == false) {
                        lineLength = -1;
                    }
                }
            }
            return glyphBuilder.BuildMemory(lineLength, IncreaseToolbox.TestDrive, windowCache, lastLog);
        }

        /// <summary>
        /// Looks up the advance width from hmtx. It returns -1 when the table is missing or the
        /// index is negative or past the end of the widths array.
        /// </summary>
        internal override int OpenToolbox(int lineLength) {
            int width = -1;
            OtfHmtxTable hmtx = logLength.HmtxTable;

            if (hmtx != null) {
                if (lineLength >= 0 && lineLength < hmtx.Widths.Length) width = hmtx.Widths[lineLength];
            }

            return width;
        }

        /// <summary>
        /// Retrieves glyph index by glyph name
        /// </summary>
        internal override int ReducePlugin(string lineLength) {
            // Stays 0 when there is no post table or no lookup finds the name. Names absent from
            // post are resolved through the Adobe glyph list to a character code and then mapped
            // with InsertMethod, where a code of 0 counts as not found.
            int glyphIndex = 0;

            if (logLength.PostTable != null) {
                glyphIndex = Array.IndexOf<string>(logLength.PostTable.GlyphNames, lineLength);

                if (glyphIndex == -1) {
                    glyphIndex = 0;

					int c = PdfAdobeGlyphList.LookupGlyphCode(lineLength);

                    if (c != 0) {
                        glyphIndex = (ushort)InsertMethod(c);
                    }
                }
            }

            return glyphIndex;
        }
    }

    /// <summary>
    /// Parses TrueType glyf outlines for one BitmapService. Offset array entries i and i+1 bound
    /// glyph i, and glyphs of 10 bytes or fewer are skipped.
    /// </summary>
    internal class VectorList {
        /// <summary>
        /// Scratch buffer reused by every multi-byte PdfNumberReader call.
        /// </summary>
        private byte[] lineLength;
        private BitmapService windowCache;
        /// <summary>
        /// Holds the glyph indices of composites currently being expanded. A composite that refers
        /// back to one of them is skipped, which stops reference cycles.
        /// </summary>
        private List<int> activeComponents = new List<int>();

        internal VectorList(BitmapService lineLength) {
            windowCache = lineLength;
            this.lineLength = new byte[32];
        }

        /// <summary>
        /// Decodes simple glyph lastLog, applies the matrix and appends the resulting path node to
        /// the glyph definition. An out-of-range index, a header-only glyph, a contour count
        /// outside 1..128 or too short a stream returns without adding anything.
        /// </summary>
        private void JoinCommand(Stream lineLength, uint[] windowCache, Int32 lastLog, GlyphDefinition logInitialized, PdfMatrix rootReason, ExtensibleGraphicPath currentId) {
            if (lastLog < 0 || lastLog + 1 >= windowCache.Length) return;

            uint offset = windowCache[lastLog];

            // Ten bytes hold only the header (contour count and four bounding-box shorts), so such
            // a glyph has no outline.
            if ((windowCache[lastLog + 1] - offset) <= 0x0000000A) return;

            long n = lineLength.Seek(windowCache[lastLog], SeekOrigin.Begin);

            Int16 count = PdfNumberReader.ReadShort(lineLength, this.lineLength);

            if (count <= 0 || count > 128) return;

            Int16 minX = PdfNumberReader.ReadShort(lineLength, this.lineLength);
            Int16 minY = PdfNumberReader.ReadShort(lineLength, this.lineLength);

			Int16 maxX = PdfNumberReader.ReadShort(lineLength, this.lineLength);
			Int16 maxY = PdfNumberReader.ReadShort(lineLength, this.lineLength);

			PdfPoint[] initialPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };

			Int32 i = 0;
			UInt16[] c = new UInt16[count];

			for (i = 0; i < count; i++) {
				c[i] = PdfNumberReader.ReadUShort(lineLength, this.lineLength);
			}

			Int32 instLength = PdfNumberReader.ReadUShort(lineLength, this.lineLength);

			// skip instructions.
			long n2 = lineLength.Seek(instLength, SeekOrigin.Current);
			
            // The point count is the last contour end index plus one, e.g. ends {3, 7} mean 8
            // points. The check that follows needs at least one byte per point to remain.
            int pointCount = c[c.Length - 1] + 0x00000001;

			// tests enough memory.
			if (lineLength.Length - lineLength.Position < pointCount) return;

			PdfPoint[] points = new PdfPoint[pointCount + 4];
			byte[] flags = new byte[pointCount + 4];

			// A flag with bit 0x08 is followed by a repeat count, and the same flag is copied to
			// that many following points, e.g. flag 0x09 then 3 fills four points. Repeats beyond
			// the point count are consumed but not stored.
			for (i = 0; i < pointCount; i++) {
                byte f = (byte)PdfNumberReader.ReadByte(lineLength);

                flags[i] = f;
				points[i] = new PdfPoint();

				if ((flags[i] & 0x08) == 0x08){
					for(byte ii = (byte)PdfNumberReader.ReadByte(lineLength); ii > 0; ii--) {
						i++;

						if (i < pointCount) {
							flags[i] = f;
							points[i] = new PdfPoint();
						}
					}
				}
			}

			int j = 0;
			int k = 0;

			// For X deltas, bit 0x02 means one unsigned byte, positive only when 0x10 is set.
			// Without 0x02, a set 0x10 means delta 0 and a clear 0x10 means a signed short. Deltas
			// accumulate, e.g. +5, -3, 0 give X 5, 2, 2.
			for (i = 0; i < pointCount; i++) {
				j = 0;

				if ((flags[i] & 0x02) != 0) {
					j = PdfNumberReader.ReadByte(lineLength);
					if ((flags[i] & 0x10) == 0) j = -j;
				}
				else if ((flags[i] & 0x10) == 0) {
					j = PdfNumberReader.ReadShort(lineLength, this.lineLength);
				}

				k += j;
                points[i].X = k;

				// Clearing bits 0x02 and 0x10 leaves only the on-curve bit among the low two bits.
				// RebuildIcon therefore sees 0 or 1 and never takes its cubic path for these
				// points.
				flags[i] = (byte)(flags[i] & ~0x12);
			}


			j = 0;
			k = 0;

			// Y deltas follow all X data and use bits 0x04 and 0x20 in the same way.
			for (i = 0; i < pointCount; i++) {
				j = 0;

				if ((flags[i] & 0x04) != 0) {
					j = PdfNumberReader.ReadByte(lineLength);
					if ((flags[i] & 0x20) == 0) j = -j;
				}
				else if ((flags[i] & 0x20) == 0) {
					j = PdfNumberReader.ReadShort(lineLength, this.lineLength);
				}

				k += j;
                points[i].Y = k;

				flags[i] = (byte)(flags[i] & ~0x12);
			}
			
			// Copies x and y initialpoint to contour points.
			Array.Copy(initialPoints, 0, points, pointCount, 4);
			// From here on the four appended points are counted, so the shift and transform below
			// reach them too.
			pointCount += 4;

			// Shifts every point left by the first appended point's X, making it the horizontal
			// origin.
			if (initialPoints[0].X != 0) {
                double dx = initialPoints[0].X;

				for (i = 0; i < pointCount; i++) {
                    points[i].X = points[i].X - dx;
				}
			}

			if (rootReason != null) {
                rootReason.TransformPoints(points);
			}


			// Only a true result from RebuildIcon adds the node. Any exception is swallowed,
			// leaving the glyph without this outline.
			try {
				if (RebuildIcon(c, points, flags, currentId)) {
					logInitialized.AllocateControl.Add(currentId.ExtractNode());
				}
			}
			catch { }
		}

        /// <summary>
        /// Expands a composite glyph and expects the stream to sit just after its contour count,
        /// which is where this method leaves it before recursing. All component records are read
        /// first, because building each component seeks the stream elsewhere.
        /// </summary>
        private void BatchBuildGroup(Stream lineLength, uint[] windowCache, GlyphDefinition lastLog, PdfMatrix logInitialized, ExtensibleGraphicPath rootReason) {
			OtfCompositeGlyph glyph = null;
			UInt16 flag = 0;

			List<OtfCompositeGlyph> components = new List<OtfCompositeGlyph>();

			// read bounding box.
			Int16 minX = PdfNumberReader.ReadShort(lineLength, this.lineLength);
			Int16 minY = PdfNumberReader.ReadShort(lineLength, this.lineLength);

			Int16 maxX = PdfNumberReader.ReadShort(lineLength, this.lineLength);
			Int16 maxY = PdfNumberReader.ReadShort(lineLength, this.lineLength);

			// Reads component records until one lacks bit 0x0020, which marks that more follow.
			do {
				glyph = new OtfCompositeGlyph();
				components.Add(glyph);

				// Bit 0x0001 selects 16-bit arguments, otherwise signed bytes. Bits 0x0008, 0x0040
				// and 0x0080 select one scale, separate X and Y scales, or a full 2x2 matrix, all
				// read as F2Dot14.
				flag = glyph.Flags = PdfNumberReader.ReadUShort(lineLength, this.lineLength);
				glyph.GlyphIndex = PdfNumberReader.ReadUShort(lineLength, this.lineLength);

				glyph.XScale = 1;
				glyph.YScale = 1;

				if ((flag & 0x0001) == 0x0001) {
					glyph.Argument1 = PdfNumberReader.ReadShort(lineLength, this.lineLength);
					glyph.Argument2 = PdfNumberReader.ReadShort(lineLength, this.lineLength);
				}

				else {
					glyph.Argument1 = (sbyte)PdfNumberReader.ReadByte(lineLength);
					glyph.Argument2 = (sbyte)PdfNumberReader.ReadByte(lineLength);
				}

				if ((flag & 0x0008) == 0x0008) {
					glyph.XScale = glyph.YScale = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
				}

				else if ((flag & 0x0040) == 0x0040) {
					glyph.XScale = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
				}

				else if ((flag & 0x0080) == 0x0080 || flag == 0x110F) {
					glyph.XScale = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
					glyph.Scale01 = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
					glyph.Scale10 = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
					glyph.YScale = PdfNumberReader.ReadF2Dot14(lineLength, this.lineLength);
				}

				// more components.
			} while ((flag & 0x0020) != 0);

			double S11 = 1.0;
			double S12 = 0;
			double S21 = 0;
			double S22 = 1.0;
			double dx = 0;
			double dy = 0;

			Int32 i = 0;

            // Builds each component's matrix from identity. Bit 0x0002 takes the arguments as
            // offsets, the scale bits fill the diagonal, and bit 0x0080 takes the 2x2 form plus
            // offsets. The parent matrix is then multiplied in, so nested components inherit every
            // outer transform.
            for (i = 0; i < components.Count; i++) {
                OtfCompositeGlyph currentElement = components[i];
                glyph = currentElement;

                S11 = 1.0;
                S12 = 0;
                S21 = 0;
                S22 = 1.0;
                dx = 0;
                dy = 0;

                Int32 glyphIndex = glyph.GlyphIndex;

                // init ddx ddy.
                if ((glyph.Flags & 0x0002) == 0x0002) {
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;
                }

                if ((glyph.Flags & 0x0008) == 0x0008 || (glyph.Flags & 0x0040) == 0x0040) {
                    S11 = glyph.XScale;
                    S22 = glyph.YScale;
                }

                if ((glyph.Flags & 0x0080) == 0x0080 || glyph.Flags == 0x110F) {
                    dx = glyph.Argument1;
                    dy = glyph.Argument2;

                    S11 = glyph.XScale;
                    S12 = glyph.Scale01;
                    S21 = glyph.Scale10;
                    S22 = glyph.YScale;
                }

                PdfMatrix m = new PdfMatrix(S11, S12, S21, S22, dx, dy);

                if (logInitialized != null) {
                    m.Multiply(logInitialized);
                }

                // Skips a component whose index is outside the offset table, whose data is
                // header-only, or whose offset lies past the stream end.
                if (glyphIndex >= 0 && glyphIndex + 1 < windowCache.Length) {
                    uint offset = windowCache[glyphIndex];

                    if (windowCache[glyphIndex + 1] > (offset + 0x0000000A)) {
                        if (offset < lineLength.Length) {
                            long n = lineLength.Seek(windowCache[glyphIndex], SeekOrigin.Begin);

                            Int16 count = PdfNumberReader.ReadShort(lineLength, this.lineLength);

                            // A positive contour count marks a simple glyph, which gets
                            // QuoteToolbox on the path before its points are built. A zero or
                            // negative count goes to the composite branch.
                            if (count > 0) {
                                // simple glyph.
                                lineLength.Seek(-0x00000002, SeekOrigin.Current);

                                rootReason.QuoteToolbox();

                                // build simple glyph.
                                JoinCommand(lineLength, windowCache, glyphIndex, lastLog, m, rootReason);
                            }
                            else if (!activeComponents.Contains(glyphIndex)) {
                                // composite glyph.
                                activeComponents.Add(glyphIndex);

                                // A nested composite is expanded only while the guard set lacks
                                // its index and the stack has room. Running out of stack drops
                                // that component silently, and finally removes the index so
                                // siblings can reuse the same glyph.
                                try {
                                    RuntimeHelpers.EnsureSufficientExecutionStack();
                                    BatchBuildGroup(lineLength, windowCache, lastLog, m, rootReason);
                                }
                                catch (InsufficientExecutionStackException) { }
                                finally {
                                    activeComponents.Remove(glyphIndex);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Traces each contour from the previous end plus one to its own end index. The start goes
        /// to TogglePlugin, on-curve points to ReplacePane, quadratic segments to TestDrive and
        /// cubic ones to UpdateEmulator. Low flag bits are 1 on-curve, 0 quadratic control, 2 cubic
        /// control. It returns false as soon as a contour starts on a cubic control or has an
        /// invalid sequence; otherwise it ends with UpdateBuilder and RegisterVector.
        /// </summary>
        private bool RebuildIcon(UInt16[] lineLength, PdfPoint[] windowCache, byte[] lastLog, ExtensibleGraphicPath logInitialized) {
			int index = 0;
            int i, j;
            double x, y, px, py, nx, ny;

            for (i = 0; i < lineLength.Length; i++) {
                j = lineLength[i];

                x = windowCache[index].X;
                y = windowCache[index].Y;

                px = windowCache[j].X;
                py = windowCache[j].Y;

                nx = x;
                ny = y;

                byte f = (byte)(lastLog[index] & 0x03);

                if (f == 0x02) {
					// This glyph has a CubicTo.
					return false;
				}

                // An off-curve first point needs a start. That is the last point if it is on-curve
                // (then dropped from the end by j--), or else the midpoint of first and last, e.g.
                // (0,0) and (100,0) give (50,0). index-- makes the loop revisit the first point as
                // a control.
                if (f == 0) {
                    if ((lastLog[j] & 0x03) == 0x01) {
                        x = px;
                        y = py;
                        j--;
                    }
                    else {
                        x = (x + px) / 2.0;
                        y = (y + py) / 2.0;

                        px = x;
                        py = y;
                    }
                    index--;
                }
                logInitialized.TogglePlugin(x, y);

                bool loop = true;

                while (index < j) {
                    index++;
                    f = (byte)(lastLog[index] & 0x03);

                    if (f == 0x01) {
                        // LineTo
                        logInitialized.ReplacePane(windowCache[index].X, windowCache[index].Y);
                    }
                    else if (f == 0) {
                        // QuadTo
                        bool done = false;

                        nx = windowCache[index].X;
                        ny = windowCache[index].Y;

                        // Two consecutive controls imply an on-curve midpoint between them, e.g.
                        // (0,0) and (10,20) give a curve ending at (5,10).
                        while (index < j) {
                            index++;
                            f = (byte)(lastLog[index] & 0x03);

                            double ax = windowCache[index].X;
                            double ay = windowCache[index].Y;

                            if (f == 0x01) {
                                logInitialized.TestDrive(nx, ny, ax, ay);
                                done = true;
                                break;
                            }
                            else if (f == 0x00) {
                                double bx = (nx + ax) / 2;
                                double by = (ny + ay) / 2;

                                logInitialized.TestDrive(nx, ny, bx, by);

                                nx = ax;
                                ny = ay;
                            }
                            else {
                                return false;
                            }
                        }

                        // A contour that ends on a control point closes with a curve back to the
                        // start, and the closing line below is skipped.
                        if (done == false) {
                            logInitialized.TestDrive(nx, ny, x, y);
                            loop = false;
                            break;
                        }
                        else {
                            continue;
                        }
                    }
                    else {
                        // CubicTo
                        if (((index + 0x00000001) > j) || ((lastLog[index + 0x00000001] & 0x00000003) != 0x00000002)) {
                            return false;
                        }

                        // A cubic needs two controls, the second flagged 2. The segment ends at
                        // the third point, or at the contour start once the end index is passed.
                        index += 2;

                        double px1 = windowCache[index - 0x00000002].X;
                        double py1 = windowCache[index - 0x00000002].Y;

                        double px2 = windowCache[index - 0x00000001].X;
                        double py2 = windowCache[index - 0x00000001].Y;

                        if (index <= j) {
                            double pxnn = windowCache[index].X;
                            double pynn = windowCache[index].Y;

                            logInitialized.UpdateEmulator(px1, py1, px2, py2, pxnn, pynn);
                        }
                        else {
                            logInitialized.UpdateEmulator(px1, py1, px2, py2, x, y);
                            loop = false;
                            break;
                        }
                    }
                }

                // A contour that did not close with a curve gets a final line back to its start
                // point.
                if (loop) {
                    logInitialized.ReplacePane(x, y);
                }

                // The next contour starts right after this one's end index. lineLength[i] is read
                // again because j may have been decremented.
                index = lineLength[i] + 0x00000001;
            }

            logInitialized.UpdateBuilder();
            logInitialized.RegisterVector();
			
			return true;
		}

    }
}
