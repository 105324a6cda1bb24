/*
 * Wraps a PDF developer-extension dictionary and exposes its level and base version as typed
 * properties. The level and version are read from and written to the wrapped dictionary each time
 * they are used. The developer ID lives in a separate name object that is created when the object
 * is built. The public constructors chain through the internal one, so that name object always
 * exists before any property setter runs.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Mono;
using System;

namespace MivaFen
{
    /// <summary>
    /// Represents a version extension registry.    
    /// </summary>
    public class PdfVersionExtension
    {
        #region os版字段
		/// <summary>
		/// Backing store for Level and PdfVersion. It is either a fresh dictionary or one passed in
		/// by library code through the internal constructor.
		/// </summary>
		PdfCosDictionary m_cosDictionary;
		/// <summary>
		/// Read and written only through its Value, never replaced, so it must be set up by the
		/// internal constructor.
		/// </summary>
		PdfCosName m_extensionDeveloperID;
		#endregion

		#region os版方法
		/// <summary>
		/// Initializes a new instance of <see cref="PdfVersionExtension"/> class.
		/// </summary>
		public PdfVersionExtension()
			: this(new PdfCosDictionary())
		{
			// These two setters write real entries into the new dictionary, so a default instance
			// always carries a level of 3 and the Version17 base version.
			Level = 3;
			PdfVersion = PdfVersion.Version17;
		}

		/// <summary>
		/// Initializes a new instance of <see cref="PdfVersionExtension"/> class that has been assigned extensionDeveloperID, level, and version.
		/// </summary>
		/// <param name="extensionDeveloperID">Extension developer string.</param>
		/// <param name="level">Extension level.</param>
		/// <param name="version">Base PDF version of the developer extension.</param>
		public PdfVersionExtension(string extensionDeveloperID, int level, PdfVersion version)
			: this()
		{
			// This works only because this() runs first and creates m_extensionDeveloperID. The
			// defaults of 3 and Version17 are written first and then overwritten by the arguments.
			ExtensionDeveloperID = extensionDeveloperID;
			Level = level;
			PdfVersion = version;
		}

		internal PdfVersionExtension(PdfCosDictionary cosExtensionDictionary)
		{
			m_cosDictionary = cosExtensionDictionary;
			// The developer ID starts from a fixed name and is not read from the passed
			// dictionary, so a wrapped dictionary reports that fixed value until
			// ExtensionDeveloperID is set.
			m_extensionDeveloperID = new PdfCosName(ClientSettings.CloneDirectory(1642));
		}

        /// <summary>
        /// Lets library code read the dictionary or swap in another one. Level and PdfVersion then
        /// act on the new one, but the developer ID name object stays the same.
        /// </summary>
        internal PdfCosDictionary Register
        {
            get
            {
                return m_cosDictionary;
            }
            set
            {
                m_cosDictionary = value;
            }
        }

		/// <summary>
		/// Gets the extension developer ID string that uniquely identifies the developer or vendor.
		/// </summary>
		public string ExtensionDeveloperID
		{
			get
			{
				return m_extensionDeveloperID.Value;
			}
			set
			{
				m_extensionDeveloperID.Value = value;
			}
		}

        /// <summary>
        /// Gets the extension level.
        /// </summary>
        public int Level
        {
            get
            {
				return m_cosDictionary.ChangeConnection(ClientSettings.CloneDirectory(1420), 0);
            }
            set
            {
				// Negative levels are clamped rather than rejected; for example, -2 is stored as
				// 0.
				if (value < 0)
				{
					value = 0;
				}
				
				m_cosDictionary[PdfNames.ExtensionLevel] = new PdfCosNumber(value);
            }
        }

        /// <summary>
        /// Gets base PDF version of the developer extension.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                PdfVersion version = PdfVersion.Unknown;
                // The value is read as a string with an empty fallback, and an empty string fails
                // the length check below, leaving Unknown.
                string strVersion = m_cosDictionary.ViewCommand(ClientSettings.CloneDirectory(1451), "");

				if (strVersion != null)
				{
					int length = strVersion.Length;
					// Only four-character strings can match. The fourth character picks a
					// candidate, and the full comparison then confirms it, so any other text stays
					// Unknown.
					if (length == 4)
					{
						switch (strVersion[3])
						{
							case '0':
								if (strVersion == ClientSettings.CloneDirectory(1476))
								{
									version = PdfVersion.Version10;
								}
								break;
							case '1':
								if (strVersion == ClientSettings.CloneDirectory(1485))
								{
									version = PdfVersion.Version11;
								}
								break;
							case '2':
								if (strVersion == ClientSettings.CloneDirectory(1494))
								{
									version = PdfVersion.Version12;
								}
								break;
							case '3':
								if (strVersion == ClientSettings.CloneDirectory(1503))
								{
									version = PdfVersion.Version13;
								}
								break;
							case '4':
								if (strVersion == ClientSettings.CloneDirectory(1512))
								{
									version = PdfVersion.Version14;
								}
								break;
							case '5':
								if (strVersion == ClientSettings.CloneDirectory(1521))
								{
									version = PdfVersion.Version15;
								}
								break;
							case '6':
								if (strVersion == ClientSettings.CloneDirectory(1530))
								{
									version = PdfVersion.Version16;
								}
								break;
							case '7':
								if (strVersion == ClientSettings.CloneDirectory(1539))
								{
									version = PdfVersion.Version17;
								}
								break;
						}
					}
				}
                return version;
            }
            set
            {
                // A numeric value of 0 is refused before anything is written.
                if (value == 0)
                {
                    throw new ArgumentOutOfRangeException(ClientSettings.CloneDirectory(1548), ClientSettings.CloneDirectory(1569));
                }

                // This starts as the same string as the Version14 case, so any non-zero value not
                // listed below is stored as that string.
                string vnum = ClientSettings.CloneDirectory(1512);
                switch (value)
                {
                    case PdfVersion.Version10:
                        vnum = ClientSettings.CloneDirectory(1476);
                        break;
                    case PdfVersion.Version11:
                        vnum = ClientSettings.CloneDirectory(1485);
                        break;
                    case PdfVersion.Version12:
                        vnum = ClientSettings.CloneDirectory(1494);
                        break;
                    case PdfVersion.Version13:
                        vnum = ClientSettings.CloneDirectory(1503);
                        break;
                    case PdfVersion.Version14:
                        vnum = ClientSettings.CloneDirectory(1512);
                        break;
                    case PdfVersion.Version15:
                        vnum = ClientSettings.CloneDirectory(1521);
                        break;
                    case PdfVersion.Version16:
                        vnum = ClientSettings.CloneDirectory(1530);
                        break;
                    case PdfVersion.Version17:
                        vnum = ClientSettings.CloneDirectory(1539);
                        break;
                }

                // The version is written as a name object, so the getter sees the plain text only
                // if ViewCommand returns a name's value without a leading slash.
                m_cosDictionary[PdfNames.BaseVersion] = new PdfCosName(vnum);
            }
        }
        #endregion
    }
}
