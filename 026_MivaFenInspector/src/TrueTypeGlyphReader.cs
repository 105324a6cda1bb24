/*
 * Reads one glyph's outline from a font program's glyph bytes and feeds it to a BuilderSerializer.
 * ReadGlyph finds the glyph's byte range in an offset array and builds a six-value transform,
 * optionally adjusted to a requested width. It then uses the glyph's leading Int16 count to choose
 * a path: counts above a threshold go to ReadSimpleGlyph, and the rest go to ReadCompositeGlyph,
 * which recurses into each component. ReadSimpleGlyph decodes flags and delta-coded coordinates,
 * and BuildOutline turns them into builder calls; each outline that builds adds one entry to the
 * result. One MemoryStream, one scratch buffer and one set of glyph indices are shared across the
 * whole recursive walk.
 */
namespace MivaFen.Inspector
{
	using System;
	using System.Collections.Generic;
	using System.IO;

	class TrueTypeGlyphReader
	{
		/// <summary>
		/// Scratch buffer handed to every BigEndianReader call. Recursive calls share it without
		/// conflict because each read finishes before the next one starts.
		/// </summary>
		byte[] buffer;

		TrueTypeFontProgram settings;

		/// <summary>
		/// Indices of the composite chain being expanded right now. ReadCompositeGlyph only
		/// descends into a composite component whose index Add accepts, so a glyph that refers back
		/// to one of its ancestors is skipped instead of recursing without end.
		/// </summary>
		HashSet<int> compositeGlyphs = new HashSet<int>();

		internal TrueTypeGlyphReader(TrueTypeFontProgram settings)
		{
			this.settings = settings;
			this.buffer = new byte[PaneManagerContextEditor.SaveLine(1069887)];
		}

		/// <summary>
		/// Any exception in the walk is swallowed, so the caller always gets a result; it may be
		/// empty or hold only the outlines built before the failure.
		/// </summary>
		internal QueueSite ReadGlyph(int glyphIndex, bool ignoreWidth, double width, BuilderSerializer builder)
		{
			QueueSite result = new QueueSite();

			try
			{
				DomainType indexTable = this.settings.Rebuild.ClearResource(PaneManagerContextEditor.SaveLine(1069111)) as DomainType;
				uint[] offsets = indexTable.JoinActivity;

				ToolboxSite glyphTable = this.settings.Rebuild.ClearResource(PaneManagerContextEditor.SaveLine(1069115)) as ToolboxSite;
				MemoryStream stream = new MemoryStream(glyphTable.OpenOutline);

				// The upper bound leaves room for the following offset read below, which marks
				// where this glyph's bytes end.
				if (glyphIndex >= PaneManagerContextEditor.SaveLine(1069119) && offsets != null && glyphIndex < offsets.Length - PaneManagerContextEditor.SaveLine(1069123))
				{
					uint start = offsets[glyphIndex];
					uint end = offsets[glyphIndex + PaneManagerContextEditor.SaveLine(1069131)];
					// A glyph has data only when its range is longer than the threshold and starts
					// inside the table bytes. Otherwise the result stays empty.
					bool hasData = end - start > (uint)PaneManagerContextEditor.SaveLine(1069135) && start < (ulong)stream.Length;

					if (hasData)
					{
						stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

						short contourCount = BigEndianReader.ReadInt16(stream, this.buffer);

						ActionEventArgs transform = new ActionEventArgs(PaneManagerContextEditor.AttachDrive(1069147) / this.settings.LoadBitmap,
												PaneManagerContextEditor.AttachDrive(1069155),
												PaneManagerContextEditor.AttachDrive(1069163),
												PaneManagerContextEditor.AttachDrive(1069171) / this.settings.LoadBitmap,
												PaneManagerContextEditor.AttachDrive(1069179),
												PaneManagerContextEditor.AttachDrive(1069187));

						// Width fitting uses the glyph's advance from the metrics array. For
						// example, with width 600 and advance 500, ExitAssistant becomes 100 /
						// LoadBitmap. With advance 700, ToggleDatabase is multiplied by 600 / 700.
						if (!ignoreWidth && width > PaneManagerContextEditor.AttachDrive(1069195))
						{
							ProcessFactory metrics = this.settings.Rebuild.OrderComponent;

							if (metrics != null && glyphIndex < metrics.EnableContext.Length)
							{
								ushort[] advances = metrics.EnableContext;
								int advance = advances[glyphIndex];

								if (advance > PaneManagerContextEditor.SaveLine(1069211))
								{
									if (advance < width)
										transform.ExitAssistant = (width - advance) / this.settings.LoadBitmap;
									else
										transform.ToggleDatabase = transform.ToggleDatabase * width / advance;
								}
							}
						}

						if (contourCount > PaneManagerContextEditor.SaveLine(1069215))
						{
							stream.Seek(PaneManagerContextEditor.SaveLine(1069219), SeekOrigin.Begin);
							// AddAssembly comes before each ReadSimpleGlyph call, here and in
							// ReadCompositeGlyph. It is paired with PublishReference and
							// DisposeGroup at the end of BuildOutline.
							builder.AddAssembly();

							// ReadSimpleGlyph seeks to offsets[glyphIndex] itself and rereads the
							// count, so it does not depend on the stream position set above.
							this.ReadSimpleGlyph(stream, offsets, glyphIndex, result, null, builder);
						}
						else
						{
							// Clearing first matters because an exception thrown mid-recursion
							// skips the later Remove and Clear calls and can leave indices behind.
							// Adding the root stops a component that points back to this glyph.
							this.compositeGlyphs.Clear();
							this.compositeGlyphs.Add(glyphIndex);
							this.ReadCompositeGlyph(stream, offsets, result, null, builder);
							this.compositeGlyphs.Clear();
						}

						// The top-level transform is applied after all entries exist. Composite
						// components already had their own transforms applied to their points
						// inside ReadSimpleGlyph, so this one is applied on top of those.
						for (int i = PaneManagerContextEditor.SaveLine(1069227); i < result.NavigateXmlFile.Count; i += PaneManagerContextEditor.SaveLine(1069231))
							result.NavigateXmlFile[i].SelectIcon(transform);
					}
				}
			}
			catch (System.Exception)
			{
			}

			return result;
		}

		private void ReadSimpleGlyph(Stream stream, uint[] offsets, int glyphIndex, QueueSite result, ActionEventArgs transform, BuilderSerializer builder)
		{
			// Every rejection in this method returns silently and adds nothing to result.
			if (glyphIndex < PaneManagerContextEditor.SaveLine(1069235) || glyphIndex >= offsets.Length)
				return;

			uint start = offsets[glyphIndex];
			uint end = offsets[glyphIndex + PaneManagerContextEditor.SaveLine(1069247)];

			if ((end - start <= (uint)PaneManagerContextEditor.SaveLine(1069251)))
				return;

			stream.Seek(offsets[glyphIndex], SeekOrigin.Begin);

			short contourCount = BigEndianReader.ReadInt16(stream, this.buffer);

			// A count outside the accepted range adds nothing, and the check also bounds the size
			// of the endPoints allocation.
			if (contourCount <= PaneManagerContextEditor.SaveLine(1069263) || contourCount > PaneManagerContextEditor.SaveLine(1069267))
				return;

			// These four reads advance the stream to the end-point array.
			short xMin = BigEndianReader.ReadInt16(stream, this.buffer);
			short yMin = BigEndianReader.ReadInt16(stream, this.buffer);
			short xMax = BigEndianReader.ReadInt16(stream, this.buffer);
			short yMax = BigEndianReader.ReadInt16(stream, this.buffer);

			ActionList[] phantomPoints = new ActionList[]
					{
						new ActionList(),
						new ActionList(),
						new ActionList(),
						new ActionList()
					};

			int i = PaneManagerContextEditor.SaveLine(1069295);
			ushort[] endPoints = new ushort[(int)contourCount];

			for (i = PaneManagerContextEditor.SaveLine(1069299); i < contourCount; i += PaneManagerContextEditor.SaveLine(1069303))
			{
				endPoints[i] = BigEndianReader.ReadUInt16(stream, this.buffer);
			}

			int instructionLength = BigEndianReader.ReadUInt16(stream, this.buffer);
			// The instruction bytes are skipped by their declared length and are not decoded.
			stream.Seek(instructionLength, SeekOrigin.Current);
			// Each endPoints entry is the index of a contour's last point, so the last entry gives
			// the total point count.
			int pointCount = endPoints[endPoints.Length - PaneManagerContextEditor.SaveLine(1069311)] + PaneManagerContextEditor.SaveLine(1069315);

			// If fewer bytes remain than there are points, the method returns before allocating
			// the point and flag arrays.
			if (stream.Length - stream.Position < pointCount)
				return;

			ActionList[] points = new ActionList[pointCount + PaneManagerContextEditor.SaveLine(1069319)];
			byte[] flags = new byte[pointCount + PaneManagerContextEditor.SaveLine(1069323)];

			for (i = PaneManagerContextEditor.SaveLine(1069327); i < pointCount; )
			{
				byte flag = (byte)BigEndianReader.ReadByte(stream);
				flags[i] = flag;

				points[i] = new ActionList();

				// When the repeat test holds, the next byte says how many following points share
				// this flag. No coordinate bytes are read for the repeat itself.
				if ((flags[i] & PaneManagerContextEditor.SaveLine(1069331)) == PaneManagerContextEditor.SaveLine(1069335))
				{
					byte repeatCount = (byte)BigEndianReader.ReadByte(stream);

					// Each repetition advances i and copies the flag. The i < pointCount guard
					// keeps a large repeat count from writing past the arrays, and the step at the
					// end of the outer loop then moves past the last point filled.
					for (; repeatCount > PaneManagerContextEditor.SaveLine(1069347); repeatCount = (byte)(repeatCount - PaneManagerContextEditor.SaveLine(1069343)))
					{
						i += PaneManagerContextEditor.SaveLine(1069339);
						if (i < pointCount)
						{
							flags[i] = flag;
							points[i] = new ActionList();
						}
					}
				}

				i += PaneManagerContextEditor.SaveLine(1069351);
			}

			int delta = PaneManagerContextEditor.SaveLine(1069355);
			int coordinate = PaneManagerContextEditor.SaveLine(1069359);

			// X values are delta-coded as a running sum. One flag test reads a byte whose sign
			// comes from a second test; another reads a full Int16; otherwise delta keeps the
			// value set at the top of the iteration. Starting from c, deltas 10 and -3 give c+10
			// and then c+7.
			for (i = PaneManagerContextEditor.SaveLine(1069363); i < pointCount; i += PaneManagerContextEditor.SaveLine(1069399))
			{
				delta = PaneManagerContextEditor.SaveLine(1069367);

				if ((flags[i] & PaneManagerContextEditor.SaveLine(1069371)) > (uint)PaneManagerContextEditor.SaveLine(1069375))
				{
					delta = BigEndianReader.ReadByte(stream);

					if ((flags[i] & PaneManagerContextEditor.SaveLine(1069379)) == PaneManagerContextEditor.SaveLine(1069383))
						delta = -delta;
				}
				else if ((flags[i] & PaneManagerContextEditor.SaveLine(1069387)) == PaneManagerContextEditor.SaveLine(1069391))
				{
					delta = BigEndianReader.ReadInt16(stream, this.buffer);
				}

				coordinate += delta;

				points[i].SaveLine = coordinate;

				// Masking here leaves only the flag bits kept for the later reads. BuildOutline
				// masks again to get each point's kind.
				flags[i] = (byte)(flags[i] & PaneManagerContextEditor.SaveLine(1069395));
			}

			delta = PaneManagerContextEditor.SaveLine(1069403);
			coordinate = PaneManagerContextEditor.SaveLine(1069407);

			// Y values follow the same scheme with their own running total. They are read only
			// after every x value, because all x bytes come first in the stream.
			for (i = PaneManagerContextEditor.SaveLine(1069411); i < pointCount; i += PaneManagerContextEditor.SaveLine(1069447))
			{
				delta = PaneManagerContextEditor.SaveLine(1069415);

				if ((flags[i] & PaneManagerContextEditor.SaveLine(1069419)) > (uint)PaneManagerContextEditor.SaveLine(1069423))
				{
					delta = BigEndianReader.ReadByte(stream);

					if ((flags[i] & PaneManagerContextEditor.SaveLine(1069427)) == PaneManagerContextEditor.SaveLine(1069431))
						delta = -delta;
				}
				else if ((flags[i] & PaneManagerContextEditor.SaveLine(1069435)) == PaneManagerContextEditor.SaveLine(1069439))
				{
					delta = BigEndianReader.ReadInt16(stream, this.buffer);
				}

				coordinate += delta;

				points[i].RebuildAddin = coordinate;

				flags[i] = (byte)(flags[i] & PaneManagerContextEditor.SaveLine(1069443));
			}

			// The extra points from phantomPoints are placed after the outline points, and
			// pointCount grows to cover them. Later steps therefore also shift and transform them.
			Array.Copy(phantomPoints, PaneManagerContextEditor.SaveLine(1069451), points, pointCount, PaneManagerContextEditor.SaveLine(1069455));
			pointCount += PaneManagerContextEditor.SaveLine(1069459);

			// When the chosen extra point's x differs from the reference value, every x, extra
			// points included, is shifted by that x.
			if (phantomPoints[PaneManagerContextEditor.SaveLine(1069463)].SaveLine != PaneManagerContextEditor.AttachDrive(1069467))
			{
				double originX = phantomPoints[PaneManagerContextEditor.SaveLine(1069479)].SaveLine;

				for (i = PaneManagerContextEditor.SaveLine(1069483); i < pointCount; i += PaneManagerContextEditor.SaveLine(1069487))
				{
					points[i].SaveLine = points[i].SaveLine - originX;
				}
			}

			// Only component outlines get a transform here. A top-level simple glyph passes null,
			// and ReadGlyph applies its transform afterward.
			if (transform != null)
				transform.DisableAssistant(points);

			// A failed or throwing BuildOutline drops only this outline; entries added earlier
			// stay in result.
			try
			{
				if (this.BuildOutline(endPoints, points, flags, builder))
					result.NavigateXmlFile.Add(builder.ResolveNetwork());
			}
			catch (Exception)
			{
			}
		}



		/// <summary>
		/// All component records are read before any is expanded. This order is needed because the
		/// recursive calls below seek the shared stream to other glyphs, which would lose the place
		/// in this record list.
		/// </summary>
		void ReadCompositeGlyph(Stream stream, uint[] offsets, QueueSite result, ActionEventArgs parentTransform, BuilderSerializer builder)
		{
			AddinSerializer component = null;
			ushort componentFlags = (ushort)PaneManagerContextEditor.SaveLine(1069491);
			List<AddinSerializer> components = new List<AddinSerializer>();

			// The caller has already consumed the count, so these four reads cover the rest of the
			// header.
			short contourCount = BigEndianReader.ReadInt16(stream, this.buffer);
			short xMin = BigEndianReader.ReadInt16(stream, this.buffer);
			short yMin = BigEndianReader.ReadInt16(stream, this.buffer);
			short xMax = BigEndianReader.ReadInt16(stream, this.buffer);

			do
			{
				component = new AddinSerializer();
				components.Add(component);

				// Each record holds flags and a glyph index, then an argument pair stored as Int16
				// or byte values depending on a flag. After that comes an optional scale in one of
				// three shapes. The loop continues while the continuation flag test holds.
				componentFlags = BigEndianReader.ReadUInt16(stream, this.buffer);
				component.lineAvailable = componentFlags;
				component.managerInitialized = BigEndianReader.ReadUInt16(stream, this.buffer);
				component.childVariable = PaneManagerContextEditor.AttachDrive(1069495);
				component.messageCollection = PaneManagerContextEditor.AttachDrive(1069503);

				if ((componentFlags & PaneManagerContextEditor.SaveLine(1069511)) == PaneManagerContextEditor.SaveLine(1069515))
				{
					component.activeMessage = BigEndianReader.ReadInt16(stream, this.buffer);
					component.lastPropStore = BigEndianReader.ReadInt16(stream, this.buffer);
				}
				else
				{
					// The sbyte cast sign-extends byte arguments, so they can be negative.
					component.activeMessage = (sbyte)BigEndianReader.ReadByte(stream);
					component.lastPropStore = (sbyte)BigEndianReader.ReadByte(stream);
				}

				if ((componentFlags & PaneManagerContextEditor.SaveLine(1069519)) == PaneManagerContextEditor.SaveLine(1069523))
				{
					component.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
					// A single scale is copied into both axes, so the later assignment of
					// childVariable and messageCollection works for both the single and the
					// per-axis form.
					component.messageCollection = component.childVariable;
				}
				else if ((componentFlags & PaneManagerContextEditor.SaveLine(1069527)) == PaneManagerContextEditor.SaveLine(1069531))
				{
					component.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
					component.messageCollection = BigEndianReader.ReadF2Dot14(stream, this.buffer);
				}
				else if ((componentFlags & PaneManagerContextEditor.SaveLine(1069535)) == PaneManagerContextEditor.SaveLine(1069539) || componentFlags == PaneManagerContextEditor.SaveLine(1069543))
				{
					component.childVariable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
					component.activeManager = BigEndianReader.ReadF2Dot14(stream, this.buffer);
					component.addressAvailable = BigEndianReader.ReadF2Dot14(stream, this.buffer);
					component.messageCollection = BigEndianReader.ReadF2Dot14(stream, this.buffer);
				}

			} while ((componentFlags & PaneManagerContextEditor.SaveLine(1069551)) > (uint)PaneManagerContextEditor.SaveLine(1069555));

			double scaleX = PaneManagerContextEditor.AttachDrive(1069559);
			double scale01 = PaneManagerContextEditor.AttachDrive(1069567);
			double scale10 = PaneManagerContextEditor.AttachDrive(1069575);
			double scaleY = PaneManagerContextEditor.AttachDrive(1069583);
			double offsetX = PaneManagerContextEditor.AttachDrive(1069591);
			double offsetY = PaneManagerContextEditor.AttachDrive(1069599);

			for (int i = PaneManagerContextEditor.SaveLine(1069607); i < components.Count; i += PaneManagerContextEditor.SaveLine(1069691))
			{
				component = components[i];
				int componentGlyph = component.managerInitialized;
				scaleX = PaneManagerContextEditor.AttachDrive(1069559);
				scale01 = PaneManagerContextEditor.AttachDrive(1069567);
				scale10 = PaneManagerContextEditor.AttachDrive(1069575);
				scaleY = PaneManagerContextEditor.AttachDrive(1069583);
				offsetX = PaneManagerContextEditor.AttachDrive(1069591);
				offsetY = PaneManagerContextEditor.AttachDrive(1069599);

				// The arguments become offsets only when this flag test holds. Otherwise the
				// offsets keep their reset values.
				if ((component.lineAvailable & PaneManagerContextEditor.SaveLine(1069611)) == PaneManagerContextEditor.SaveLine(1069615))
				{
					offsetX = component.activeMessage;
					offsetY = component.lastPropStore;
				}

				// The six locals are reset to their starting values for each component, so values
				// a component does not supply do not keep what an earlier component set.
				if ((component.lineAvailable & PaneManagerContextEditor.SaveLine(1069619)) == PaneManagerContextEditor.SaveLine(1069623) || (component.lineAvailable & PaneManagerContextEditor.SaveLine(1069627)) == PaneManagerContextEditor.SaveLine(1069631))
				{
					scaleX = component.childVariable;
					scaleY = component.messageCollection;
				}

				if ((component.lineAvailable & PaneManagerContextEditor.SaveLine(1069639)) == PaneManagerContextEditor.SaveLine(1069643) || component.lineAvailable == PaneManagerContextEditor.SaveLine(1069647))
				{
					offsetX = component.activeMessage;
					offsetY = component.lastPropStore;
					scaleX = component.childVariable;
					scale01 = component.activeManager;
					scale10 = component.addressAvailable;
					scaleY = component.messageCollection;
				}

				// The six values form the component's transform in the order the ActionEventArgs
				// constructor takes.
				ActionEventArgs transform = new ActionEventArgs(scaleX, scale01, scale10, scaleY, offsetX, offsetY);

				if (parentTransform != null)
					transform.DetachStore(parentTransform);

				if (componentGlyph >= PaneManagerContextEditor.SaveLine(1069655) && componentGlyph < offsets.Length)
				{
					uint start = offsets[componentGlyph];
					uint end = offsets[componentGlyph + PaneManagerContextEditor.SaveLine(1069663)];
					// A component is expanded only when its range passes the size test and starts
					// inside the table bytes.
					bool hasData = end > (uint)((int)start + PaneManagerContextEditor.SaveLine(1069667)) && start < stream.Length;

					if (hasData)
					{
						stream.Seek(offsets[componentGlyph], SeekOrigin.Begin);
						short componentContours = BigEndianReader.ReadInt16(stream, this.buffer);

						if (componentContours > PaneManagerContextEditor.SaveLine(1069679))
						{
							stream.Seek(PaneManagerContextEditor.SaveLine(1069683), SeekOrigin.Begin);
							builder.AddAssembly();

							this.ReadSimpleGlyph(stream, offsets, componentGlyph, result, transform, builder);
						}
						else if (this.compositeGlyphs.Add(componentGlyph))
						{
							this.ReadCompositeGlyph(stream, offsets, result, transform, builder);
							this.compositeGlyphs.Remove(componentGlyph);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each contour runs from the point after the previous contour's end up to its own
		/// endPoints entry. The method returns early, skipping the closing builder calls, when a
		/// point kind is unsupported or a required following point is missing.
		/// </summary>
		private bool BuildOutline(ushort[] endPoints, ActionList[] points, byte[] flags, BuilderSerializer builder)
		{
			int pointIndex = PaneManagerContextEditor.SaveLine(1069695);

			for (int contour = PaneManagerContextEditor.SaveLine(1069699); contour < endPoints.Length; contour += PaneManagerContextEditor.SaveLine(1069879))
			{
				bool closeWithStart = PaneManagerContextEditor.SaveLine(1069703) != 0;
				int lastPoint = endPoints[contour];

				double startX = points[pointIndex].SaveLine;
				double startY = points[pointIndex].RebuildAddin;
				double endX = points[lastPoint].SaveLine;
				double endY = points[lastPoint].RebuildAddin;

				double controlX = startX;
				double controlY = startY;

				byte kind = (byte)(flags[pointIndex] & PaneManagerContextEditor.SaveLine(1069707));

				if (kind == PaneManagerContextEditor.SaveLine(1069711))
					return PaneManagerContextEditor.SaveLine(1069715) != 0;

				// If the first point has this kind, the start is taken from the last point when
				// that point passes the flag test, and the last point is then excluded. Otherwise
				// the start comes from the summed first and last coordinates divided by a
				// constant, and that value also serves as the end.
				if (kind == PaneManagerContextEditor.SaveLine(1069719))
				{
					if ((flags[lastPoint] & PaneManagerContextEditor.SaveLine(1069723)) == PaneManagerContextEditor.SaveLine(1069727))
					{
						startX = endX;
						startY = endY;
						lastPoint -= PaneManagerContextEditor.SaveLine(1069731);
					}
					else
					{
						startX = (startX + endX) / PaneManagerContextEditor.AttachDrive(1069735);
						startY = (startY + endY) / PaneManagerContextEditor.AttachDrive(1069743);
						endX = startX;
						endY = startY;
					}

					// This steps pointIndex back before the loop, which advances the index before
					// reading each point.
					pointIndex -= PaneManagerContextEditor.SaveLine(1069751);
				}

				builder.ExitToolbar(startX, startY);

				while (pointIndex < lastPoint)
				{
					pointIndex += PaneManagerContextEditor.SaveLine(1069755);
					kind = (byte)(flags[pointIndex] & PaneManagerContextEditor.SaveLine(1069759));

					if (kind == PaneManagerContextEditor.SaveLine(1069763))
					{
						builder.RemoveGroup(points[pointIndex].SaveLine, points[pointIndex].RebuildAddin);
					}
					else if (kind == PaneManagerContextEditor.SaveLine(1069767))
					{
						bool closed = PaneManagerContextEditor.SaveLine(1069771) != 0;

						controlX = points[pointIndex].SaveLine;
						controlY = points[pointIndex].RebuildAddin;

						// Consecutive points of this kind are chained into four-argument segments,
						// each ending at a value derived from the current and next point. A point
						// of the first kind ends the run with one segment, and a kind above the
						// threshold aborts the outline.
						while (pointIndex < lastPoint)
						{
							pointIndex += PaneManagerContextEditor.SaveLine(1069775);
							kind = (byte)(flags[pointIndex] & PaneManagerContextEditor.SaveLine(1069779));

							double nextX = points[pointIndex].SaveLine;
							double nextY = points[pointIndex].RebuildAddin;

							if (kind == PaneManagerContextEditor.SaveLine(1069783))
							{
								builder.DetachRegistry(controlX, controlY, nextX, nextY);
								closed = PaneManagerContextEditor.SaveLine(1069787) != 0;
								break;
							}
							else if (kind > (uint)PaneManagerContextEditor.SaveLine(1069791))
							{
								return PaneManagerContextEditor.SaveLine(1069795) != 0;
							}

							double midX = (controlX + nextX) / PaneManagerContextEditor.AttachDrive(1069799);
							double midY = (controlY + nextY) / PaneManagerContextEditor.AttachDrive(1069807);

							builder.DetachRegistry(controlX, controlY, midX, midY);

							controlX = nextX;
							controlY = nextY;
						}

						// When closed is set, the run ended on a point inside the contour, and the
						// outer while carries on. Otherwise the run reached lastPoint and closes
						// back to the start.
						if (closed)
							continue;

						builder.DetachRegistry(controlX, controlY, startX, startY);
						closeWithStart = PaneManagerContextEditor.SaveLine(1069815) != 0;
						break;
					}
					else
					{
						// A six-argument segment needs a following point inside the contour with
						// the required kind; without it the outline is abandoned.
						if (pointIndex + PaneManagerContextEditor.SaveLine(1069819) > lastPoint || (flags[pointIndex + PaneManagerContextEditor.SaveLine(1069823)] & PaneManagerContextEditor.SaveLine(1069827)) != PaneManagerContextEditor.SaveLine(1069831))
							return PaneManagerContextEditor.SaveLine(1069843) != 0;

						pointIndex += PaneManagerContextEditor.SaveLine(1069847);

						double control1X = points[pointIndex - PaneManagerContextEditor.SaveLine(1069851)].SaveLine;
						double control1Y = points[pointIndex - PaneManagerContextEditor.SaveLine(1069855)].RebuildAddin;
						double control2X = points[pointIndex - PaneManagerContextEditor.SaveLine(1069859)].SaveLine;
						double control2Y = points[pointIndex - PaneManagerContextEditor.SaveLine(1069863)].RebuildAddin;

						// If the index passes lastPoint, the segment ends at the start point and
						// the contour is finished.
						if (pointIndex <= lastPoint)
						{
							double toX = points[pointIndex].SaveLine;
							double toY = points[pointIndex].RebuildAddin;

							builder.SelectProcess(control1X, control1Y, control2X, control2Y, toX, toY);
						}
						else
						{
							builder.SelectProcess(control1X, control1Y, control2X, control2Y, startX, startY);
							closeWithStart = PaneManagerContextEditor.SaveLine(1069871) != 0;
							break;
						}
					}
				}

				// The paths that already end at the start point set closeWithStart before leaving
				// the loop. Its value here decides whether a final RemoveGroup to the start is
				// emitted.
				if (closeWithStart)
					builder.RemoveGroup(startX, startY);

				// The next start is recomputed from endPoints because the branches above may have
				// reduced lastPoint or broken out partway through the contour.
				pointIndex = endPoints[contour] + PaneManagerContextEditor.SaveLine(1069875);
			}

			// These calls are reached only when every contour has completed. Any early return
			// skips them, and ReadSimpleGlyph then adds no entry.
			builder.PublishReference();
			builder.DisposeGroup();

			return PaneManagerContextEditor.SaveLine(1069883) != 0;
		}
	}
}
