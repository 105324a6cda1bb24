using System;
using System.Collections;
using System.Text;
using MivaFen;
using MivaFen.Core.Cos;

#if XAMARIN_MAC
using MivaFen.Xamarin.Mac;
#endif

namespace MivaFen.Xamarin.Mac
{
    internal class ActivatorHelper
    {
        #region Constructors and Destructors

        public ActivatorHelper()
        {
        }

        #endregion

        #region Methods

        internal static byte[] SearchFunction(string value)
        {
            return Encoding.UTF8.GetBytes(value);
        }

        internal static byte[] SearchFunction(sbyte[] values)
        {
            byte[] data = null;

            if (values != null)
            {
                data = new byte[values.Length];

                for (int i = 0; i < values.Length; i++)
                {
                    data[i] = (byte)values[i];
                }
            }

            return data;
        }

        internal static char[] InsertToolbox(byte[] bytes)
        {
            return Encoding.UTF8.GetChars(bytes);
        }

        internal static int BatchBuildSelection(Int32 value, Int32 shift)
        {
            if (value >= 0)
            {
                return value >> shift;
            }
            else
            {
                return (value >> shift) + (2 << ~shift);
            }
        }

        internal static Int64 BatchBuildSelection(Int64 value, Int32 shift)
        {
            if (value >= 0)
            {
                return value >> shift;
            }
            else
            {
                return (value >> shift) + (2L << ~shift);
            }
        }

        #endregion

        #region Nested Types

        internal class PageService : IEnumerator
        {
            private readonly char[] characters;

            private readonly bool returnDelimiters;

            private string delimiters = ActionProvider.InsertToolbox(655685);

            private Int64 position;

            #region Constructors and Destructors

            internal PageService(string text)
            {
                this.characters = text.ToCharArray();
                this.returnDelimiters = false;
            }

            #endregion

            #region Interface Methods

            bool IEnumerator.MoveNext()
            {
                return this.ExtractStore();
            }

            void IEnumerator.Reset()
            {
                this.InsertPlugin();
            }

            object IEnumerator.Current
            {
                get
                {
                    return this.SplitAspect;
                }
            }

            #endregion

            #region Properties

            internal object SplitAspect
            {
                get
                {
                    return this.ProcessPackage();
                }
            }

            #endregion

            #region Methods

            internal bool ExtractStore()
            {
                return this.DetachContext();
            }

            internal void InsertPlugin()
            {
            }

            internal string ProcessPackage()
            {
                return this.ProcessPackage(this.delimiters);
            }

            internal string ProcessPackage(string delimiters)
            {
                this.delimiters = delimiters;

                if (this.position == this.characters.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }

                if (Array.IndexOf(delimiters.ToCharArray(), this.characters[this.position]) != -1 && this.returnDelimiters)
                {
                    return this.characters[this.position++].ToString() ?? "";
                }

                return this.NextToken(delimiters.ToCharArray());
            }

            internal bool DetachContext()
            {
                Int64 savedPosition = this.position;

                try
                {
                    string unused = this.ProcessPackage();
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    this.position = savedPosition;
                }

                return true;
            }

            private string NextToken(char[] delimiterChars)
            {
                string token = "";

                Int64 startPosition = this.position;

                while (Array.IndexOf(delimiterChars, this.characters[this.position]) != -1)
                {
                    if (++this.position == this.characters.Length)
                    {
                        this.position = startPosition;
                        throw new ArgumentOutOfRangeException();
                    }
                }

                while (Array.IndexOf(delimiterChars, this.characters[this.position]) == -1)
                {
                    token += this.characters[this.position].ToString();

                    if (++this.position == this.characters.Length)
                    {
                        break;
                    }
                }

                return token;
            }

            #endregion
        }

        #endregion
    }
}
