/*
 * Packs a run of ASCII digits into one byte per digit pair for the DirectoryInvoker hooks.
 * FormatTemplate does the encoding, and AttachToolbar predicts the resulting byte count; when any
 * byte is not a digit it returns int.MaxValue, a size no real encoding reaches.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
    internal class ResourceDesigner : DirectoryInvoker
    {
        internal ResourceDesigner()
        {
        }

        internal override byte[] FormatTemplate(byte[] data)
        {
            if (data==null) return null;

            byte[] newArray=data;

            //if code length is odd, add zero before
            if (newArray.Length %2 ==1)
            {
                newArray=new byte[data.Length+1];
                // Odd-length input gets a leading '0', so "123" is encoded as the pairs 01 and 23.
                newArray[0]=(byte)'0';
                Array.Copy(data, 0, newArray, 1, data.Length);
            }

            byte[] result=new byte[newArray.Length/2];

            for(int index=0;index<result.Length;++index)
            {
                // The reported position is counted in the padded array, so it is one past the
                // original index when the input length was odd.
                if (newArray[2*index]<'0' || newArray[2*index]>'9') throw new PdfBarcodeException(MemoryContext.AttachToolbar(28234) + (2*index).ToString());
                if (newArray[2*index+1]<'0' || newArray[2*index+1]>'9') throw new PdfBarcodeException(MemoryContext.AttachToolbar(28234) + (2*index+1).ToString());


                // Each pair maps to 130 plus its two-digit value, which gives 130 to 229; "47"
                // becomes 177.
                result[index]=(byte)(((newArray[2*index]-'0')*10) +  newArray[2*index+1] - '0' + 130);
            }

            return result;
        }

        internal override int AttachToolbar(byte[] data)
        {
            if(data==null) return base.AttachToolbar(data);

            int result=(data.Length+1)/2;

            for(int index=0;index<data.Length;++index)
            {
                if (data[index]<'0' || data[index]>'9')
                {
                    result=int.MaxValue;
                    break;
                }
            }

            return result;
        }
    }
}
