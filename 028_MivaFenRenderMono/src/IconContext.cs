/*
 * Composites pixels onto a destination buffer under a per-pixel coverage mask. Overloads cover
 * packed-int and byte-array destinations of four, three or one channels, with either a per-pixel
 * source or one solid colour. Each overload walks logDisposed pixels, skips those whose mask byte
 * is zero, scales the source alpha by the mask, and skips again if that alpha is zero. Colour
 * channels are then combined by a two-case formula of source and destination colour and alpha.
 * Where the destination carries alpha, it is merged as Sa + Da - Sa*Da/256. Arrays are written in
 * place at offsets the caller supplies.
 */
namespace MivaFen.Render.Mono
{
	/// <summary>
	/// The overloads of each override differ only in destination layout and in whether the source
	/// colour varies per pixel.
	/// </summary>
	internal class IconContext : ContextOptions
	{
		public IconContext()
		{
		}
		// BGRA соответственно
		internal override void ConnectSelection(int[] propStoreAvailable, int handlerEnabled, int logDisposed, int[] colorHandle, int rootSession, byte[] handlerCache, int timerInitialized)
		{
			byte logContext, logDescription, formatCode, option, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				// A zero mask byte leaves the destination pixel untouched.
				if (handlerCache[timerInitialized + i] != 0)
				{
					// cName is the source alpha, and cName1, portLogEntities and logNumToName are
					// the channels from bits 16, 8 and 0.
					cName = (byte)((colorHandle[rootSession + i] >> 24) & 0xFF);
					cName1 = (byte)((colorHandle[rootSession + i] >> 16) & 0xFF);
					portLogEntities = (byte)((colorHandle[rootSession + i] >> 8) & 0xFF);
					logNumToName = (byte)((colorHandle[rootSession + i]) & 0xFF);
					// alpha
					if (handlerCache[timerInitialized + i] < 0xFF)
					{
						// Coverage scaling is (a*m+255)>>8; e.g. a=200, m=128 gives (25600+255)>>8
						// = 100. With a and m both at least 1 the result is at least 1, so it is
						// zero only when the source alpha was zero.
						cName = (byte)((cName * handlerCache[timerInitialized + i] + 0xFF) >> 8);
					}

					// Besides skipping transparent sources, this keeps the divisions by cName in
					// the channel formulas from dividing by zero.
					if (cName != 0)
					{
						logContext = (byte)((propStoreAvailable[handlerEnabled + i] >> 24) & 0xFF);
						logDescription = (byte)((propStoreAvailable[handlerEnabled + i] >> 16) & 0xFF);
						formatCode = (byte)((propStoreAvailable[handlerEnabled + i] >> 8) & 0xFF);
						option = (byte)((propStoreAvailable[handlerEnabled + i]) & 0xFF);
						// logWizard and recordCache are 255 minus the destination and source
						// alpha, the inverse weights used in every channel sum.
						byte logWizard = (byte)(0xFF - logContext);
						byte recordCache = (byte)(0xFF - cName);
						int logRow = (logDescription * cName);
						int loggerParameters = (formatCode * cName);
						int queueTime = (option * cName);
						int logTranslation = (cName1 * logContext);
						int localColumn = (portLogEntities * logContext);
						int localCol = (logNumToName * logContext);
						int listSettings = (cName * logContext);
						// Each channel picks a branch by comparing Sc*Da + Dc*Sa with Sa*Da, and
						// both branches add Sc*(255-Da) + Dc*(255-Sa) + 255 shifted right by 8 (+
						// binds tighter than >>, so the whole sum is shifted). The two cases
						// follow the premultiplied colour-dodge formula. With both alphas 255,
						// Sc=100 and Dc=200: 25500+51000 >= 65025, so the first branch gives
						// (65025+255)>>8 = 255.
						logDescription = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName1 << 8) / cName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (portLogEntities << 8) / cName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						option = (byte)(localCol + queueTime >= listSettings
												? listSettings + logNumToName * logWizard + option * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (logNumToName << 8) / cName) + (logNumToName * logWizard + option * recordCache + 0xFF >> 8));

						// Merged alpha is Sa + Da minus their rounded product over 256; e.g.
						// Sa=100, Da=200 gives 300 - ((20000+255)>>8) = 300 - 79 = 221.
						logContext = (byte)(cName + logContext - ((cName * logContext + 0xFF) >> 8));

						// Repacks in the layout the destination was read in, with alpha back in
						// the top byte.
						propStoreAvailable[handlerEnabled + i] = (logContext << 24) + (logDescription << 16) + (formatCode << 8) + option;
					}
				}
			}
		}

		// BGRA
		internal override void ConnectSelection(int[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, byte[] rootSession, int handlerCache)
		{
			byte logContext, logDescription, formatCode, option, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (rootSession[handlerCache + i] != 0)
				{
					cName = (byte)((colorHandle >> 24) & 0xFF);
					cName1 = (byte)((colorHandle >> 16) & 0xFF);
					portLogEntities = (byte)((colorHandle >> 8) & 0xFF);
					logNumToName = (byte)((colorHandle) & 0xFF);
					// alpha
					if (rootSession[handlerCache + i] < 0xFF)
					{
						// Only the mask differs between pixels, so this coverage scaling is the
						// only per-pixel change to the source colour.
						cName = (byte)((cName * rootSession[handlerCache + i] + 0xFF) >> 8);
					}

					if (cName != 0)
					{
						logContext = (byte)((propStoreAvailable[handlerEnabled + i] >> 24) & 0xFF);
						logDescription = (byte)((propStoreAvailable[handlerEnabled + i] >> 16) & 0xFF);
						formatCode = (byte)((propStoreAvailable[handlerEnabled + i] >> 8) & 0xFF);
						option = (byte)((propStoreAvailable[handlerEnabled + i]) & 0xFF);
						byte logWizard = (byte)(0xFF - logContext);
						byte recordCache = (byte)(0xFF - cName);
						int logRow = (logDescription * cName);
						int loggerParameters = (formatCode * cName);
						int queueTime = (option * cName);
						int logTranslation = (cName1 * logContext);
						int localColumn = (portLogEntities * logContext);
						int localCol = (logNumToName * logContext);
						int listSettings = (cName * logContext);
						logDescription = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName1 << 8) / cName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (portLogEntities << 8) / cName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						option = (byte)(localCol + queueTime >= listSettings
												? listSettings + logNumToName * logWizard + option * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (logNumToName << 8) / cName) + (logNumToName * logWizard + option * recordCache + 0xFF >> 8));
						logContext = (byte)(cName + logContext - ((cName * logContext + 0xFF) >> 8));
						propStoreAvailable[handlerEnabled + i] = (logContext << 24) + (logDescription << 16) + (formatCode << 8) + option;
					}
				}
			}
		}

		/// <summary>
		/// Byte-array form. Destination and source pixels are four bytes each, at handlerEnabled +
		/// 4*i and rootSession + 4*i, with colour in bytes 0 to 2 and alpha in byte 3. Mask bytes
		/// start at timerInitialized.
		/// </summary>
		internal override void ConnectSelection(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, byte[] colorHandle, int rootSession, byte[] handlerCache, int timerInitialized)
		{
			byte logContext, logDescription, formatCode, option, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (handlerCache[timerInitialized + i] != 0)
				{
					cName = colorHandle[rootSession + 4 * i];
					cName1 = colorHandle[rootSession + 4 * i + 1];
					portLogEntities = colorHandle[rootSession + 4 * i + 2];
					logNumToName = colorHandle[rootSession + 4 * i + 3];
					// alpha
					if (handlerCache[timerInitialized + i] < 0xFF)
					{
						logNumToName = (byte)((logNumToName * handlerCache[timerInitialized + i] + 0xFF) >> 8);
					}

					// logNumToName holds the source alpha in this layout, so this guard does the
					// job of the cName check in the int overloads, including protecting the later
					// divisions.
					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + 4 * i];
						logDescription = propStoreAvailable[handlerEnabled + 4 * i + 1];
						formatCode = propStoreAvailable[handlerEnabled + 4 * i + 2];
						option = propStoreAvailable[handlerEnabled + 4 * i + 3];
						// option is the destination alpha here; the channel sums match the int
						// overloads with the roles renamed.
						byte logWizard = (byte)(0xFF - option);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (logDescription * logNumToName);
						int queueTime = (formatCode * logNumToName);
						int logTranslation = (cName * option);
						int localColumn = (cName1 * option);
						int localCol = (portLogEntities * option);
						int listSettings = (logNumToName * option);
						logContext = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						logDescription = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (cName1 << 8) / logNumToName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localCol + queueTime >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (portLogEntities << 8) / logNumToName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						// The merged alpha goes to byte 3, and the other three bytes take the
						// blended channels.
						option = (byte)(logNumToName + option - ((logNumToName * option + 0xFF) >> 8));
						propStoreAvailable[handlerEnabled + 4 * i] = logContext;
						propStoreAvailable[handlerEnabled + 4 * i + 1] = logDescription;
						propStoreAvailable[handlerEnabled + 4 * i + 2] = formatCode;
						propStoreAvailable[handlerEnabled + 4 * i + 3] = option;
					}
				}
			}
		}

		/// <summary>
		/// Solid int colour onto four-byte pixels. The int's top byte is alpha, and its bits 16, 8
		/// and 0 are blended into destination bytes 0, 1 and 2.
		/// </summary>
		internal override void ConnectSelection(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, byte[] rootSession, int handlerCache)
		{
			byte logContext, logDescription, formatCode, option, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (rootSession[handlerCache + i] != 0)
				{
					logNumToName = (byte)(colorHandle >> 24 & 0xFF);
					cName = (byte)(colorHandle >> 16 & 0xFF);
					cName1 = (byte)(colorHandle >> 8 & 0xFF);
					portLogEntities = (byte)(colorHandle & 0xFF);
					// alpha
					if (rootSession[handlerCache + i] < 0xFF)
					{
						logNumToName = (byte)(logNumToName * rootSession[handlerCache + i] + 0xFF >> 8);
					}

					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + 4 * i];
						logDescription = propStoreAvailable[handlerEnabled + 4 * i + 1];
						formatCode = propStoreAvailable[handlerEnabled + 4 * i + 2];
						option = propStoreAvailable[handlerEnabled + 4 * i + 3];
						byte logWizard = (byte)(0xFF - option);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (logDescription * logNumToName);
						int queueTime = (formatCode * logNumToName);
						int logTranslation = (cName * option);
						int localColumn = (cName1 * option);
						int localCol = (portLogEntities * option);
						int listSettings = (logNumToName * option);
						logContext = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						logDescription = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (cName1 << 8) / logNumToName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localCol + queueTime >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (portLogEntities << 8) / logNumToName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						option = (byte)(logNumToName + option - (logNumToName * option + 0xFF >> 8));
						propStoreAvailable[handlerEnabled + 4 * i] = logContext;
						propStoreAvailable[handlerEnabled + 4 * i + 1] = logDescription;
						propStoreAvailable[handlerEnabled + 4 * i + 2] = formatCode;
						propStoreAvailable[handlerEnabled + 4 * i + 3] = option;
					}
				}
			}
		}
		/// <summary>
		/// Blends a four-byte source (alpha in byte 3) into a three-byte destination at
		/// handlerEnabled + 3*i that has no alpha channel. The destination is treated as fully
		/// opaque, and no alpha is written back.
		/// </summary>
		internal override void FreeTeltanex(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, byte[] colorHandle, int rootSession, byte[] handlerCache, int timerInitialized)
		{
			byte logContext, logDescription, formatCode, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (handlerCache[timerInitialized + i] != 0)
				{
					cName = colorHandle[rootSession + 4 * i];
					cName1 = colorHandle[rootSession + 4 * i + 1];
					portLogEntities = colorHandle[rootSession + 4 * i + 2];
					logNumToName = colorHandle[rootSession + 4 * i + 3];
					// alpha
					if (handlerCache[timerInitialized + i] < 0xFF)
					{
						logNumToName = (byte)((logNumToName * handlerCache[timerInitialized + i] + 0xFF) >> 8);
					}

					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + 3 * i];
						logDescription = propStoreAvailable[handlerEnabled + 3 * i + 1];
						formatCode = propStoreAvailable[handlerEnabled + 3 * i + 2];
						// With destination alpha fixed at 255, logWizard is 0, so the Sc*(255-Da)
						// term drops out and the Da products become the factors of 255 below.
						byte logWizard = (byte)(0xFF - 255);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (logDescription * logNumToName);
						int queueTime = (formatCode * logNumToName);
						int logTranslation = (cName * 255);
						int localColumn = (cName1 * 255);
						int localCol = (portLogEntities * 255);
						int listSettings = (logNumToName * 255);
						// Example with Sa=128 after coverage, Sc=0 and Dc=200: 0+25600 >= 32640 is
						// false, so the second branch gives 25600/255 = 100 plus (200*127+255)>>8
						// = 100, which is 200. The black source leaves the destination unchanged.
						logContext = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						logDescription = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (cName1 << 8) / logNumToName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localCol + queueTime >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (portLogEntities << 8) / logNumToName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						propStoreAvailable[handlerEnabled + 3 * i] = logContext;
						propStoreAvailable[handlerEnabled + 3 * i + 1] = logDescription;
						propStoreAvailable[handlerEnabled + 3 * i + 2] = formatCode;
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour form of the three-byte blend: alpha comes from the int's top byte, and bits
		/// 16, 8 and 0 are blended into bytes 0, 1 and 2.
		/// </summary>
		internal override void FreeTeltanex(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, byte[] rootSession, int handlerCache)
		{
			byte logContext, logDescription, formatCode, cName, cName1, portLogEntities, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (rootSession[handlerCache + i] != 0)
				{
					logNumToName = (byte)(colorHandle >> 24 & 0xFF);
					cName = (byte)(colorHandle >> 16 & 0xFF);
					cName1 = (byte)(colorHandle >> 8 & 0xFF);
					portLogEntities = (byte)(colorHandle & 0xFF);
					// alpha
					if (rootSession[handlerCache + i] < 0xFF)
					{
						logNumToName = (byte)(logNumToName * rootSession[handlerCache + i] + 0xFF >> 8);
					}

					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + 3 * i];
						logDescription = propStoreAvailable[handlerEnabled + 3 * i + 1];
						formatCode = propStoreAvailable[handlerEnabled + 3 * i + 2];
						byte logWizard = (byte)(0xFF - 255);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (logDescription * logNumToName);
						int queueTime = (formatCode * logNumToName);
						int logTranslation = (cName * 255);
						int localColumn = (cName1 * 255);
						int localCol = (portLogEntities * 255);
						int listSettings = (logNumToName * 255);
						logContext = (byte)(logTranslation + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						logDescription = (byte)(localColumn + loggerParameters >= listSettings
												? listSettings + cName1 * logWizard + logDescription * recordCache + 0xFF >> 8
												: loggerParameters / (0xFF - (cName1 << 8) / logNumToName) + (cName1 * logWizard + logDescription * recordCache + 0xFF >> 8));
						formatCode = (byte)(localCol + queueTime >= listSettings
												? listSettings + portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8
												: queueTime / (0xFF - (portLogEntities << 8) / logNumToName) + (portLogEntities * logWizard + formatCode * recordCache + 0xFF >> 8));
						propStoreAvailable[handlerEnabled + 3 * i] = logContext;
						propStoreAvailable[handlerEnabled + 3 * i + 1] = logDescription;
						propStoreAvailable[handlerEnabled + 3 * i + 2] = formatCode;
					}
				}
			}
		}
		/// <summary>
		/// Single-channel blend. Source pixels are two bytes, value then alpha, at rootSession +
		/// 2*i. The destination holds one byte per pixel and is treated as opaque, as in the
		/// three-byte overloads.
		/// </summary>
		internal override void CloneLine(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, byte[] colorHandle, int rootSession, byte[] handlerCache, int timerInitialized)
		{
			byte logContext, cName, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (handlerCache[timerInitialized + i] != 0)
				{
					cName = colorHandle[rootSession + 2 * i];
					logNumToName = colorHandle[rootSession + 2 * i + 1];
					// alpha
					if (handlerCache[timerInitialized + i] < 0xFF)
					{
						logNumToName = (byte)((logNumToName * handlerCache[timerInitialized + i] + 0xFF) >> 8);
					}

					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + i];
						byte logWizard = (byte)(0xFF - 255);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (cName * 255);
						int listSettings = (logNumToName * 255);
						// Same two-case formula with Da fixed at 255. For Sa=255, Sc=100 and
						// Dc=50: 25500+12750 < 65025, so the second branch gives 12750/(255 -
						// 25600/255) = 12750/155 = 82, plus 255>>8 = 0, which is 82.
						logContext = (byte)(loggerParameters + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						propStoreAvailable[handlerEnabled + i] = logContext;
					}
				}
			}
		}
		/// <summary>
		/// Solid-colour single-channel form. This int layout differs from the other solid
		/// overloads: the value is in the low byte and alpha in bits 8 to 15.
		/// </summary>
		internal override void CloneLine(byte[] propStoreAvailable, int handlerEnabled, int logDisposed, int colorHandle, byte[] rootSession, int handlerCache)
		{
			byte logContext, cName, logNumToName;
			for (int i = 0; i < logDisposed; i++)
			{
				if (rootSession[handlerCache + i] != 0)
				{
					cName = (byte)(colorHandle & 0xFF);
					logNumToName = (byte)(colorHandle >> 8 & 0xFF);
					// alpha
					if (rootSession[handlerCache + i] < 0xFF)
					{
						logNumToName = (byte)(logNumToName * rootSession[handlerCache + i] + 0xFF >> 8);
					}

					if (logNumToName != 0)
					{
						logContext = propStoreAvailable[handlerEnabled + i];
						byte logWizard = (byte)(0xFF - 255);
						byte recordCache = (byte)(0xFF - logNumToName);
						int logRow = (logContext * logNumToName);
						int loggerParameters = (cName * 255);
						int listSettings = (logNumToName * 255);
						logContext = (byte)(loggerParameters + logRow >= listSettings
												? listSettings + cName * logWizard + logContext * recordCache + 0xFF >> 8
												: logRow / (0xFF - (cName << 8) / logNumToName) + (cName * logWizard + logContext * recordCache + 0xFF >> 8));
						propStoreAvailable[handlerEnabled + i] = logContext;
					}
				}
			}
		}
	}
}
