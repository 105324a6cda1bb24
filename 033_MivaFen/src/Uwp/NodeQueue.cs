/*
 * Maps character codes to text supplied through ResolveIcon and decodes byte strings in which a
 * byte below 128 is a one-byte code and a higher byte starts a two-byte big-endian code.
 * ReplaceEditor turns the bytes into one PdfTextGlyph per code, holding its text. BatchBuildImage
 * joins the same texts into a single string. Both get each code's text through DeleteVector.
 */
using MivaFen.Content;
using System.Collections.Generic;

namespace MivaFen.Uwp
{
    internal class NodeQueue : AssistantContext
    {
        private Dictionary<int, string> messageList;

        internal NodeQueue()
        {
            messageList = new Dictionary<int, string>();
        }

        internal override void ResolveIcon(int keywordsSet, string handlerInstance)
        {
            messageList[keywordsSet] = handlerInstance;
        }

        /// <summary>
        /// Always returns -1, because there is no lookup from a character back to a code.
        /// </summary>
        internal override int DisconnectMenuItem(char keywordsSet)
        {
            return -1;
        }

        internal override char[] DeleteVector(int keywordsSet)
        {
            string gitCloner;

            // An unknown code gives an empty array instead of failing, so ReplaceEditor still
            // emits a glyph with empty text.
            if (!messageList.TryGetValue(keywordsSet, out gitCloner))
            {
                return "".ToCharArray();
            }

            return gitCloner.ToCharArray();
        }

        /// <summary>
        /// The byte conversion members return fixed null or 0 values.
        /// </summary>
        internal override byte[] ViewActivator(string keywordsSet)
        {
            return null;
        }

        internal override int ViewActivator(string keywordsSet, byte[] handlerInstance, int wrapperCollection)
        {
            return 0;
        }

        internal override string DeployPackage(byte[] keywordsSet, int handlerInstance, int wrapperCollection)
        {
            return null;
        }

        internal virtual List<PdfTextGlyph> ReplaceEditor(byte[] keywordsSet)
        {
            List<PdfTextGlyph> pagePush = new List<PdfTextGlyph>();

            for (int procedureNode = 0; procedureNode < keywordsSet.Length; procedureNode++)
            {
                PdfTextGlyph classList = new PdfTextGlyph();

                // A byte from 0x00 to 0x7F is a complete code by itself.
                if (keywordsSet[procedureNode] < 128)
                {
                    classList.UnregisterNetwork = keywordsSet[procedureNode];
                    classList.Text = new string(DeleteVector(keywordsSet[procedureNode]));
                }
                else
                {
                    // A lead byte of 0x80 or above joins the next byte: bytes 0x81 0x40 give
                    // 0x81*256+0x40 = 33088. CopyDeployment 2 records the two-byte width, and the
                    // extra increment skips the trailing byte.
                    classList.UnregisterNetwork = (keywordsSet[procedureNode] * 256) + keywordsSet[procedureNode + 1];
                    classList.CopyDeployment = 2;
                    classList.Text = new string(DeleteVector(classList.UnregisterNetwork));
                    procedureNode++;
                }

                pagePush.Add(classList);
            }

            return pagePush;
        }

        internal virtual string BatchBuildImage(byte[] keywordsSet)
        {
            System.Text.StringBuilder configValue = new System.Text.StringBuilder(); //Содержмое операнда

            for (int procedureNode = 0; procedureNode < keywordsSet.Length; procedureNode++)
            {
                if (keywordsSet[procedureNode] < 128)
                {
                    configValue.Append(DeleteVector(keywordsSet[procedureNode]));
                }
                else
                {
                    // Uses the same split as ReplaceEditor, but keeps only the texts, so code
                    // boundaries and widths are lost.
                    configValue.Append(DeleteVector((keywordsSet[procedureNode] * 256) + keywordsSet[procedureNode + 1]));
                    procedureNode++;
                }
            }

            return configValue.ToString();
        }
    }
}
