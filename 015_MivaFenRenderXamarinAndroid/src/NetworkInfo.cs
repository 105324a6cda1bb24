/*
 * Reads the Type 2 charstring bytecode of one glyph and replays it as outline commands on an
 * ExtensibleGraphicPath. DetachCondition resolves the glyph index through the FileFactory, fetches
 * the glyph's charstring bytes and hands them to BuildCommand. BuildCommand decodes operands onto
 * a ClientAttribute stack and sends each operator byte to a private handler. Path handlers draw
 * relative moves, lines and curves, hint handlers only consume arguments and count stems, and
 * arithmetic handlers replace stack values. Subroutine calls and endchar accent composition
 * re-enter BuildCommand recursively, bounded by callDepth, and share the same operand stack and
 * stem counter.
 */
using System;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Interpreter bound to one FileFactory; the transient array and call depth live on the
	/// instance and are reused from glyph to glyph.
	/// </summary>
	internal class NetworkInfo
	{
        private byte[] timerPosition;
		/// <summary>
		/// Source of charstrings, local and global subroutines, code-to-glyph mapping and the font
		/// matrix, used by every lookup in this class.
		/// </summary>
		private FileFactory parentContainer;
        /// <summary>
        /// Transient array for the put and get operators; both ignore indices outside 0..63.
        /// </summary>
        private double[] uriCount;

        // Nested charstring calls: up to ten subroutine levels plus an accent component.
        private const int MaxCallDepth = 11;
        /// <summary>
        /// Each recursive BuildCommand increments this and a finally block decrements it, so it is
        /// back to zero whenever DetachCondition returns, even after an exception.
        /// </summary>
        private int callDepth;

        internal NetworkInfo(FileFactory timerPosition)
		{
			this.parentContainer = timerPosition;
			this.timerPosition = new byte[32];

			this.uriCount = new double[64];
		}

		/// <summary>
		/// Builds glyph timerPosition on parentContainer and returns a GlyphDefinition; it comes
		/// back with no path when the index is rejected, the charstring is missing or decoding
		/// throws.
		/// </summary>
		internal GlyphDefinition DetachCondition(int timerPosition, ExtensibleGraphicPath parentContainer)
		{
			GlyphDefinition ret = new GlyphDefinition();

            // When rootWrapper differs from 65535 and DisposeBookmark has a uriCount table, a
            // non-zero index is first mapped through DisposeBookmark.BuildCommand, and a mapped
            // result of 0 yields an empty definition; index 0 is used unmapped.
            if (this.parentContainer.DisableImage.rootWrapper != 65535 && this.parentContainer.DisposeBookmark.uriCount != null)
            {
                if (timerPosition != 0)
                {
                    timerPosition = this.parentContainer.DisposeBookmark.BuildCommand((ushort)timerPosition);
                    if (timerPosition == 0)
                    {
                        return ret;
                    }
                }
            }
            else
            {
                // Otherwise the raw index must be below EditConnection: with EditConnection 5,
                // index 5 returns an empty definition.
                if (timerPosition >= this.parentContainer.EditConnection)
                {
                    return ret;
                }
            }

            byte[] getData = this.parentContainer.UpdateLine(timerPosition);

			if (getData != null)
			{
				// newSize travels through BuildCommand to the local subroutine lookup in
				// DisconnectOptions and to the recursive decoding done for endchar.
				int newSize = this.parentContainer.SelectPackage(timerPosition);

                // Stem counter, zero at the start of each glyph; stem operators raise it and
                // hintmask and cntrmask use it to work out how many mask bytes follow.
                int CTOP = 0;

                ClientAttribute clientAttribute = new ClientAttribute();

                parentContainer.PrintToolbar();

                // Reading past the end of a truncated charstring throws here; the empty catch
                // leaves ret without a path instead of failing the caller.
                try
				{
                    BuildCommand(getData, newSize, clientAttribute, ref CTOP, parentContainer);

                    // Starts from the DisableImage matrix; if the first ListComponent entry has
                    // its own matrix, colorToken chooses between multiplying a new PdfMatrix built
                    // from the base by that matrix, or using the entry's matrix alone.
                    PdfMatrix I0smatrix = this.parentContainer.DisableImage.outputCache;
                    if (this.parentContainer.ListComponent != null)
                    {
                        if (this.parentContainer.ListComponent.Count > 0)
                        {
                            XmlFileTable I0secf = this.parentContainer.ListComponent[0];
                            if (I0secf != null)
                            {
                                if (I0secf.outputCache != null)
                                {
                                    if (this.parentContainer.DisableImage.colorToken)
                                    {
                                        I0smatrix = new PdfMatrix(I0smatrix);
                                        I0smatrix.Multiply(I0secf.outputCache);
                                    }
                                    else
                                    {
                                        I0smatrix = I0secf.outputCache;
                                    }
                                }
                            }
                        }
                    }

                    PdfMatrix I1smatrix = new PdfMatrix(I0smatrix);

                    parentContainer.AttachNetwork(I1smatrix);

                    // The finished outline from the path becomes the only entry added to
                    // GenerateWindow.
                    ret.GenerateWindow.Add(parentContainer.DisconnectOptions());
                }
				catch
				{}
			}

			return ret;
		}

		//Type2CharStrings.

		private void BuildCommand(byte[] timerPosition, int parentContainer, ClientAttribute uriCount, ref int pathToken, ExtensibleGraphicPath messagePosition)
		{
			// first stays true until a width argument has been taken; the first stem or move
			// operator may carry one extra leading argument that is the width.
			bool first = true;
            int intValue = 0;
			double value = 0;

			// Each byte is either an operand, pushed with ResolveProject, or an operator;
			// multi-byte encodings advance index past their extra bytes inside their own branch.
			for (int index = 0; index < timerPosition.Length; index++)
			{
				intValue = timerPosition[index];

				if (intValue >= 32 && intValue <= 246)
				{
					// Single-byte operand: 32..246 maps to -107..107, so 139 gives 0 and 32 gives
					// -107.
					value = intValue - 139;
					uriCount.ResolveProject(value);
				}
				else if (intValue >= 247 && intValue <= 250)
				{
                    byte lowByte = timerPosition[index + 1];

                    // Two-byte positive operand in 108..1131: bytes 247,0 give 108 and 250,255
                    // give 3*256+255+108 = 1131.
                    value = (intValue - 247) * 256 + lowByte + 108;

					uriCount.ResolveProject(value);

					index += 1;
				}
				else if (intValue >= 251 && intValue <= 254)
				{
					byte lowByte = timerPosition[index + 1];

					// Negative mirror in -108..-1131: bytes 251,0 give -108 and 254,255 give
					// -1131.
					value = -(intValue - 251) * 256 - lowByte - 108;
					uriCount.ResolveProject(value);

					index += 1;
				}
				else
				{
					switch (intValue)
					{
						case 1:  //hstem

							ResolveProject(uriCount, ref pathToken, ref first);

							break;
						case 3: //vstem

							RebuildForm(uriCount, ref pathToken, ref first);

							break;
                        case 4: //vmoveto

                            ReduceToolbox(uriCount, messagePosition, ref first);

							break;
                        case 5: //rlineto

                            Publish(uriCount, messagePosition);

							break;
                        case 6: //hlineto

                            PrintToolbar(uriCount, messagePosition);

							break;
                        case 7: //vlineto

                            ListDisk(uriCount, messagePosition);

							break;
                        case 8: //rrcurveto

                            GenerateSolution(uriCount, messagePosition);

							break;
						case 10: //calling subroutine

                            DisconnectOptions(parentContainer, uriCount, ref pathToken, messagePosition);
                            break;
						// Nothing to do: each subroutine is decoded from its own byte array, so
						// its loop ends when those bytes run out.
						case 11: //return
							break;
						// Two-byte escape: the next byte picks the operator and index skips it
						// afterwards; second bytes not listed are skipped with no effect.
						case 12:
                           
                            switch (timerPosition[index + 1])
							{
								case 3: //and

									SortDrive(uriCount);
									break;
								case 4: //or
									
                                    SortXmlFile(uriCount);
									break;
								case 5: //not
									
                                    CleanPackage(uriCount);
									break;
								case 9: //abs
									
                                    HideEmulator(uriCount);
									break;
                                case 10: //add

                                    CloseDomain(uriCount);
                                    break;
                                case 11: //sub

                                    BuildResource(uriCount);
                                    break;
                                case 12: //div

                                    ViewPath(uriCount);
                                    break;
                                case 14: //neg

                                    PublishXmlFile(uriCount);
                                    break;
                                case 15: //eq

                                    UpdatePackage(uriCount);
                                    break;
                                case 18: //drop

                                    CloseDisk(uriCount);
                                    break;
                                case 20: //put

                                    NavigatePage(uriCount);
                                    break;
                                case 21: //get

                                    RebuildStub(uriCount);
                                    break;
                                case 22: //ifelse

                                    ClosePane(uriCount);
                                    break;
                                case 23: //random

                                    ToggleForm(uriCount);
                                    break;
                                case 24: //mul

                                    DeleteTextFile(uriCount);
                                    break;
                                case 26: //sqrt
									
                                    SelectMenuItem(uriCount);
									break;
                                case 27: //dup

                                    ProcessMenu(uriCount);
                                    break;
                                case 28: //exch

                                    ExitActivator(uriCount);
                                    break;
                                case 29: //index

                                    InsertDatabase(uriCount);
                                    break;
                                case 30: //roll

                                    CloneDrive(uriCount);
                                    break;
								case 34: //hflex 
									
                                    GenerateDeployment(uriCount, messagePosition);
                                    break;
                                case 35: //flex 

                                    DeployFile(uriCount, messagePosition);
                                    break;
								case 36: //hflex1

									DisconnectDeployment(uriCount, messagePosition);
									break;
								case 37: //flex1

									DisconnectStub(uriCount, messagePosition);
									break;
							}

							index += 1;
							break;

						case 14: //endchar

                            // With four or more arguments this composes an accented glyph; with
                            // fewer, nothing is drawn and decoding carries on.
                            EnablePlugin(parentContainer, uriCount, ref pathToken, messagePosition);
                            break;

						case 18: //hstemhm

							ResolveProject(uriCount, ref pathToken, ref first);

							break;

						case 19: //hintmask

							// The returned mask length is added to index so the mask bytes that
							// follow the operator are not decoded as operands.
							index += SortPlugin(uriCount, ref pathToken, ref first);
							break;

						case 20: //cntrmask

							index += AttachNetwork(uriCount, ref pathToken, ref first);
							break;

						case 21: //rmoveto

                            InsertDevice(uriCount, messagePosition, ref first);
                            break;
						case 22: //hmoveto

                            DeployDevice(uriCount, messagePosition, ref first);
                            break;
						case 23: //vstemhm

							RebuildForm(uriCount, ref pathToken, ref first);
							break;
						case 24: //rcurveline
							
                            DeployPage(uriCount, messagePosition);
                            break;
                        case 25: //rlinecurve

                            ReduceWindow(uriCount, messagePosition);
                            break;
						case 26: //vvcurveto
							
                            SelectFunction(uriCount, messagePosition);
                            break;
						case 27: //hhcurveto
							
                            SaveLine(uriCount, messagePosition);
                            break;

						case 28: //shortint

							// Big-endian signed 16-bit operand: bytes 0x01,0x00 give 256 and
							// 0xFF,0xFF give -1.
							value = (short)((timerPosition[index + 1] << 8) + timerPosition[index + 2]);
							uriCount.ResolveProject(value);
							index += 2;
							break;

						case 29: //callgsubr
							
                            FindAssistant(parentContainer, uriCount, ref pathToken, messagePosition);
                            break;
						case 30: //vhcurveto
							
                            PrintPage(uriCount, messagePosition);
                            break;
						case 31: //hvcurveto

                            SearchDrive(uriCount, messagePosition);
                            break;
						case 255: //floating-point number

							// 16.16 fixed-point: two bytes of signed integer part, then an
							// unsigned fraction over 65536, so 0x0001 0x8000 gives 1 + 32768/65536
							// = 1.5.
							int intPart = (short)((timerPosition[index + 1] << 8) + timerPosition[index + 2]);
							int decPart = (timerPosition[index + 3] << 8) + timerPosition[index + 4];

							value = intPart + decPart / 65536.0f;
							uriCount.ResolveProject(value);

							index += 4;

							break;
					}
				}
			}
		}

		/// <summary>
		/// Horizontal stems come in pairs, so on the first operator an odd count means a leading
		/// width, taken from the front and dropped. Each remaining pair adds one to the stem
		/// counter; the values themselves are popped and discarded. With 5 arguments: width, then
		/// two stems.
		/// </summary>
		private void ResolveProject(ClientAttribute timerPosition,ref int parentContainer, ref bool uriCount)
		{
			if (timerPosition.BuildCommand > 0 && uriCount)
			{
				if (timerPosition.BuildCommand % 2 == 1)
				{
					double width = timerPosition.AttachNetwork();

					uriCount = false;
				}
			}

			while (timerPosition.BuildCommand > 0)
			{
				parentContainer += 1;

				double dy1 = timerPosition.SortPlugin();
				double dy2 = timerPosition.SortPlugin();
			}
		}

		/// <summary>
		/// Vertical counterpart of the horizontal stem handler: same width rule, one counter step
		/// per pair, values discarded.
		/// </summary>
		private void RebuildForm(ClientAttribute timerPosition, ref int parentContainer, ref bool uriCount)
		{
			if (timerPosition.BuildCommand > 0 && uriCount)
			{
				if (timerPosition.BuildCommand % 2 == 1)
				{
					double width = timerPosition.AttachNetwork();

					uriCount = false;
				}
			}

			while (timerPosition.BuildCommand > 0)
			{
				parentContainer += 1;

				timerPosition.SortPlugin();

				double dx2 = timerPosition.SortPlugin();
			}
		}

		/// <summary>
		/// Arguments still on the stack before hintmask are implicit vertical stems and are counted
		/// first. The mask is one bit per stem rounded up to whole bytes: 9 stems give (8/8)+1 = 2
		/// bytes, 8 stems give 1, and 0 stems give 0.
		/// </summary>
		private int SortPlugin(ClientAttribute timerPosition, ref int parentContainer, ref bool uriCount)
		{
			int first = 0;

			if (timerPosition.BuildCommand > 0)
			{
				this.RebuildForm(timerPosition, ref parentContainer, ref uriCount);
			}

			if (parentContainer > 0)
			{
				first = ((parentContainer - 1) / 8) + 1;
			}

			timerPosition.InsertDevice();

			return first;
		}

		/// <summary>
		/// cntrmask uses the same implicit-stem counting and byte-length rule as hintmask.
		/// </summary>
		private int AttachNetwork(ClientAttribute timerPosition, ref int parentContainer, ref bool uriCount)
		{
			int first = 0;
			
			if (timerPosition.BuildCommand > 0)
			{
				this.RebuildForm(timerPosition, ref parentContainer, ref uriCount);
			}

			if (parentContainer > 0)
			{
				first = ((parentContainer - 1) / 8) + 1;
			}

			timerPosition.InsertDevice();

			return first;
		}

		/// <summary>
		/// rmoveto takes two arguments, so an odd count on the first operator means a leading
		/// width; the remaining dx, dy form a relative move.
		/// </summary>
		private void InsertDevice(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer, ref bool uriCount)
		{
			if (uriCount)
			{
				if ((timerPosition.BuildCommand % 2) == 1)
				{
					double width = timerPosition.AttachNetwork();
					uriCount = false;
				}
			}

			double x = timerPosition.AttachNetwork();
			double y = timerPosition.AttachNetwork();

			parentContainer.PrintPage(x, y);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// hmoveto takes one argument, so here an even count (for example 2) is what signals a
		/// leading width.
		/// </summary>
		private void DeployDevice(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer, ref bool uriCount)
		{
			if (uriCount)
			{
				if ((timerPosition.BuildCommand % 2) == 0)
				{
					double width = timerPosition.AttachNetwork();

					uriCount = false;
				}
			}
			
			double dx = timerPosition.AttachNetwork();

			parentContainer.PrintPage(dx, 0.0);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// vmoveto follows the hmoveto width rule, moving only vertically.
		/// </summary>
		private void ReduceToolbox(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer, ref bool uriCount)
		{
			if (uriCount)
			{
				if ((timerPosition.BuildCommand % 2) == 0)
				{
					double width = timerPosition.AttachNetwork();

					uriCount = false;
				}
			}

			double dy = timerPosition.AttachNetwork();

			parentContainer.PrintPage(0.0, dy);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Draws one relative line per dx, dy pair; an odd leftover argument is not drawn.
		/// </summary>
		private void Publish(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx;
			double dy;

			while (timerPosition.BuildCommand >= 2)
			{
				dx = timerPosition.AttachNetwork();
				dy = timerPosition.AttachNetwork();

				parentContainer.DeployFile(dx, dy);
			}

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Lines alternate horizontal and vertical, starting horizontal. An odd count begins with a
		/// lone dx, then dy/dx pairs; 3 arguments give horizontal, vertical, horizontal. An even
		/// count runs dx/dy pairs.
		/// </summary>
		private void PrintToolbar(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx = 0.0;
			double dy = 0.0;

			if ((timerPosition.BuildCommand % 2) == 1)
			{
				dx = timerPosition.AttachNetwork();

				parentContainer.DeployFile(dx, 0.0);

				while(timerPosition.BuildCommand > 0)
				{	
					dy = timerPosition.AttachNetwork();
					parentContainer.DeployFile(0.0, dy);

					dx = timerPosition.AttachNetwork();
					parentContainer.DeployFile(dx, 0.0);
				}
			}
			else
			{
				while (timerPosition.BuildCommand > 0)
				{
					dx = timerPosition.AttachNetwork();
					parentContainer.DeployFile(dx, 0.0);

					dy = timerPosition.AttachNetwork();
					parentContainer.DeployFile(0.0, dy);
				}
			}
		}

		/// <summary>
		/// Mirror of hlineto that starts with a vertical line: an odd count begins with a lone dy,
		/// then dx/dy pairs.
		/// </summary>
		private void ListDisk(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx = 0.0;
			double dy = 0.0;

			if ((timerPosition.BuildCommand % 2) == 1)
			{
				dy = timerPosition.AttachNetwork();

				parentContainer.DeployFile(0.0, dy);

				while(timerPosition.BuildCommand > 0)
				{	
					dx = timerPosition.AttachNetwork();
					parentContainer.DeployFile(dx, 0.0);

					dy = timerPosition.AttachNetwork();
					parentContainer.DeployFile(0.0, dy);
				}
			}
			else
			{
				while (timerPosition.BuildCommand > 0)
				{
					dy = timerPosition.AttachNetwork();
					parentContainer.DeployFile(0.0, dy);

					dx = timerPosition.AttachNetwork();
					parentContainer.DeployFile(dx, 0.0);
				}
			}
		}

		/// <summary>
		/// Each group of six arguments is one curve: two control-point deltas and an end-point
		/// delta, all relative.
		/// </summary>
		private void GenerateSolution(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;

			while (timerPosition.BuildCommand >= 6)
			{
				dx1 = timerPosition.AttachNetwork();
				dy1 = timerPosition.AttachNetwork();
				dx2 = timerPosition.AttachNetwork();
				dy2 = timerPosition.AttachNetwork();
				dx3 = timerPosition.AttachNetwork();
				dy3 = timerPosition.AttachNetwork();
				
				parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Curves are drawn while at least eight arguments remain, leaving the last two for a
		/// closing line; 14 arguments give two curves and then one line.
		/// </summary>
		private void DeployPage(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1;
			double dy1;
			double dx2;
			double dy2;
			double dx3;
			double dy3;

			while (timerPosition.BuildCommand >= 8)
			{
				dx1 = timerPosition.AttachNetwork();
				dy1 = timerPosition.AttachNetwork();
				dx2 = timerPosition.AttachNetwork();
				dy2 = timerPosition.AttachNetwork();
				dx3 = timerPosition.AttachNetwork();
				dy3 = timerPosition.AttachNetwork();

				parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			dx1 = timerPosition.AttachNetwork();
			dy1 = timerPosition.AttachNetwork();

			parentContainer.DeployFile(dx1, dy1);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Lines are drawn while eight or more arguments remain, so exactly six are left for the
		/// closing curve; 10 arguments give two lines and then the curve.
		/// </summary>
		private void ReduceWindow(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1, dy1, dx2, dy2, dx3, dy3;

			while (timerPosition.BuildCommand >= 8)
			{
				dx1 = timerPosition.AttachNetwork();
				dy1 = timerPosition.AttachNetwork();

				parentContainer.DeployFile(dx1, dy1);
			}

			dx1 = timerPosition.AttachNetwork();
			dy1 = timerPosition.AttachNetwork();
			dx2 = timerPosition.AttachNetwork();
			dy2 = timerPosition.AttachNetwork();
			dx3 = timerPosition.AttachNetwork();
			dy3 = timerPosition.AttachNetwork();

			parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// An odd count supplies a dx1 for the first curve only, reset to 0 afterwards; each group
		/// of four is dy1, dx2, dy2, dy3, and every curve ends with a dx3 of 0.
		/// </summary>
		private void SelectFunction(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1 = 0.0;
			double dy1, dx2, dy2, dy3;

			if ((timerPosition.BuildCommand % 2) == 1)
			{
				dx1 = timerPosition.AttachNetwork();
			}

			while (timerPosition.BuildCommand >= 4)
			{
				dy1 = timerPosition.AttachNetwork();
				dx2 = timerPosition.AttachNetwork();
				dy2 = timerPosition.AttachNetwork();
				dy3 = timerPosition.AttachNetwork();

				parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, 0, dy3);
				dx1 = 0.0;
			}

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Horizontal counterpart: an optional dy1 for the first curve only, then groups of dx1,
		/// dx2, dy2, dx3, each curve ending with a dy3 of 0.
		/// </summary>
		private void SaveLine(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dy1 = 0.0;
			double dx1, dx2, dy2, dx3;

			if ((timerPosition.BuildCommand % 2) == 1)
			{
				dy1 = timerPosition.AttachNetwork();
			}

			while (timerPosition.BuildCommand >= 4)
			{
				dx1 = timerPosition.AttachNetwork();
				dx2 = timerPosition.AttachNetwork();
				dy2 = timerPosition.AttachNetwork();
				dx3 = timerPosition.AttachNetwork();

				parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, 0);
				dy1 = 0.0;
			}

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Curves alternate between starting vertically and starting horizontally. A count of 4 or
		/// 5 modulo 8 starts with a lone vertical-start curve followed by pairs; a count of 0 or 1
		/// modulo 8 runs pairs only. When exactly five arguments remain, the trailing final delta
		/// is popped from the top before the last curve's four. Other counts draw nothing.
		/// </summary>
		private void PrintPage(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			int cnt = timerPosition.BuildCommand;

			if ((((cnt - 4) % 8) == 0) || (((cnt - 4) % 8) == 1))
			{
				double dy1 = 0.0;

				if (cnt == 5)
				{
					dy1 = timerPosition.SortPlugin();
				}

				parentContainer.EnablePlugin(0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dy1);

				while (timerPosition.BuildCommand >= 8)
				{
					parentContainer.EnablePlugin(timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork());

					dy1 = timerPosition.BuildCommand == 5 ? timerPosition.SortPlugin() : 0.0;

					parentContainer.EnablePlugin(0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dy1);
				}
			}
			else if (((cnt % 8) == 0) || ((cnt % 8) == 1))
			{
				while (timerPosition.BuildCommand >= 8)
				{						
					parentContainer.EnablePlugin(0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), 0);

					double dy1 = timerPosition.BuildCommand == 5 ? timerPosition.SortPlugin() : 0.0;

					parentContainer.EnablePlugin(timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dy1, timerPosition.AttachNetwork());
				}
			}

			timerPosition.InsertDevice();
		}

		private void SearchDrive(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			// Same count rules as vhcurveto, but the sequence starts with a horizontal-start
			// curve; with cnt 5 the popped fifth argument becomes the last curve's final dy.
			int cnt = timerPosition.BuildCommand;

			if ((((cnt - 4) % 8) == 0) || (((cnt - 4) % 8) == 1))
			{
				double dx1 = 0.0;

				if (cnt == 5)
				{
					dx1 = timerPosition.SortPlugin();
				}

				parentContainer.EnablePlugin(timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dx1, timerPosition.AttachNetwork());

				while (timerPosition.BuildCommand >= 8)
				{
					parentContainer.EnablePlugin(0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), 0);

					dx1 = timerPosition.BuildCommand == 5 ? timerPosition.SortPlugin() : 0.0;

					parentContainer.EnablePlugin(timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dx1, timerPosition.AttachNetwork());
				}
			}
			else if (((cnt % 8) == 0) || ((cnt % 8) == 1))
			{
				while (timerPosition.BuildCommand >= 8)
				{
					parentContainer.EnablePlugin(timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), 0, timerPosition.AttachNetwork());

					double dx1 = timerPosition.BuildCommand == 5 ? timerPosition.SortPlugin() : 0.0;

					parentContainer.EnablePlugin(0, timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), timerPosition.AttachNetwork(), dx1);
				}
			}

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// flex: twelve arguments drawn as two consecutive curves; any further argument is not read
		/// here.
		/// </summary>
		private void DeployFile(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1, dy1, dx2, dy2, dx3, dy3;

			dx1 = timerPosition.AttachNetwork();
			dy1 = timerPosition.AttachNetwork();
			dx2 = timerPosition.AttachNetwork();
			dy2 = timerPosition.AttachNetwork();
			dx3 = timerPosition.AttachNetwork();
			dy3 = timerPosition.AttachNetwork();

			parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = timerPosition.AttachNetwork();
			dy1 = timerPosition.AttachNetwork();
			dx2 = timerPosition.AttachNetwork();
			dy2 = timerPosition.AttachNetwork();
			dx3 = timerPosition.AttachNetwork();
			dy3 = timerPosition.AttachNetwork();

			parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// hflex: seven arguments give two curves that begin and end horizontally; the second curve
		/// reuses dy2 negated, so the path ends at its starting height.
		/// </summary>
		private void GenerateDeployment(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1 = timerPosition.AttachNetwork();
			double dx2 = timerPosition.AttachNetwork();
			double dy2 = timerPosition.AttachNetwork();
			double dx3 = timerPosition.AttachNetwork();
			
			double dx4 = timerPosition.AttachNetwork();
			double dx5 = timerPosition.AttachNetwork();
			double dx6 = timerPosition.AttachNetwork();

			parentContainer.EnablePlugin(dx1, 0.0, dx2, dy2, dx3, 0.0);
			parentContainer.EnablePlugin(dx4, 0.0, dx5, -dy2, dx6, 0.0);

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// flex1: five points, then d6. If the summed x travel is larger in magnitude than the
		/// summed y travel, d6 is the last x delta and y returns to the start; otherwise the roles
		/// swap. With sums 30 and 5, d6x is d6 and d6y is -5.
		/// </summary>
		private void DisconnectStub(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1 = timerPosition.AttachNetwork();
			double dy1 = timerPosition.AttachNetwork();
			double dx2 = timerPosition.AttachNetwork();
			double dy2 = timerPosition.AttachNetwork();
			double dx3 = timerPosition.AttachNetwork();
			double dy3 = timerPosition.AttachNetwork();
			double dx4 = timerPosition.AttachNetwork();
			double dy4 = timerPosition.AttachNetwork();
			double dx5 = timerPosition.AttachNetwork();
			double dy5 = timerPosition.AttachNetwork();
			
			double sumX = dx1 + dx2 + dx3 + dx4 + dx5;
			double sumY = dy1 + dy2 + dy3 + dy4 + dy5;

			double dy6 = timerPosition.AttachNetwork();
			double d6x = 0.0;
			double d6y = 0.0;

			if (Math.Abs(sumX) > Math.Abs(sumY))
			{
				d6x = dy6;
				d6y = -sumY;
			}
			else
			{
				d6x = -sumX;
				d6y = dy6;
			}

			parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, dy3);
			parentContainer.EnablePlugin(dx4, dy4, dx5, dy5, d6x, d6y);

			timerPosition.InsertDevice();
		}

		private void DisconnectDeployment(ClientAttribute timerPosition, ExtensibleGraphicPath parentContainer)
		{
			double dx1 = timerPosition.AttachNetwork();
			double dy1 = timerPosition.AttachNetwork();
			double dx2 = timerPosition.AttachNetwork();
			double dy2 = timerPosition.AttachNetwork();
			double dx3 = timerPosition.AttachNetwork();
			double dx4 = timerPosition.AttachNetwork();
			double dx5 = timerPosition.AttachNetwork();
			double dy5 = timerPosition.AttachNetwork();
			double dx6 = timerPosition.AttachNetwork();

			// hflex1 returns to its starting height, with both middle segments horizontal.
			parentContainer.EnablePlugin(dx1, dy1, dx2, dy2, dx3, 0.0);
			// With dy1 2, dy2 3 and dy5 -1, the final dy is -4, so the vertical deltas sum to
			// zero.
			parentContainer.EnablePlugin(dx4, 0.0, dx5, dy5, dx6, -(dy1 + dy2 + dy5));

			timerPosition.InsertDevice();
		}

		/// <summary>
		/// Accent composition: ChangeSelection returns the accent charstring (glyphData), the base
		/// charstring (glyphData2) and an offset. The base is decoded first, the offset goes to
		/// SelectFunction on the path, and then the accent is decoded. The stem counter is reset
		/// before each part, and each nested BuildCommand starts a fresh first flag. If either part
		/// is missing or the depth limit is reached, nothing is drawn.
		/// </summary>
		private void EnablePlugin(int timerPosition, ClientAttribute parentContainer, ref int uriCount, ExtensibleGraphicPath pathToken)
		{
			byte[] glyphData;
            byte[] glyphData2;

			double Xd;
			double Yd;

			ChangeSelection(parentContainer, out glyphData, out glyphData2, out Xd, out Yd);

			if (glyphData != null)
			{
				if (glyphData2 != null && this.callDepth < MaxCallDepth)
				{
					this.callDepth++;
					try
					{
						uriCount = 0;

						BuildCommand(glyphData2, timerPosition, parentContainer, ref uriCount, pathToken);

						pathToken.SelectFunction(Xd, Yd);

						uriCount = 0;

						BuildCommand(glyphData, timerPosition, parentContainer, ref uriCount, pathToken);
					}
					finally
					{
						this.callDepth--;
					}
				}
			}
		}

		/// <summary>
		/// Needs at least four arguments; extra leading ones, such as a width, are taken from the
		/// front until four remain. Those four are the x and y offset, the base code and the accent
		/// code, each code mapped with FindOptions before UpdateLine. With fewer than four, both
		/// arrays stay null.
		/// </summary>
		private void ChangeSelection(ClientAttribute timerPosition, out byte[] accentData, out byte[] glyphData, out double Xd, out double Yd)
		{
			int id1 = 0;
            int id2 = 0;

            accentData = glyphData = null;
			Xd = Yd = 0.0;

			if (timerPosition.BuildCommand >= 4)
			{
				while (timerPosition.BuildCommand >= 5)
				{
					double par = timerPosition.AttachNetwork();
				}

				Xd = timerPosition.AttachNetwork();
				Yd = timerPosition.AttachNetwork();
                id2 = (int)timerPosition.AttachNetwork();
				id1 = (int)timerPosition.AttachNetwork();

                id1 = this.parentContainer.FindOptions(id1);
                accentData = this.parentContainer.UpdateLine(id1);

                id2 = this.parentContainer.FindOptions(id2);
                glyphData = this.parentContainer.UpdateLine(id2);
			}
		}

		/// <summary>
		/// callsubr: the subroutine number is popped from the top and resolved by DisconnectToolbar
		/// together with the value passed in from SelectPackage. The nested decoding shares the
		/// caller's stack and stem counter; a missing subroutine or reaching MaxCallDepth skips the
		/// call silently.
		/// </summary>
		private void DisconnectOptions(int timerPosition, ClientAttribute parentContainer, ref int uriCount, ExtensibleGraphicPath pathToken)
		{
			int tmp = (int)parentContainer.SortPlugin();

			byte[] On2 = this.parentContainer.DisconnectToolbar(timerPosition, tmp, true);

			if (On2 != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					BuildCommand(On2, timerPosition, parentContainer, ref uriCount, pathToken);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/// <summary>
		/// callgsubr: the same as callsubr, but resolved by DetachActivity, which takes only the
		/// popped number.
		/// </summary>
		private void FindAssistant(int timerPosition, ClientAttribute parentContainer, ref int uriCount, ExtensibleGraphicPath pathToken)
		{
			int tmp = (int)parentContainer.SortPlugin();

			byte[] On2 = this.parentContainer.DetachActivity(tmp, true);

			if (On2 != null && this.callDepth < MaxCallDepth)
			{
				this.callDepth++;
				try
				{
					BuildCommand(On2, timerPosition, parentContainer, ref uriCount, pathToken);
				}
				finally
				{
					this.callDepth--;
				}
			}
		}

		/// <summary>
		/// and: pops two values and pushes 1 when both are non-zero, otherwise 0.
		/// </summary>
		private void SortDrive(ClientAttribute timerPosition)
		{
			double b = timerPosition.SortPlugin();
			double a = timerPosition.SortPlugin();

			if (a != 0 && b != 0)
			{
				timerPosition.ResolveProject(1.0);
			}
			else
			{
				timerPosition.ResolveProject(0.0);
			}
		}

		/// <summary>
		/// or: pushes 1 when either popped value is non-zero, otherwise 0.
		/// </summary>
		private void SortXmlFile(ClientAttribute timerPosition)
		{
			double b = timerPosition.SortPlugin();
			double a = timerPosition.SortPlugin();

			if (a != 0 || b != 0)
			{
				timerPosition.ResolveProject(1.0);
			}
			else
			{
				timerPosition.ResolveProject(0.0);
			}
		}

		/// <summary>
		/// not: pushes 1 for a zero operand and 0 for any other value.
		/// </summary>
		private void CleanPackage(ClientAttribute timerPosition)
		{
			double a = timerPosition.SortPlugin();

			if (a == 0.0)
			{
				timerPosition.ResolveProject(1.0);
			}
			else
			{
				timerPosition.ResolveProject(0.0);
			}
		}

		/// <summary>
		/// eq: pushes 1 when the two popped values are exactly equal, otherwise 0.
		/// </summary>
		private void UpdatePackage(ClientAttribute timerPosition)
		{
			double b = timerPosition.SortPlugin();
			double a = timerPosition.SortPlugin();

			if (b == a)
			{
				timerPosition.ResolveProject(1.0);
			}
			else
			{
				timerPosition.ResolveProject(0.0);
			}
		}

		/// <summary>
		/// ifelse: with s1 s2 v1 v2 on the stack (v2 on top), it pushes s1 when v1 &lt;= v2, else
		/// s2; 10 20 3 4 leaves 10.
		/// </summary>
		private void ClosePane(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();
			double v2 = timerPosition.SortPlugin();
			double v1 = timerPosition.SortPlugin();

			if (val1 <= val2)
			{
				timerPosition.ResolveProject(v1);
			}
			else
			{
				timerPosition.ResolveProject(v2);
			}
		}

		/// <summary>
		/// put: the index is on top with the value below it; an index outside the array drops the
		/// value without storing it.
		/// </summary>
		private void NavigatePage(ClientAttribute timerPosition)
		{
			int tmp = (int)timerPosition.SortPlugin();
			double val = timerPosition.SortPlugin();

			if (tmp >= 0 && tmp < this.uriCount.Length)
			{
				this.uriCount[tmp] = val;
			}
		}

		/// <summary>
		/// get: an index outside the array pushes nothing, so the stack ends one shorter than it
		/// started.
		/// </summary>
		private void RebuildStub(ClientAttribute timerPosition)
		{
			int tmp = (int)timerPosition.SortPlugin();

			if (tmp >= 0 && tmp < this.uriCount.Length)
			{
				timerPosition.ResolveProject(this.uriCount[tmp]);
			}
		}

		private void HideEmulator(ClientAttribute timerPosition)
		{
			double v = timerPosition.SortPlugin();

			timerPosition.ResolveProject(Math.Abs(v));
		}

		/// <summary>
		/// add: pops two values and pushes their sum.
		/// </summary>
		private void CloseDomain(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();

			timerPosition.ResolveProject(val1 + val2);
		}

		/// <summary>
		/// Operand order matters: 5 3 sub pops 3, then 5, and pushes 2.
		/// </summary>
		private void BuildResource(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();

			timerPosition.ResolveProject(val1 - val2);
		}

		/// <summary>
		/// div: a zero divisor pushes 0 instead of infinity or NaN.
		/// </summary>
		private void ViewPath(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();

			if (val2 == 0.0)
			{
				timerPosition.ResolveProject(0.0);
			}
			else
			{
				timerPosition.ResolveProject(val1 / val2);
			}
		}

		private void PublishXmlFile(ClientAttribute timerPosition)
		{
			double v = timerPosition.SortPlugin();

			timerPosition.ResolveProject(-v);
		}

		/// <summary>
		/// random: NextDouble is rounded to float, and an exact 0 is replaced with 1, so the pushed
		/// value is never zero.
		/// </summary>
		private void ToggleForm(ClientAttribute timerPosition)
		{
			Random r = new Random();

			double v = (float)r.NextDouble();

			if (v == 0.0)
			{
				v = 1.0f;
			}

			timerPosition.ResolveProject(v);
		}

		/// <summary>
		/// mul: pops two values and pushes their product.
		/// </summary>
		private void DeleteTextFile(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();

			timerPosition.ResolveProject(val1 * val2);
		}

		/// <summary>
		/// sqrt: a negative operand is clamped to 0, and the root is rounded to float precision
		/// before it is pushed.
		/// </summary>
		private void SelectMenuItem(ClientAttribute timerPosition)
		{
			double val = timerPosition.SortPlugin();

			if (val < 0.0)
			{
				val = 0.0;
			}

			timerPosition.ResolveProject((float)Math.Sqrt(val));
		}

		/// <summary>
		/// drop: the popped value is discarded.
		/// </summary>
		private void CloseDisk(ClientAttribute timerPosition)
		{
			double val = timerPosition.SortPlugin();
		}

		/// <summary>
		/// exch: the two values are pushed back in the order they were popped, which swaps them: 1
		/// 2 becomes 2 1.
		/// </summary>
		private void ExitActivator(ClientAttribute timerPosition)
		{
			double val2 = timerPosition.SortPlugin();
			double val1 = timerPosition.SortPlugin();

			timerPosition.ResolveProject(val2);
			timerPosition.ResolveProject(val1);
		}

		/// <summary>
		/// index: the i-th element below the top is copied; an i that is negative or not below the
		/// remaining count is treated as 0 and copies the top. With three values left and i = 0,
		/// indexer position 2 is read.
		/// </summary>
		private void InsertDatabase(ClientAttribute timerPosition)
		{
			int index = (int)timerPosition.SortPlugin();

			if (index < 0 || index >= timerPosition.BuildCommand)
			{
				index = 0;
			}

			timerPosition.ResolveProject(timerPosition[timerPosition.BuildCommand - index - 1]);
		}

		/// <summary>
		/// roll: j is popped before n; when n is not positive nothing is rolled, but both arguments
		/// have still been consumed.
		/// </summary>
		private void CloneDrive(ClientAttribute timerPosition)
		{
			int j = (int)timerPosition.SortPlugin();
			int n = (int)timerPosition.SortPlugin();

			if (n > 0)
			{
				timerPosition.ReduceToolbox(n, j);
			}
		}

		/// <summary>
		/// dup: pushes one more copy of the value RebuildForm returns.
		/// </summary>
		private void ProcessMenu(ClientAttribute timerPosition)
		{
			timerPosition.ResolveProject(timerPosition.RebuildForm());
		}
	}
}
