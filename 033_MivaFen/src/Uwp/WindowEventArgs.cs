/*
 * Buffers a byte stream and parses it incrementally into segments held by a BitmapLoader, with
 * big-endian readers used throughout. ConnectDatabase builds the starting state. ToggleView
 * appends each new chunk and runs a state machine kept in firstOptions. It returns 0 whenever the
 * buffered bytes are not enough, and the next call resumes from the same state. In the buffer,
 * colorInitialized is the storage, reasonHeader its capacity, currentData the read position and
 * pathInstance the end of valid data.
 */
namespace MivaFen.Uwp
{
    using System;
    using System.Collections.Generic;

    class WindowEventArgs
    {
        /// <summary>
        /// The start state depends on a flag. When memberManager has every bit of
        /// OutlineLoader.versionID set, parsing starts at AspectToken.lastData and skips the
        /// leading header; otherwise it starts at AspectToken.versionID.
        /// </summary>
        internal static BitmapLoader ConnectDatabase(OutlineLoader memberManager, BitmapLoader fileList) {
            var tagList = new BitmapLoader();

            tagList.versionID = memberManager;

            tagList.lastData = fileList;

            tagList.firstOptions = ((memberManager & OutlineLoader.versionID) == OutlineLoader.versionID)
                ? AspectToken.lastData
                : AspectToken.versionID;
            // No buffer yet; ToggleView allocates one on the first chunk.
            tagList.colorInitialized = null;

            tagList.categoryCollection = 0;
            tagList.variable = 16;
            tagList.addressInitialized = new List<BuilderStack>(tagList.variable);

            tagList.nextVersion = 0;
            tagList.childUri = 0;

            tagList.wrapperToken = 4;
            tagList.uriInstance = new List<OutlineConverter>(tagList.wrapperToken);
            for (var i = 0; i < tagList.wrapperToken; i++)
            {
                tagList.uriInstance.Add(new OutlineConverter());
                tagList.uriInstance[i].versionID = FileInvoker.versionID;
                tagList.uriInstance[i].lastData = 0;
                tagList.uriInstance[i].addressInitialized = null;
            }
            return tagList;
        }

        internal static int UnregisterClient(byte[] memberManager) {return UnregisterClient(memberManager, 0);}

        /// <summary>
        /// Big-endian 32-bit read. With fewer than four bytes left, the missing low bytes count as
        /// zero, so {0xAB, 0xCD} at 0 gives 0xABCD0000. An offset at or past the end gives 0.
        /// </summary>
        internal static int UnregisterClient(byte[] memberManager, int fileList) {
            if (fileList + 4 < memberManager.Length)
                return (memberManager[fileList] << 24) |
                       (memberManager[fileList + 1] << 16) |
                       (memberManager[fileList + 2] << 8) |
                       memberManager[fileList + 3];
            if (fileList >= memberManager.Length)
                return 0;

            var index = 0;
            for (var i = 0; i < memberManager.Length - fileList; i++)
            {
                index |= memberManager[fileList + i] << ((3 - i) << 3);
            }
            return index;
        }

	    internal static int EnableClient(byte[] file)
	    {
		    return EnableClient(file, 0);
	    }

        internal static int EnableClient(byte[] file, int index)
		{
            // Big-endian 16-bit read of the two bytes at index.
            return ((file[index] << 8) | file[index + 1]);
        }

        internal static int ToggleView(BitmapLoader memberManager, byte[] fileList) {
            var tagList = fileList.Length;
            var cMask = 1024;

            // First chunk: the capacity doubles from 1024 at least once, so it is at least 2048. A
            // 5000-byte chunk goes 2048, 4096, then 8192.
            if (memberManager.colorInitialized == null)
            {
                var index = cMask;
                do
                {
                    index <<= 1;
                }
                while (index < tagList);
                memberManager.colorInitialized = new byte[index];
                memberManager.reasonHeader = index;
                memberManager.currentData = 0;
                memberManager.pathInstance = 0;
            }
            else if (memberManager.pathInstance + tagList > memberManager.reasonHeader)
            {
                // Room has run out. If at most half the capacity has been consumed and the unread
                // bytes plus the chunk fit, the unread bytes move to the front. Otherwise they go
                // to a new buffer, sized by the same doubling.
                if ((memberManager.currentData <= (memberManager.reasonHeader >> 1)) && (((memberManager.pathInstance - memberManager.currentData) + tagList) <= memberManager.reasonHeader))
                {
                    Buffer.BlockCopy(memberManager.colorInitialized, (int)memberManager.currentData, memberManager.colorInitialized, 0,
                                     (int)(memberManager.pathInstance - memberManager.currentData));
                }
                else
                {
                    byte[] fileData = null;
                    var index = cMask;
                    do
                    {
                        index <<= 1;
                    }
                    while (index < ((memberManager.pathInstance - memberManager.currentData) + tagList));
                    fileData = new byte[index];
                    Buffer.BlockCopy(memberManager.colorInitialized, (int)memberManager.currentData, fileData, 0,
                                     (int)(memberManager.pathInstance - memberManager.currentData));
                    memberManager.colorInitialized = fileData;
                    memberManager.reasonHeader = index;
                }
                // Either way, unread data now starts at index 0.
                memberManager.pathInstance -= memberManager.currentData;
                memberManager.currentData = 0;
            }
            Buffer.BlockCopy(fileList, 0, memberManager.colorInitialized, (int)memberManager.pathInstance, tagList);
            memberManager.pathInstance += (uint)tagList;

            // break and continue both lead back here; the loop is left only through a return.
            while (true)
            {
                BuilderStack bailNoSprung;
                var editError = 0;
                switch (memberManager.firstOptions)
                {
                    // Leading header: 9 bytes, the last being a flag byte. When its bit 1 is
                    // clear, four more bytes give a 32-bit value stored in childContainer, making
                    // 13.
                    case AspectToken.versionID:
                        if ((memberManager.pathInstance - memberManager.currentData) < 9)
                            return 0;
                        memberManager.userDataAvailable = memberManager.colorInitialized[(int)memberManager.currentData + 8];
                        if ((memberManager.userDataAvailable & 2) == 0)
                        {
                            if ((memberManager.pathInstance - memberManager.currentData) < 13)
                                return 0;
                            memberManager.childContainer = UnregisterClient(memberManager.colorInitialized, (int)memberManager.currentData + 9);
                            memberManager.currentData += 13;
                        }
                        else
                        {
                            memberManager.childContainer = 0;
                            memberManager.currentData += 9;
                        }
                        // Flag bit 0 set: alternate one segment header with its data. Clear: read
                        // headers until one has 51 in its low six bits, then read all the data.
                        if ((memberManager.userDataAvailable & 1) != 0)
                            memberManager.firstOptions = AspectToken.lastData;
                        else
                        {
                            memberManager.firstOptions = AspectToken.reasonHeader;
                            continue;
                        }
                        break;
                    case AspectToken.lastData:
                    case AspectToken.reasonHeader:
                        bailNoSprung = BuilderStack.ExtractResource(memberManager, memberManager.colorInitialized,
                                                                   (int)memberManager.currentData,
                                                                   (int)
                                                                   (memberManager.pathInstance -
                                                                    memberManager.currentData), ref editError);
                        // Null means the header is incomplete; nothing is consumed and the same
                        // state resumes next time.
                        if (bailNoSprung == null)
                            return 0;
                        // editError receives how many bytes the header took.
                        memberManager.currentData += (uint)editError;
                        memberManager.addressInitialized.Add(bailNoSprung);
                        memberManager.categoryCollection++;

                        if (memberManager.firstOptions == AspectToken.reasonHeader)
                        {
                            if ((bailNoSprung.lastData & 0x3F) == 51)
                                memberManager.firstOptions = AspectToken.currentData;
                        }
                        else
                        {
                            memberManager.firstOptions = AspectToken.colorInitialized;
                            continue;
                        }
                        break;
                    case AspectToken.colorInitialized:
                    case AspectToken.currentData:
                        // Data is consumed in the order the headers were parsed, with nextVersion
                        // indexing the next one.
                        bailNoSprung = memberManager.addressInitialized[memberManager.nextVersion];

                        // The whole payload of reasonHeader bytes must be buffered before
                        // SelectBitmap sees it.
                        if (bailNoSprung.reasonHeader > (memberManager.pathInstance - memberManager.currentData))
                            return 0;
                        var width = BuilderStack.SelectBitmap(memberManager, bailNoSprung,
                                          memberManager.colorInitialized,
                                          (int) memberManager.currentData);
                        memberManager.currentData += bailNoSprung.reasonHeader;

                        memberManager.nextVersion++;

                        if (memberManager.firstOptions == AspectToken.currentData)
                        {
                            // Every parsed header now has its data, so parsing is finished.
                            if (memberManager.nextVersion == memberManager.categoryCollection)
                                memberManager.firstOptions = AspectToken.pathInstance;
                        }
                        else
                        {
                            memberManager.firstOptions = AspectToken.lastData;
                        }

                        // A negative result ends the stream: the state becomes final and the value
                        // is returned, so later calls return 0.
                        if (width < 0)
                        {
                            memberManager.firstOptions = AspectToken.pathInstance;
                            return width;
                        }
                        break;
                    case AspectToken.pathInstance:
                        return 0;
                    default:
                        continue;
                }
            }
        }
    }
}
