using System.IO;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Character data encoding: a pair of ASCII digits becomes one byte, other ASCII bytes are
    /// shifted by 1, and bytes from 0x7F up take two bytes.
    /// </summary>
    internal class ToolboxCollection : DirectoryInvoker
    {
        internal ToolboxCollection()
        {
        }

        /// <summary>
        /// The length of the output must match AttachToolbar for the same input.
        /// </summary>
        internal override byte[] FormatTemplate(byte[] data)
        {
            if (data==null) return null;

            //This is a pretty good candidate for regular expressions, but used without regular expressions for faster parsing
            MemoryStream ms = new MemoryStream();

            for(int index=0;index<data.Length;++index)
            {
                // 0x7F itself goes to the extended branch, where 127 - 128 + 1 writes 0.
                if (data[index]<0x7f)
                {
                    bool wasBatch=false;

                    //batch
                    if (data[index]>=48 && data[index]<=57 && index+1<data.Length && data[index+1]>=48 && data[index+1]<=57)
                    {
                        //ok we have number followed by number, so we write the byte representation of both, but batched together
                        //               first number                  second number
                        byte batched=(byte)(130+((data[index]-48)*10) + (data[index+1]-48));
                        // Example: "47" becomes 130 + 47 = 177, so the range is 130..229.
                        ms.WriteByte(batched);
                        ++index;
                        wasBatch=true;
                    }

                    if (!wasBatch)
                    {
                        ms.WriteByte((byte)(data[index]+1));
                    }
                }

                else
                {
                    //currently we don't support values above 0x7e directly, so we use the code 235 to switch
                    //to extended mode which allows representation of wider character set
                    ms.WriteByte(235);
                    // Example: 0xC1 (193) becomes 235 followed by 66.
                    ms.WriteByte((byte)(data[index]-128+1));
                }
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Predicts the encoded length without encoding: 1 per digit pair, 1 per other ASCII byte,
        /// and 2 per byte from 0x7F up.
        /// </summary>
        internal override int AttachToolbar(byte[] data)
        {
            if(data==null) return base.AttachToolbar(data);

            int result=0;

            for(int index=0;index<data.Length;++index)
            {
                if (data[index]<0x7f)
                {
                    bool batch=false;

                    if (data[index]>=48 && data[index]<=57 && index+1<data.Length && data[index+1]>=48 && data[index+1]<=57)
                    {
                        //batch
                        result++;
                        ++index;
                        batch=true;
                    }

                    if (!batch) result++;
                }

                else
                {
                    result+=2;
                }
            }

            return result;
        }
    }
}
