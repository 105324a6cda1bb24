/*
 * Overrides LoadDirectory to build each output byte from two bytes of the possibly padded input,
 * checking both against bounds and throwing BookmarkAttribute with the offending index when either
 * falls outside.
 */
using System;

namespace MivaFen.Inspector
{
    internal class SelectionTable : MenuItemList
    {
        internal SelectionTable()
        {
        }

        internal override byte[] LoadDirectory(byte[] logID)
        {
            // Null input yields null instead of throwing, matching the base class.
            if (logID == null)
            {
                return null;
            }
            else
            {
                byte[] array;
                byte[] result;

                array = logID;

                // Padding goes into a fresh array, so the caller's logID is never modified.
                if (array.Length % ConfigSetDomainLoader.ReplaceFile(1222012) == ConfigSetDomainLoader.ReplaceFile(1222016))
                {
                    array = new byte[logID.Length + ConfigSetDomainLoader.ReplaceFile(1222020)];
                    array[ConfigSetDomainLoader.ReplaceFile(1222024)] = (byte)ConfigSetDomainLoader.ReplaceFile(1222028);
                    Array.Copy(logID, ConfigSetDomainLoader.ReplaceFile(1222032), array, ConfigSetDomainLoader.ReplaceFile(1222036), logID.Length);
                }

                // Output length is the padded length divided by a looked-up factor, truncated by
                // integer division.
                result = new byte[array.Length / ConfigSetDomainLoader.ReplaceFile(1222040)];

                for (int i = ConfigSetDomainLoader.ReplaceFile(1222044); i < result.Length; i += ConfigSetDomainLoader.ReplaceFile(1222136))
                {
                    // Throws if the byte is below the lower bound or above the upper one; the
                    // message reports the input position, not the output index i.
                    if ((array[ConfigSetDomainLoader.ReplaceFile(1222048) * i] < ConfigSetDomainLoader.ReplaceFile(1222052) ? ConfigSetDomainLoader.ReplaceFile(1222064) : (array[ConfigSetDomainLoader.ReplaceFile(1222056) * i] > ConfigSetDomainLoader.ReplaceFile(1222060) ? 1 : 0)) != 0)
                    {
                        throw new BookmarkAttribute(TextFileTokenDomainLoader.CloneDialog(45614) + (ConfigSetDomainLoader.ReplaceFile(1222068) * i).ToString());
                    }

                    if ((array[ConfigSetDomainLoader.ReplaceFile(1222072) * i + ConfigSetDomainLoader.ReplaceFile(1222076)] < ConfigSetDomainLoader.ReplaceFile(1222080) ? ConfigSetDomainLoader.ReplaceFile(1222096) : (array[ConfigSetDomainLoader.ReplaceFile(1222084) * i + ConfigSetDomainLoader.ReplaceFile(1222088)] > ConfigSetDomainLoader.ReplaceFile(1222092) ? 1 : 0)) != 0)
                    {
                        throw new BookmarkAttribute(TextFileTokenDomainLoader.CloneDialog(45614) + (ConfigSetDomainLoader.ReplaceFile(1222100) * i + ConfigSetDomainLoader.ReplaceFile(1222104)).ToString());
                    }

                    // Both checked bytes are shifted by an offset, the first is scaled and added
                    // to the second, then a final offset is added; the byte cast keeps only the
                    // low eight bits.
                    result[i] = (byte)((array[ConfigSetDomainLoader.ReplaceFile(1222108) * i] - ConfigSetDomainLoader.ReplaceFile(1222112)) * ConfigSetDomainLoader.ReplaceFile(1222116) + (array[ConfigSetDomainLoader.ReplaceFile(1222120) * i + ConfigSetDomainLoader.ReplaceFile(1222124)] - ConfigSetDomainLoader.ReplaceFile(1222128)) + ConfigSetDomainLoader.ReplaceFile(1222132));
                }

                return result;
            }
        }
    }
}
