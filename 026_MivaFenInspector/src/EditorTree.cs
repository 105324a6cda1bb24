/*
 * Parses a framed binary stream into a list of TemplateAttribute entries. DisableAction first
 * checks the opening bytes with RegisterResource, then reads header values through a
 * DatabaseLayout, which UnregisterComponent turns into the copy and restore offsets, an optional
 * shared stripe buffer and the per-entry stripe size. It then loops over frames keyed by a leading
 * type byte. One kind of frame updates the back-reference value passed to the next entry, one kind
 * reads an entry, and one kind, or a negative ReadByte result, stops the loop. The entries
 * collected so far are exposed through CopyDeployment.
 */
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Inspector
{
	/// <summary>
	/// The decoder that reads stripes from a stream.
	/// </summary>
	public class EditorTree
	{
		private byte[] adlerBuffer;
		private DatabaseLayout streamHeader;
		private int copyOffset;
		private int restoreOffset;
		private byte[] stripeBuffer;
		private byte stripeSize;
		/// <summary>
		/// Created once in the constructor and not cleared by DisableAction, so a second call
		/// appends to the entries of the first.
		/// </summary>
		private List<TemplateAttribute> lastStripe;

		/// <summary>
		/// Initializes a new instance of the class.
		/// </summary>
		public EditorTree()
		{
			this.adlerBuffer = new byte[ConfigSetDomainLoader.ReplaceFile(1219891)];
			this.lastStripe = new List<TemplateAttribute>();
		}

		/// <summary>
		/// Gets the stripes.
		/// </summary>
		internal List<TemplateAttribute> CopyDeployment
		{
			get
			{
				return this.lastStripe;
			}
		}

		/// <summary>
		/// Reads stripes from the input stream.
		/// </summary>
		public void DisableAction(Stream stream)
		{
			this.streamHeader = new DatabaseLayout(stream);
			// RegisterResource advances the stream past the opening bytes, and UnregisterComponent
			// below reads the header fields after them through streamHeader; a result equal to the
			// looked-up flag throws ResourceSet.
			if (RegisterResource(stream) == (ConfigSetDomainLoader.ReplaceFile(1219687) != 0))
			{
				throw new ResourceSet(TextFileTokenDomainLoader.CloneDialog(45473));
			}

			this.UnregisterComponent(this.streamHeader);
			int offset;
			// stripeBuffer is allocated only when UnregisterComponent's bit test on the ratio byte
			// selects it; when present, it is filled from the stream by one Read whose byte count
			// is checked against the buffer length and can raise ResourceSet.
			if (this.stripeBuffer != null)
			{
				offset = stream.Read(this.stripeBuffer, ConfigSetDomainLoader.ReplaceFile(1219691), this.stripeBuffer.Length);
				if ((offset == this.stripeBuffer.Length) == (ConfigSetDomainLoader.ReplaceFile(1219695) != 0))
				{
					throw new ResourceSet(TextFileTokenDomainLoader.CloneDialog(45516));
				}
			}

			// previousBackreference carries a value from control frames into the next entry frame;
			// it starts at a looked-up value.
			int previousBackreference = ConfigSetDomainLoader.ReplaceFile(1219699);
			bool reading = ConfigSetDomainLoader.ReplaceFile(1219703) != 0;

			while (reading)
			{
				// ReadByte returns -1 at end of stream, which ends the loop like an end frame.
				int frameType = stream.ReadByte();

				if (frameType == ConfigSetDomainLoader.ReplaceFile(1219707))
				{
					// A control frame carries a subtype byte: one subtype resets the
					// back-reference, another is followed by four bytes, the back-reference byte
					// and one trailing byte.
					offset = stream.ReadByte();

					if (offset == ConfigSetDomainLoader.ReplaceFile(1219731))
					{
						previousBackreference = ConfigSetDomainLoader.ReplaceFile(1219763);
					}
					else if (offset == ConfigSetDomainLoader.ReplaceFile(1219735))
					{
						int byte0 = stream.ReadByte();
						int byte1 = stream.ReadByte();
						int byte2 = stream.ReadByte();
						int byte3 = stream.ReadByte();

						// The fifth byte becomes the back-reference unless a masked bit test on
						// byte1 replaces it with a looked-up value; byte0, byte2, byte3 and
						// scratch are read only to move past them.
						previousBackreference = stream.ReadByte();

						if (((byte1 & ConfigSetDomainLoader.ReplaceFile(1219747)) == ConfigSetDomainLoader.ReplaceFile(1219751)) == (ConfigSetDomainLoader.ReplaceFile(1219755) != 0))
						{
							previousBackreference = ConfigSetDomainLoader.ReplaceFile(1219759);
						}

						int scratch = stream.ReadByte();
					}
				}
				else if (frameType == ConfigSetDomainLoader.ReplaceFile(1219711))
				{
					// Each entry gets the header's stripe size and shared buffer plus the current
					// back-reference; ToggleNetwork reads the entry body from the stream, and a
					// false result can end the loop instead of adding the entry.
					TemplateAttribute tuple = new TemplateAttribute(this.stripeSize, previousBackreference,
						this.stripeBuffer);

					if (tuple.ToggleNetwork(stream))
					{
						this.lastStripe.Add(tuple);
					}
					else
					{
						reading = ConfigSetDomainLoader.ReplaceFile(1219719) != 0;
					}

					// Reset after either outcome, so a back-reference set by a control frame
					// applies to one entry only.
					previousBackreference = ConfigSetDomainLoader.ReplaceFile(1219723);
				}
				else if (frameType == ConfigSetDomainLoader.ReplaceFile(1219715))
				{
					reading = ConfigSetDomainLoader.ReplaceFile(1219767) != 0;
				}
				else if (frameType < 0)
				{
					reading = false;
				}
			}
		}

		/// <summary>
		/// Determines whether the stream starts with the expected header.
		/// </summary>
		/// <param name="stream">The Stream.</param>
		/// <returns>true if the header matches; otherwise, false.</returns>
		internal static bool RegisterResource(Stream stream)
		{
			byte[] headerBytes = new byte[ConfigSetDomainLoader.ReplaceFile(1219771)];
			// Bytes that this Read call does not fill keep their zero initial value and take part
			// in the comparisons below as zero.
			stream.Read(headerBytes, ConfigSetDomainLoader.ReplaceFile(1219775), ConfigSetDomainLoader.ReplaceFile(1219779));

			// Four positions must each match their expected byte; the final clause accepts either
			// one alternative byte at one position, or two further bytes that both match.
			return (headerBytes[ConfigSetDomainLoader.ReplaceFile(1219783)] == ConfigSetDomainLoader.ReplaceFile(1219787) &&
				headerBytes[ConfigSetDomainLoader.ReplaceFile(1219791)] == ConfigSetDomainLoader.ReplaceFile(1219795) &&
				headerBytes[ConfigSetDomainLoader.ReplaceFile(1219799)] == ConfigSetDomainLoader.ReplaceFile(1219803) &&
				headerBytes[ConfigSetDomainLoader.ReplaceFile(1219807)] == ConfigSetDomainLoader.ReplaceFile(1219811) &&
				(headerBytes[ConfigSetDomainLoader.ReplaceFile(1219815)] == ConfigSetDomainLoader.ReplaceFile(1219819) ||
					(headerBytes[ConfigSetDomainLoader.ReplaceFile(1219823)] == ConfigSetDomainLoader.ReplaceFile(1219827) &&
					headerBytes[ConfigSetDomainLoader.ReplaceFile(1219831)] == ConfigSetDomainLoader.ReplaceFile(1219835))));
		}

		private void UnregisterComponent(DatabaseLayout reader)
		{
			// Two integers come first, in this order, becoming copyOffset and restoreOffset; the
			// ratio byte follows and packs several settings into its bits.
			this.copyOffset = reader.UnregisterDirectory();
			this.restoreOffset = reader.UnregisterDirectory();
			byte ratio = (byte)reader.ClearFile();

			// A masked bit test on ratio decides whether the stripe buffer is allocated; its size
			// is a looked-up multiple of windowSize, which is a base value shifted left by a count
			// taken from masked bits of ratio.
			bool disableCopy = (ratio & ConfigSetDomainLoader.ReplaceFile(1219851)) == ConfigSetDomainLoader.ReplaceFile(1219855);
			int windowSize = ConfigSetDomainLoader.ReplaceFile(1219859) << ((ratio & ConfigSetDomainLoader.ReplaceFile(1219863)) + ConfigSetDomainLoader.ReplaceFile(1219867) & ConfigSetDomainLoader.ReplaceFile(1219871));
			if (disableCopy)
			{
				this.stripeBuffer = new byte[ConfigSetDomainLoader.ReplaceFile(1219875) * windowSize];
			}

			// The stripe size comes from another bit field of ratio: shifted down, masked, then
			// offset.
			this.stripeSize = (byte)((ratio >> ConfigSetDomainLoader.ReplaceFile(1219879) & ConfigSetDomainLoader.ReplaceFile(1219883)) + ConfigSetDomainLoader.ReplaceFile(1219887));
			// The last two header values are read only to advance the stream past them.
			byte windowDigit = (byte)reader.ClearFile();
			int checksum = reader.ClearFile();
		}
	}
}
