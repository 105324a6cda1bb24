/*
 * Saves a signature dictionary and records where certain values fall in the output. The object is
 * built either from a signature, in which case Contents and ByteRange are filled in at write time,
 * or by copying an existing dictionary. WriteNoCheck first records the object's start position. It
 * then writes each entry in turn. Values that are not dictionaries are emitted inline. Values that
 * are dictionaries are written by their CleanTreeNode number. During this pass it notes the output
 * positions around the ByteRange and Contents values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.DigitalSignatures;

namespace MivaFen.Win
{
    internal class PackageQueue : PdfCosDictionaryContainer
    {
        private PdfBaseDigitalSignature _signature = default;
        private long _contentsStart = default;
        private long _contentsEnd = default;
        private long _byteRangePosition = default;
        internal PackageQueue(PdfBaseDigitalSignature signature)
        {
            _signature = signature;
        }

        internal PackageQueue(PdfCosDictionary dictionary)
        {
            foreach (string key in dictionary.Keys)
            {
                // Each key is kept, and its value is passed through FindFunction before being
                // stored.
                this[key] = dictionary[key].FindFunction();
            }

			// When Contents is a PdfCosString, its BinaryValue is converted by
			// CommandEditor.InsertOutline and wrapped in an ActivityService. This overwrites the
			// entry the loop stored.
			if (dictionary[PdfNames.Contents] is PdfCosString signatureContentHexadecimalString)
			{
				string activityService = CommandEditor.InsertOutline(signatureContentHexadecimalString.BinaryValue);
				this[PdfNames.Contents] = new ActivityService(activityService);
            }
        }
        /// <summary>
        /// ReplaceEmulator's Position just before the Contents value is emitted, set during
        /// WriteNoCheck.
        /// </summary>
        internal long ProcessSymbol
        {
            get => _contentsStart;
            set => _contentsStart = value;
        }

        /// <summary>
        /// Position just after the Contents value is emitted.
        /// </summary>
        internal long BuildXmlFile
        {
            get => _contentsEnd;
            set => _contentsEnd = value;
        }

        /// <summary>
        /// Position right after the ByteRange key is written, where its value begins.
        /// </summary>
        internal long ReplaceFile
        {
            get => _byteRangePosition;
            set => _byteRangePosition = value;
        }
        internal override void DeployBuilder(ClientEditor saveContext, long objectNumber)
        {
            WriteNoCheck(saveContext, objectNumber);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
		public override void WriteNoCheck(object saveContextObj, long objectNumber)
		{
			ClientEditor saveContext = saveContextObj as ClientEditor;

            if (_signature != null)
            {
                // Contents is built from a zero-filled array whose length CloneStore returns, so
                // its written form depends only on that length. ByteRange gets a fixed string.
                int byteRangeLength = _signature.CloneStore();
                string activityService = CommandEditor.InsertOutline(new byte[byteRangeLength]);
                this[PdfNames.Contents] = new ActivityService(activityService);
                this[PdfNames.ByteRange] = new ActivityService(ProcessAttribute.JoinLine(174595));
            }
            // The start position is stored in PublishDatabase under CleanTreeNode before any bytes
            // of this object are written.
            saveContext.PublishDatabase[CleanTreeNode] = saveContext.ReplaceEmulator.Position;
            MenuSettings.CloneStore(saveContext.ReplaceEmulator, new long[] { CleanTreeNode });
            MenuSettings.JoinLine(saveContext.ReplaceEmulator, ProcessAttribute.JoinLine(538371));
            MenuSettings.JoinLine(saveContext.ReplaceEmulator, ProcessAttribute.JoinLine(31999));

            foreach (KeyValuePair<PdfCosName, PdfCosObject> keyValuePair in DisconnectTemplate)
            {
                if (keyValuePair.Value is not PdfCosDictionaryContainer valueDictionary)
                {
                    MenuSettings.JoinLine(saveContext.ReplaceEmulator, keyValuePair.Key.Value + ProcessAttribute.JoinLine(18305));

                    if (keyValuePair.Key.Equals(PdfNames.ByteRange))
                    {
                        // The key has already been written at this point, so this position marks
                        // the start of the value.
                        _byteRangePosition = saveContext.ReplaceEmulator.Position;
                    }

                    if (keyValuePair.Key.Equals(PdfNames.Contents))
                    {
                        // Taking Position before and after DeployBuilder brackets exactly the
                        // Contents value. For example, 1000 before and 1520 after means the value
                        // spans 520 bytes.
                        _contentsStart = saveContext.ReplaceEmulator.Position;
                    }

                    keyValuePair.Value.DeployBuilder(saveContext, objectNumber);

                    if (keyValuePair.Key.Equals(PdfNames.Contents))
                    {
                        _contentsEnd = saveContext.ReplaceEmulator.Position;
                    }
                }
                else
                {
                    MenuSettings.JoinLine(saveContext.ReplaceEmulator, keyValuePair.Key.Value + ProcessAttribute.JoinLine(18305));
                    MenuSettings.CloneStore(saveContext.ReplaceEmulator, new long[] { valueDictionary.CleanTreeNode });
                    MenuSettings.JoinLine(saveContext.ReplaceEmulator, ProcessAttribute.JoinLine(538384));
                }
            }

            MenuSettings.JoinLine(saveContext.ReplaceEmulator, ProcessAttribute.JoinLine(538178));
            MenuSettings.JoinLine(saveContext.ReplaceEmulator, ProcessAttribute.JoinLine(538393));
        }

    }
}
