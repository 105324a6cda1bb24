/*
 * Turns compact byte-coded glyph outline programs into graphic paths. ConnectStub maps a glyph id,
 * fetches its byte program from the DeviceProvider held in FNextLog, and runs Execute over it.
 * Execute decodes numeric operands onto a ViewInfo stack and sends each operator byte to a private
 * handler that takes operands from that stack and either adds segments to the
 * ExtensibleGraphicPath or pushes a computed value back. When the program has run, ConnectStub
 * applies a font matrix and stores the finished path in the GlyphDefinition. The handlers share
 * the stack, a width flag and a stem-hint counter passed by ref, the 64-slot FVersionList used by
 * the store and fetch operators, and FNestingDepth, which caps nested subroutine calls.
 */
namespace SeldaZo
{
	using System;

	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Rendering.Core;
	using MivaFen.Rendering.Core.Fonts;

	internal class EmulatorInvoker
	{
		/// <summary>
		/// The provider is the only source of glyph programs, subroutines and matrices, so every
		/// lookup in this class goes through FNextLog.
		/// </summary>
		internal EmulatorInvoker(DeviceProvider provider)
		{
			FNextLog = provider;
			FPreviousName = new byte[32];
			// Gives 64 storage slots for ExitReference and CheckFile, which ignore any index
			// outside 0..63.
			FVersionList = new double[64];
		}

		/// <summary>
		/// Always returns a GlyphDefinition, which is empty when the glyph id does not map, has no
		/// program, or its program throws. When ReplaceAddin.handlerEnabled is not 65535 and
		/// SearchWindow.versionList exists, a nonzero gid is first remapped through
		/// SearchWindow.ViewIcon, and a result of 0 ends the call. Otherwise gid is only
		/// range-checked against ShowAssistant.
		/// </summary>
		internal GlyphDefinition ConnectStub(int gid, ExtensibleGraphicPath path)
		{
			GlyphDefinition glyphDefinition = new GlyphDefinition();

			if (this.FNextLog.ReplaceAddin.handlerEnabled != 65535u && this.FNextLog.SearchWindow.versionList != null)
			{
				if (gid != 0)
				{
					gid = this.FNextLog.SearchWindow.ViewIcon((UInt16)gid);
					if (gid == 0)
					{
						return glyphDefinition;
					}
				}
			}
			else if (gid >= this.FNextLog.ShowAssistant)
			{
				return glyphDefinition;
			}

			Byte[] charstring = this.FNextLog.ReplaceSolution(gid);
			if (charstring != null)
			{
				Int32 subrIndexOffset = this.FNextLog.UnregisterDockingPane(gid);
				Int32 numSubrs = 0;

				ViewInfo sRevealStack = new ViewInfo();
				// Called on the path once, before interpretation begins.
				path.ShowConnection();
				// Any exception from interpretation, such as an operand read running past the end
				// of a truncated program, is swallowed, and the definition is returned without a
				// path.
				try
				{
					// numSubrs starts at 0 for each glyph, so hint-mask lengths are counted per
					// glyph.
					Execute(charstring, subrIndexOffset, sRevealStack, ref numSubrs, path);

					// The provider's matrix is the default. If the first CloseDisk entry has its
					// own matrix, that matrix is multiplied in when currentNode is true and
					// replaces the default otherwise. Multiply is applied to a new PdfMatrix, so
					// ReplaceAddin.colorEnabled itself is not changed.
					PdfMatrix matrix = this.FNextLog.ReplaceAddin.colorEnabled;

					if (FNextLog.CloseDisk != null)
					{
						if (FNextLog.CloseDisk.Count > 0)
						{
							TreeNodeService fontOpenTypeTable = (TreeNodeService)FNextLog.CloseDisk[0];
							if (fontOpenTypeTable != null)
							{
								if (fontOpenTypeTable.colorEnabled != null)
								{
									if (FNextLog.ReplaceAddin.currentNode)
									{
										matrix = new PdfMatrix(matrix);
										matrix.Multiply(fontOpenTypeTable.colorEnabled);
									}
									else
									{
										matrix = fontOpenTypeTable.colorEnabled;
									}
								}
							}
						}
					}

					// A fresh matrix is passed to LoadEditor so the path never holds the
					// provider's object.
					PdfMatrix newTransform = new PdfMatrix(matrix);

					path.LoadEditor(newTransform);

					glyphDefinition.CopyFunction.Add(path.RemoveRegistry());
				}
				catch
				{
				}
			}

			return glyphDefinition;
		}

		/// <summary>
		/// Walks the program one byte at a time. Bytes 32 to 254 and the bytes 28 and 255 are
		/// numbers that are pushed with TestCondition. The remaining bytes are operators. failure
		/// starts true and is cleared by the first width-aware handler that finds an extra leading
		/// operand, so a width is discarded at most once per glyph.
		/// </summary>
		private void Execute(Byte[] charstring, int subrIndexOffset, ViewInfo stack, ref int numSubrs, ExtensibleGraphicPath path)
		{
			Boolean failure = true;
			Int32 value = 0;
			Double realValue = 0.0;

			for (Int32 i = 0; i < charstring.Length; i++)
			{
				value = charstring[i];

				if (value >= 32 && value <= 246)
				{
					// One-byte number, for example byte 32 gives -107 and byte 246 gives 107.
					realValue = (Double)value - 139;
					stack.TestCondition(realValue);
				}
				else if (value >= 247 && value <= 250) //PositiveValue
				{
					Int32 num1 = charstring[i + 1];

					// Two-byte positive number, for example bytes 250 and 255 give 3*256+255+108 =
					// 1131.
					realValue = (Double)(value - 247) * 256 + (Double)num1 + 108;
					stack.TestCondition(realValue);

					i++;
				}
				else if (value >= 251 && value <= 254) //NegativeValue
				{
					Int32 num2 = charstring[i + 1];

					// Two-byte negative number, for example bytes 254 and 255 give -1131, and
					// bytes 251 and 0 give -108.
					realValue = -(Double)(value - 251) * 256 - (Double)num2 - 108;
					stack.TestCondition(realValue);

					i++;
				}
				else
				{
					switch (value)
					{
						case 2:
						case 9:
						case 11:
						case 13:
						case 15:
						case 16:
						case 17:
							// These operator bytes are ignored, and any operands they leave stay
							// on the stack.
							continue;
						case 255:
							// Reads a 16.16 fixed-point value from the next four bytes, with a
							// signed integer part. For example, bytes 0x00 0x01 0x80 0x00 give 1 +
							// 32768/65536 = 1.5.
							Int16 num1 = (Int16)((charstring[i + 1] << 8) + charstring[i + 2]);
							Int32 num2 = ((((charstring[i + 3] << 8) + charstring[i + 4])));
							realValue = num1 + (((float)num2) / 65536);
							stack.TestCondition(realValue);
							i += 4;
							break;
						case 28:
							// Reads a signed 16-bit integer from the next two bytes, for example
							// 0xFF 0xFE gives -2.
							realValue = (Int16)(((charstring[i + 1] << 8) + charstring[i + 2]));
							stack.TestCondition(realValue);
							i += 2;
							break;
						case 1:
							CalculateLogicalNot(stack, ref numSubrs, ref failure);
							break;
						case 3:
							FindStub(stack, ref numSubrs, ref failure);
							break;
						case 4:
							CopyNetwork(stack, path, ref failure);
							break;
						case 5:
							ReplacePlugin(stack, path);
							break;
						case 6:
							ShowConnection(stack, path);
							break;
						case 7:
							SortMenuItem(stack, path);
							break;
						case 8:
							ShowOptions(stack, path);
							break;
						case 10:
							RemoveRegistry(subrIndexOffset, stack, ref numSubrs, path);
							break;
						case 12:
							// A two-byte operator whose second byte selects the handler. An
							// unknown second byte does nothing, and i++ skips the selector byte in
							// every case.
							switch (charstring[i + 1])
							{
									//two Byte commands
								case 3:
									AttachNode(stack);
									break;
								case 4:
									OpenMenuItem(stack);
									break;
								case 5:
									UncheckTeltanex(stack);
									break;
								case 9:
									InsertStub(stack);
									break;
								case 10:
									IncreaseVector(stack);
									break;
								case 11:
									ListPackage(stack);
									break;
								case 12:
									RemoveStore(stack);
									break;
								case 14:
									CleanDeployment(stack);
									break;
								case 15:
									CloneNetwork(stack);
									break;
								case 18:
									ClearAssembly(stack);
									break;
								case 20:
									ExitReference(stack);
									break;
								case 21:
									CheckFile(stack);
									break;
								case 22:
									PrintDeployment(stack);
									break;
								case 23:
									AttachIcon(stack);
									break;
								case 24:
									SearchConfig(stack);
									break;
								case 26:
									SortTextFile(stack);
									break;
								case 27:
									ReplaceAssistant(stack);
									break;
								case 28:
									ToggleDialog(stack);
									break;
								case 29:
									AddStream(stack);
									break;
								case 30:
									InsertComponent(stack);
									break;
								case 34:
									ResolveTemplate(stack, path);
									break;
								case 35:
									TestVector(stack, path);
									break;
								case 36:
									CloneStore(stack, path);
									break;
								case 37:
									EditStore(stack, path);
									break;
							}
							i++;
							continue;
						case 14:
							ChangeActivity(subrIndexOffset, stack, ref numSubrs, path);
							break;
						case 18:
							CalculateLogicalNot(stack, ref numSubrs, ref failure);
							break;
						case 19:
							// Hint-mask operators are followed by mask bytes in the program. The
							// returned count moves i past those bytes so they are not read as
							// operators.
							i += PublishConnection(stack, ref numSubrs, ref failure);
							break;
						case 20:
							i += LoadEditor(stack, ref numSubrs, ref failure);
							break;
						case 21:
							DeployTextFile(stack, path, ref failure);
							break;
						case 22:
							InsertPartition(stack, path, ref failure);
							break;
						case 23:
							FindStub(stack, ref numSubrs, ref failure);
							break;
						case 24:
							SortStub(stack, path);
							break;
						case 25:
							ChangePage(stack, path);
							break;
						case 26:
							SaveSolution(stack, path);
							break;
						case 27:
							OpenXmlFile(stack, path);
							break;
						case 29:
							PublishAssembly(subrIndexOffset, stack, ref numSubrs, path);
							break;
						case 30:
							LoadXmlFile(stack, path);
							break;
						case 31:
							AllocateBitmap(stack, path);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Counts stem hints. An odd operand count means a leading width value, which is taken once
		/// while failure is still set. Each remaining pair of operands adds one to fNumSubrs, and
		/// both values of the pair are discarded.
		/// </summary>
		private void CalculateLogicalNot(ViewInfo fStack, ref Int32 fNumSubrs, ref Boolean fFailure)
		{
			if (fFailure)
				if (fStack.ViewIcon % 2 == 1)
				{
					Double vw = fStack.LoadEditor();
					fFailure = false;
				}

			while (fStack.ViewIcon > 0)
			{
				fNumSubrs++;
				fStack.PublishConnection();

				Double dy = fStack.PublishConnection();
			}
		}

		/// <summary>
		/// Does the same as CalculateLogicalNot, for the other stem operator bytes that Execute
		/// sends here.
		/// </summary>
		private void FindStub(ViewInfo fStack, ref Int32 fNumSubrs, ref Boolean fFailure)
		{
			if (fFailure)
				if (fStack.ViewIcon % 2 == 1)
				{
					Double vw = fStack.LoadEditor();
					fFailure = false;
				}

			while (fStack.ViewIcon > 0)
			{
				fNumSubrs++;
				Double dx = fStack.PublishConnection();
				fStack.PublishConnection();
			}
		}

		/// <summary>
		/// Operands still pending before a mask operator are counted as stems first. The mask
		/// length is one byte per eight stems, rounded up, so 9 stems give ((9-1)/8)+1 = 2 bytes
		/// and 0 stems give 0.
		/// </summary>
		private int PublishConnection(ViewInfo fStack, ref Int32 fNumSubrs, ref Boolean fFailure)
		{
			Int32 k = 0;

			if (fStack.ViewIcon > 0)
				FindStub(fStack, ref fNumSubrs, ref fFailure);

			if (fNumSubrs > 0)
				k = ((fNumSubrs - 1) / 8) + 1;

			fStack.DeployTextFile();

			return k;
		}

		/// <summary>
		/// Does the same as PublishConnection for the second mask operator byte. The stack is
		/// cleared afterwards in both.
		/// </summary>
		private Int32 LoadEditor(ViewInfo fStack, ref Int32 fNumSubrs, ref Boolean fFailure)
		{
			Int32 k = 0;

			if (fStack.ViewIcon > 0)
				FindStub(fStack, ref fNumSubrs, ref fFailure);

			if (fNumSubrs > 0)
				k = ((fNumSubrs - 1) / 8) + 1;

			fStack.DeployTextFile();

			return k;
		}

		/// <summary>
		/// Takes two operands, so an odd count means a width is present. The first value taken goes
		/// as the first argument of LoadXmlFile.
		/// </summary>
		private void DeployTextFile(ViewInfo fStack, ExtensibleGraphicPath fPath, ref Boolean fFailure)
		{
			if (fFailure)
			{
				if ((fStack.ViewIcon % 2) == 1)
				{
					Double vw = fStack.LoadEditor();
					fFailure = false;
				}
			}

			Double dy = fStack.LoadEditor();
			Double dx = fStack.LoadEditor();
			fPath.LoadXmlFile(dy, dx);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Takes a single operand, so here an even count means a width is present, unlike the
		/// two-operand move.
		/// </summary>
		private void InsertPartition(ViewInfo fStack, ExtensibleGraphicPath fPath, ref Boolean fFailure)
		{
			if (fFailure)
			{
				if ((fStack.ViewIcon % 2) == 0)
				{
					Double vw = fStack.LoadEditor();
					fFailure = false;
				}
			}

			Double dy = fStack.LoadEditor();
			fPath.LoadXmlFile(dy, 0.0);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Takes a single operand whose value becomes the second argument of LoadXmlFile, with 0 as
		/// the first.
		/// </summary>
		private void CopyNetwork(ViewInfo fStack, ExtensibleGraphicPath fPath, ref Boolean fFailure)
		{
			if (fFailure)
			{
				if ((fStack.ViewIcon % 2) == 0)
				{
					Double vw = fStack.LoadEditor();
					fFailure = false;
				}
			}

			Double dx = fStack.LoadEditor();
			fPath.LoadXmlFile(0.0, dx);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Adds one line per pair of operands. A leftover odd operand is dropped by the final
		/// clear.
		/// </summary>
		private void ReplacePlugin(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			while (fStack.ViewIcon >= 2)
			{
				Double dx = fStack.LoadEditor();
				Double dy = fStack.LoadEditor();

				fPath.TestVector(dx, dy);
			}

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Adds axis-aligned lines that alternate direction, starting with a horizontal step. With
		/// an odd count the first value is used alone, and the rest are taken in
		/// vertical-then-horizontal pairs. With an even count the pairs are
		/// horizontal-then-vertical.
		/// </summary>
		private void ShowConnection(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			if (fStack.ViewIcon % 2 == 1)
			{
				Double dx = fStack.LoadEditor();
				fPath.TestVector(dx, 0);

				while (fStack.ViewIcon > 0)
				{
					Double dy = fStack.LoadEditor();
					fPath.TestVector(0, dy);

					dx = fStack.LoadEditor();
					fPath.TestVector(dx, 0);
				}
			}
			else
			{
				while (fStack.ViewIcon > 0)
				{
					Double dx = fStack.LoadEditor();
					fPath.TestVector(dx, 0);

					Double dy = fStack.LoadEditor();
					fPath.TestVector(0, dy);
				}
			}
		}

		/// <summary>
		/// Mirrors ShowConnection but starts with a vertical step.
		/// </summary>
		private void SortMenuItem(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			if (fStack.ViewIcon % 2 == 1)
			{
				Double dy = fStack.LoadEditor();
				fPath.TestVector(0, dy);

				while (fStack.ViewIcon > 0)
				{
					Double dx = fStack.LoadEditor();
					fPath.TestVector(dx, 0);

					dy = fStack.LoadEditor();
					fPath.TestVector(0, dy);
				}
			}
			else
			{
				while (fStack.ViewIcon > 0)
				{
					Double dy = fStack.LoadEditor();
					fPath.TestVector(0, dy);

					Double dx = fStack.LoadEditor();
					fPath.TestVector(dx, 0);
				}
			}
		}

		/// <summary>
		/// Adds one curve per group of six operands. Fewer than six leftover operands are discarded
		/// by the clear.
		/// </summary>
		private void ShowOptions(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			while (fStack.ViewIcon >= 6)
			{
				Double dx1 = fStack.LoadEditor();
				Double dy1 = fStack.LoadEditor();
				Double dx2 = fStack.LoadEditor();
				Double dy2 = fStack.LoadEditor();
				Double dx3 = fStack.LoadEditor();
				Double dy3 = fStack.LoadEditor();

				fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Adds curves while at least eight operands remain, then uses the last two for one line.
		/// For example, 8 operands give one curve and one line.
		/// </summary>
		private void SortStub(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			while (fStack.ViewIcon >= 8)
			{
				Double dx1 = fStack.LoadEditor();
				Double dy1 = fStack.LoadEditor();
				Double dx2 = fStack.LoadEditor();
				Double dy2 = fStack.LoadEditor();
				Double dx3 = fStack.LoadEditor();
				Double dy3 = fStack.LoadEditor();

				fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			}

			Double dx = fStack.LoadEditor();
			Double dy = fStack.LoadEditor();
			fPath.TestVector(dx, dy);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Adds lines while at least eight operands remain, then one curve from the final six. For
		/// example, 10 operands give two lines, because 10 and then 8 both pass the test, and then
		/// the curve.
		/// </summary>
		private void ChangePage(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			while (fStack.ViewIcon >= 8)
			{
				Double dx = fStack.LoadEditor();
				Double dy = fStack.LoadEditor();
				fPath.TestVector(dx, dy);
			}

			Double dx1 = fStack.LoadEditor();
			Double dy1 = fStack.LoadEditor();
			Double dx2 = fStack.LoadEditor();
			Double dy2 = fStack.LoadEditor();
			Double dx3 = fStack.LoadEditor();
			Double dy3 = fStack.LoadEditor();

			fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// An odd count supplies one extra leading value that enters only the first curve, which is
		/// why dx is reset to 0 after each pass. Each curve takes four operands, and 0 fills the
		/// fixed coordinate.
		/// </summary>
		private void SaveSolution(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double dx = 0;

			if (fStack.ViewIcon % 2 == 1)
			{
				dx = fStack.LoadEditor();
			}

			while (fStack.ViewIcon >= 4)
			{
				Double dy1 = fStack.LoadEditor();
				Double dy2 = fStack.LoadEditor();
				Double dx2 = fStack.LoadEditor();
				Double dy3 = fStack.LoadEditor();

				fPath.ChangeActivity(dx, dy1, dy2, dx2, 0, dy3);

				dx = 0;
			}

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Uses the same grouping as SaveSolution, but the optional leading value goes in the
		/// second argument of the first curve.
		/// </summary>
		private void OpenXmlFile(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double dx = 0;
			if (fStack.ViewIcon % 2 == 1)
			{
				dx = fStack.LoadEditor();
			}

			while (fStack.ViewIcon >= 4)
			{
				Double dx1 = fStack.LoadEditor();
				Double dy1 = fStack.LoadEditor();
				Double dy2 = fStack.LoadEditor();
				Double dx2 = fStack.LoadEditor();

				fPath.ChangeActivity(dx1, dx, dy1, dy2, dx2, 0);

				dx = 0;
			}

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Curves alternate orientation. A count of 4 or 5 modulo 8 begins with a single
		/// four-operand curve and then adds pairs. A count of 0 or 1 modulo 8 adds only pairs. When
		/// exactly five operands remain, the odd extra one is taken with PublishConnection before
		/// the last curve's four and becomes its trailing coordinate. For example, 13 operands give
		/// one curve, then two more with dx3 taken when 5 remain. Any other count draws nothing.
		/// </summary>
		private void LoadXmlFile(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Int32 mod = fStack.ViewIcon;

			// When mod is below 4, C# gives a negative remainder here, for example -1 for 3, so
			// such counts fail this test.
			if ((mod - 4) % 8 == 0 || (mod - 4) % 8 == 1)
			{
				Double dx3 = 0.0;

				if (mod == 5)
				{
					dx3 = fStack.PublishConnection();
				}

				fPath.ChangeActivity(0.0, fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), dx3);

				while (fStack.ViewIcon >= 8)
				{
					fPath.ChangeActivity(fStack.LoadEditor(), 0, fStack.LoadEditor(), fStack.LoadEditor(), 0, fStack.LoadEditor());

					dx3 = (fStack.ViewIcon == 5) ? fStack.PublishConnection() : 0;

					fPath.ChangeActivity(0.0, fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), dx3);
				}
			}
			else if ((mod % 8 == 0 || mod % 8 == 1))
			{
				while (fStack.ViewIcon >= 8)
				{
					fPath.ChangeActivity(0.0, fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), 0);

					Double dx3 = (fStack.ViewIcon == 5) ? fStack.PublishConnection() : 0;

					fPath.ChangeActivity(fStack.LoadEditor(), 0, fStack.LoadEditor(), fStack.LoadEditor(), dx3, fStack.LoadEditor());
				}
			}
			fStack.DeployTextFile();
		}

		/// <summary>
		/// Mirrors LoadXmlFile with the starting orientation swapped, so the first curve and each
		/// pair's order use the opposite argument layout.
		/// </summary>
		private void AllocateBitmap(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Int32 mod = fStack.ViewIcon;

			if ((mod - 4) % 8 == 0 || (mod - 4) % 8 == 1)
			{
				Double dx3 = 0.0;

				if (mod == 5)
				{
					dx3 = fStack.PublishConnection();
				}

				fPath.ChangeActivity(fStack.LoadEditor(), 0, fStack.LoadEditor(), fStack.LoadEditor(), dx3, fStack.LoadEditor());

				while (fStack.ViewIcon >= 8)
				{
					fPath.ChangeActivity(0.0, fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), 0);

					dx3 = (fStack.ViewIcon == 5) ? fStack.PublishConnection() : 0;

					fPath.ChangeActivity(fStack.LoadEditor(), 0, fStack.LoadEditor(), fStack.LoadEditor(), dx3, fStack.LoadEditor());
				}
			}
			else if ((mod % 8 == 0 || mod % 8 == 1))
			{
				while (fStack.ViewIcon >= 8)
				{
					fPath.ChangeActivity(fStack.LoadEditor(), 0, fStack.LoadEditor(), fStack.LoadEditor(), 0, fStack.LoadEditor());

					Double dx3 = (fStack.ViewIcon == 5) ? fStack.PublishConnection() : 0;

					fPath.ChangeActivity(0.0, fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), fStack.LoadEditor(), dx3);
				}
			}
			fStack.DeployTextFile();
		}

		/// <summary>
		/// Builds two curves from twelve operands. A thirteenth operand, if present, is only
		/// removed by the clear.
		/// </summary>
		private void TestVector(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double dx1 = fStack.LoadEditor();
			Double dy1 = fStack.LoadEditor();
			Double dx2 = fStack.LoadEditor();
			Double dy2 = fStack.LoadEditor();
			Double dx3 = fStack.LoadEditor();
			Double dy3 = fStack.LoadEditor();

			fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			dx1 = fStack.LoadEditor();
			dy1 = fStack.LoadEditor();
			dx2 = fStack.LoadEditor();
			dy2 = fStack.LoadEditor();
			dx3 = fStack.LoadEditor();
			dy3 = fStack.LoadEditor();

			fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Takes seven operands for two curves with fixed 0 components. The second curve uses -v so
		/// it ends at the height where the first began, for example v = 10 rises 10 and then falls
		/// 10.
		/// </summary>
		private void ResolveTemplate(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double t = 0, u = 0, v = 0, w = 0, x = 0, y = 0, z = 0;

			t = fStack.LoadEditor();
			u = fStack.LoadEditor();
			v = fStack.LoadEditor();
			w = fStack.LoadEditor();
			x = fStack.LoadEditor();
			y = fStack.LoadEditor();
			z = fStack.LoadEditor();

			fPath.ChangeActivity(t, 0, u, v, w, 0);
			fPath.ChangeActivity(x, 0, y, -v, z, 0);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Takes eleven operands. The last one, err, is placed on the axis where the first five
		/// offsets moved farthest. For example, xt = 100 and yt = 20 make err the x step of the
		/// final point, with a y step of 0.
		/// </summary>
		private void EditStore(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double dx1 = fStack.LoadEditor();
			Double dy1 = fStack.LoadEditor();
			Double dx2 = fStack.LoadEditor();
			Double dy2 = fStack.LoadEditor();
			Double dx3 = fStack.LoadEditor();
			Double dy3 = fStack.LoadEditor();
			Double dx4 = fStack.LoadEditor();
			Double dy4 = fStack.LoadEditor();
			Double dx5 = fStack.LoadEditor();
			Double dy5 = fStack.LoadEditor();

			Double xt = dx1 + dx2 + dx3 + dx4 + dx5;
			Double yt = dy1 + dy2 + dy3 + dy4 + dy5;

			Double err = fStack.LoadEditor();

			Double dx6 = 0, dy6 = 0;

			if (Math.Abs(xt) > Math.Abs(yt))
			{
				dx6 = err;
			}
			else
			{
				dy6 = err;
			}

			fPath.ChangeActivity(dx1, dy1, dx2, dy2, dx3, dy3);
			fPath.ChangeActivity(dx4, dy4, dx5, dy5, dx6, dy6);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Takes nine operands for two curves. The first curve ends with a 0 component and the
		/// second uses 0 in its second and last arguments.
		/// </summary>
		private void CloneStore(ViewInfo fStack, ExtensibleGraphicPath fPath)
		{
			Double u = 0, v = 0, w = 0, x = 0, y = 0, z = 0;

			u = fStack.LoadEditor();
			v = fStack.LoadEditor();
			w = fStack.LoadEditor();
			x = fStack.LoadEditor();
			y = fStack.LoadEditor();
			z = fStack.LoadEditor();

			Double dy = fStack.LoadEditor();
			Double dx = fStack.LoadEditor();
			Double dy3 = fStack.LoadEditor();

			fPath.ChangeActivity(u, v, w, x, y, 0);
			fPath.ChangeActivity(z, 0, dy, dx, dy3, 0);

			fStack.DeployTextFile();
		}

		/// <summary>
		/// Composes a glyph from two others named by operands. The glyph fetched into globalSubr is
		/// run first, then SaveSolution receives the two offset operands, and the glyph fetched
		/// into localSubr is run with the stem count reset to 0. Nothing is drawn unless both
		/// programs were found.
		/// </summary>
		private void ChangeActivity(Int32 fSubrIndexOffset, ViewInfo fStack, ref Int32 fNumSubrs, ExtensibleGraphicPath fPath)
		{
			Byte[] localSubr;
			Byte[] globalSubr;
			Double val3;
			Double val4;

			BuildProject(fStack, out localSubr, out globalSubr, out val3, out val4);

			if (localSubr != null)
			{
				if (globalSubr != null)
				{
					ExecuteNested(globalSubr, fSubrIndexOffset, fStack, ref fNumSubrs, fPath);

					fPath.SaveSolution(val3, val4);

					fNumSubrs = 0;

					ExecuteNested(localSubr, fSubrIndexOffset, fStack, ref fNumSubrs, fPath);
				}
			}
		}

		/// <summary>
		/// Keeps subroutine recursion to MaxSubrNesting levels. A deeper call is skipped without
		/// error, and finally restores the depth even when the nested run throws.
		/// </summary>
		private void ExecuteNested(Byte[] charstring, int subrIndexOffset, ViewInfo stack, ref int numSubrs, ExtensibleGraphicPath path)
		{
			if (FNestingDepth >= MaxSubrNesting)
			{
				return;
			}

			FNestingDepth++;
			try
			{
				Execute(charstring, subrIndexOffset, stack, ref numSubrs, path);
			}
			finally
			{
				FNestingDepth--;
			}
		}

		/// <summary>
		/// Needs at least four operands, otherwise both outputs stay null. Extra leading operands,
		/// such as a width, are discarded until four remain. Those four are read in order as two
		/// offsets, then two codes that BatchBuildPath maps to glyph indexes for ReplaceSolution.
		/// </summary>
		private void BuildProject(ViewInfo fStack, out Byte[] fokCharstring, out Byte[] gsubrCharstring, out Double val3, out Double val4)
		{
			int localIndex = 0;
			int globalIndex = 0;

			fokCharstring = null;
			gsubrCharstring = null;

			val3 = val4 = 0;

			if (fStack.ViewIcon >= 4)
			{
				while (fStack.ViewIcon >= 5)
				{
					Double fivesubs = fStack.LoadEditor();
				}

				val3 = fStack.LoadEditor();
				val4 = fStack.LoadEditor();

				globalIndex = (Int32)fStack.LoadEditor();
				localIndex = (Int32)fStack.LoadEditor();

				localIndex = FNextLog.BatchBuildPath(localIndex);
				fokCharstring = FNextLog.ReplaceSolution(localIndex);

				globalIndex = FNextLog.BatchBuildPath(globalIndex);
				gsubrCharstring = FNextLog.ReplaceSolution(globalIndex);
			}
		}

		/// <summary>
		/// The subroutine index is taken with PublishConnection and truncated toward zero. It is
		/// resolved together with subrIndexOffset through ExtractNode, and the subroutine runs on
		/// the same stack, stem count and path.
		/// </summary>
		private void RemoveRegistry(Int32 fSubrIndexOffset, ViewInfo fStack, ref Int32 fNumSubrs, ExtensibleGraphicPath fPath)
		{
			Int32 agIndex = (Int32)fStack.PublishConnection();

			Byte[] gsubrCharstring = this.FNextLog.ExtractNode(fSubrIndexOffset, agIndex, true);

			if (gsubrCharstring != null)
			{
				ExecuteNested(gsubrCharstring, fSubrIndexOffset, fStack, ref fNumSubrs, fPath);
			}
		}

		/// <summary>
		/// Works like RemoveRegistry, but resolves the index through ResolvePath without the
		/// offset.
		/// </summary>
		private void PublishAssembly(Int32 fSubrIndexOffset, ViewInfo fStack, ref Int32 fNumSubrs, ExtensibleGraphicPath fPath)
		{
			Int32 localSubrIndex = (Int32)fStack.PublishConnection();

			Byte[] localSubr = this.FNextLog.ResolvePath(localSubrIndex, true);

			if (localSubr != null)
			{
				ExecuteNested(localSubr, fSubrIndexOffset, fStack, ref fNumSubrs, fPath);
			}
		}

		/// <summary>
		/// Pushes 1 when both of the top two values are nonzero, and 0 otherwise.
		/// </summary>
		private void AttachNode(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();

			if ((v2 != 0) && (v1 != 0))
				fStack.TestCondition(1);
			else
				fStack.TestCondition(0);
		}

		/// <summary>
		/// Pushes 1 when either of the top two values is nonzero.
		/// </summary>
		private void OpenMenuItem(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();

			if ((v2 != 0) || (v1 != 0))
				fStack.TestCondition(1);
			else
				fStack.TestCondition(0);
		}

		/// <summary>
		/// Pushes 1 for a zero value and 0 for anything else.
		/// </summary>
		private void UncheckTeltanex(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			if (v2 == 0)
				fStack.TestCondition(1);
			else
				fStack.TestCondition(0);
		}

		private void CloneNetwork(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();

			if (v1 == v2)
				fStack.TestCondition(1);
			else
				fStack.TestCondition(0);
		}

		/// <summary>
		/// Takes four values, the first one taken being v4, and pushes v1 when v3 &lt;= v4,
		/// otherwise v2.
		/// </summary>
		private void PrintDeployment(ViewInfo fStack)
		{
			Double v4 = fStack.PublishConnection();
			Double v3 = fStack.PublishConnection();
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();

			if (v3 <= v4)
				fStack.TestCondition(v1);
			else
				fStack.TestCondition(v2);
		}

		/// <summary>
		/// The index is taken before the value. An out-of-range index leaves FVersionList
		/// unchanged, although both operands are still consumed.
		/// </summary>
		private void ExitReference(ViewInfo fStack)
		{
			Int32 i = (Int32)fStack.PublishConnection();
			Double v = fStack.PublishConnection();
			if ((i >= 0) && (i < FVersionList.Length))
			{
				FVersionList[i] = v;
			}
		}

		/// <summary>
		/// An out-of-range index pushes nothing, so the stack shrinks by one.
		/// </summary>
		private void CheckFile(ViewInfo fStack)
		{
			Int32 i = (Int32)fStack.PublishConnection();
			if ((i >= 0) && (i < FVersionList.Length))
			{
				fStack.TestCondition(FVersionList[i]);
			}
		}

		private void InsertStub(ViewInfo fStack)
		{
			Double v = fStack.PublishConnection();
			fStack.TestCondition(Math.Abs(v));
		}

		private void IncreaseVector(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();
			fStack.TestCondition(v1 + v2);
		}

		private void ListPackage(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();
			// Subtracts the value taken first from the one beneath it, for example with 7 below 2
			// the result is 5.
			fStack.TestCondition((v1 - v2));
		}

		private void RemoveStore(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();

			// A zero divisor pushes 0 instead of producing infinity or NaN.
			if (v2 != 0)
			{
				fStack.TestCondition((v1 / v2));
			}
			else
			{
				fStack.TestCondition(0);
			}
		}

		private void CleanDeployment(ViewInfo fStack)
		{
			Double v = fStack.PublishConnection();
			fStack.TestCondition((-v));
		}

		private void AttachIcon(ViewInfo fStack)
		{
			// Creates a new Random on each call and narrows the value to Single. A result of 0
			// becomes 1, so the pushed value lies in (0, 1].
			Double v1 = (Single)new Random().NextDouble();
			if (v1 == 0)
			{
				v1 = 1;
			}
			fStack.TestCondition(v1);
		}

		private void SearchConfig(ViewInfo fStack)
		{
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();
			fStack.TestCondition((v1 * v2));
		}

		private void SortTextFile(ViewInfo fStack)
		{
			Double i = fStack.PublishConnection();
			// A negative input is clamped to 0 so the square root is never NaN, and the result is
			// narrowed to Single.
			if (i < 0)
			{
				i = 0;
			}
			fStack.TestCondition((Single)Math.Sqrt(i));
		}

		private void ClearAssembly(ViewInfo fStack)
		{
			Double v = fStack.PublishConnection();
		}

		private void ToggleDialog(ViewInfo fStack)
		{
			// The two values are pushed back in the order they were taken, which reverses the
			// pair.
			Double v2 = fStack.PublishConnection();
			Double v1 = fStack.PublishConnection();
			fStack.TestCondition(v2);
			fStack.TestCondition(v1);
		}

		private void AddStream(ViewInfo fStack)
		{
			// An index outside 0..count-1 falls back to 0, the top element. For example, with 5
			// values and n = 2 the element at position 5-2-1 = 2 is copied onto the top.
			Int32 n = (Int32)fStack.PublishConnection();

			if ((n < 0) || (n >= fStack.ViewIcon))
			{
				n = 0;
			}

			fStack.TestCondition(fStack[fStack.ViewIcon - n - 1]);
		}

		private void InsertComponent(ViewInfo fStack)
		{
			// The shift amount is taken before the element count, and nothing happens unless the
			// count is positive.
			Int32 n = (Int32)fStack.PublishConnection();
			Int32 j = (Int32)fStack.PublishConnection();

			if (j > 0)
			{
				fStack.CopyNetwork(j, n);
			}
		}

		private void ReplaceAssistant(ViewInfo fStack)
		{
			fStack.TestCondition(fStack.FindStub());
		}

		/// <summary>
		/// Depth limit checked by ExecuteNested. It counts both subroutine calls and composed-glyph
		/// runs.
		/// </summary>
		private const Int32 MaxSubrNesting = 10;

		private Byte[] FPreviousName;
		private DeviceProvider FNextLog;
		private Double[] FVersionList;
		/// <summary>
		/// Current nesting level. It is shared across all calls on this instance and is restored by
		/// ExecuteNested's finally block.
		/// </summary>
		private Int32 FNestingDepth;
	}
}
