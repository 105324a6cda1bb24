/*
 * Blends a source into a destination pixel buffer in place, one pixel at a time, under a per-pixel
 * mask byte. PageInfo defines the calls, one per destination layout and source kind, and its
 * defaults throw NotSupportedException, so a subclass answers only the overloads it overrides.
 * ConfigLayout's overrides compute the colour-burn formula and VectorResolver's the darken
 * formula, both in premultiplied form with 8-bit channels and >> 8 standing in for division by
 * 255. Each call walks nodeAvailable pixels from the given offsets: a mask byte of 0 skips the
 * pixel, a byte below 255 scales the source, and any destination alpha byte becomes Sa + Da -
 * Sa*Da/255.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Each method takes a destination array and start offset, a pixel count, a source, and a mask
    /// byte array with its offset. The source is either a per-pixel array with an offset or one
    /// packed Int32 colour. The mask holds one byte per pixel in every layout. An overload that a
    /// subclass leaves alone throws when called. VectorResolver, for one, has no DisposeImage and
    /// so throws there.
    /// </summary>
    internal class PageInfo
    {
        public PageInfo() { }

        /// <summary>
        /// Overloads differ by destination layout, going by how the subclass bodies index them. An
        /// Int32[] holds one packed pixel per element, with alpha in bits 24-31. A byte[] holds 4
        /// bytes per pixel for ShowClient, 3 for ReplaceAddin, 2 for DisposeImage and 1 for
        /// QuoteComponent.
        /// </summary>
        internal virtual void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            throw new NotSupportedException();
        }
        internal virtual void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            throw new NotSupportedException();
        }
        internal virtual void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            throw new NotSupportedException();
        }
        internal virtual void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            throw new NotSupportedException();
        }
        internal virtual void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            throw new NotSupportedException();
        }
        internal virtual void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            throw new NotSupportedException();
        }
        internal virtual void DisposeImage(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            throw new NotSupportedException();
        }
        internal virtual void DisposeImage(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            throw new NotSupportedException();
        }
        internal virtual void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike every other default here, this overload returns without touching the buffer. A
        /// subclass that does not override it therefore makes the call a no-op rather than an
        /// exception.
        /// </summary>
        internal virtual void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {

        }
    }
    /// <summary>
    /// Computes colour burn for each colour channel, with source Sc, Sa and destination Dc, Da on
    /// 0-255. When Sc is 0 or Sc*Da + Dc*Sa &lt;= Sa*Da, the channel is Sc*(255-Da) + Dc*(255-Sa),
    /// shifted by 8. Otherwise Sa*(Sc*Da + Dc*Sa - Sa*Da)/Sc and a rounding 255 are added before
    /// the shift. The mask is folded into source alpha only, except in the packed-colour
    /// ReplaceAddin, which scales all four source components.
    /// </summary>
    internal class ConfigLayout : PageInfo
    {
        public ConfigLayout() { }

        /// <summary>
        /// Source and destination are arrays of packed pixels, with alpha in bits 24-31 and colour
        /// in bits 16-23, 8-15 and 0-7. Pixel i reads lineList[rootManager + i],
        /// wrapperPosition[managerHeader + i] and the mask at rootId[captionID + i], then writes
        /// back to the same destination element. An index past either array's end throws
        /// IndexOutOfRangeException. A count of 0 or less leaves the buffer as it was.
        /// </summary>
        internal override void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            // serviceRequest and socketResponse hold destination and source alpha. requestAgent,
            // transformControl and networkPacket hold the destination colour, and transport,
            // format and storageService the source colour.
            byte serviceRequest, requestAgent, transformControl, storageService, networkPacket, transport, format, socketResponse;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                // A mask byte of 0 skips the pixel entirely, so the destination element is neither
                // read nor written.
                if (rootId[captionID + resultManager] != 0)
                {
                    // The & 0xff after >> 24 matters because a pixel whose alpha is 128 or more is
                    // a negative Int32, and >> sign-extends it; the mask drops the copied sign
                    // bits.
                    socketResponse = (byte)((lineList[rootManager + resultManager] >> 24) & 0xff);

                    transport = (byte)((lineList[rootManager + resultManager] >> 16) & 0xff);
                    format = (byte)((lineList[rootManager + resultManager] >> 8) & 0xff);
                    storageService = (byte)((lineList[rootManager + resultManager]) & 0xff);

                    // At 255 the scaling would return the value unchanged, since (x*255 + 255) >>
                    // 8 equals x for every x from 0 to 255. The multiply is therefore only done
                    // below 255.
                    if (rootId[captionID + resultManager] < 255)
                    {
                        // Scales source alpha by the mask with (a*m + 255) >> 8 as an approximate
                        // a*m/255. For a = 200 and m = 128: (25600 + 255) >> 8 = 100. Only alpha
                        // is scaled here; the colour bytes enter the formula as read.
                        socketResponse = (byte)((socketResponse * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    // A source alpha of 0, whether from the pixel itself or from mask scaling,
                    // leaves the destination as it is, so nothing is written.
                    if (socketResponse != 0)
                    {
                        serviceRequest = (byte)((wrapperPosition[managerHeader + resultManager] >> 24) & 0xff);
                        requestAgent = (byte)((wrapperPosition[managerHeader + resultManager] >> 16) & 0xff);
                        transformControl = (byte)((wrapperPosition[managerHeader + resultManager] >> 8) & 0xff);
                        networkPacket = (byte)((wrapperPosition[managerHeader + resultManager]) & 0xff);

                        // These are 1-Da and 1-Sa in 0-255 units. Subtracting a byte from 255
                        // stays within 0-255, so the byte casts lose nothing.
                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        // messageParameter, jsonRequest and clientQueue are Dc*Sa,
                        // responseUtility, base64Request and codecQueue are Sc*Da, and
                        // transactionSystem is Sa*Da. Each product is at most 65025, so their sums
                        // stay far inside Int32.
                        Int32 messageParameter = requestAgent * socketResponse;
                        Int32 jsonRequest = transformControl * socketResponse;
                        Int32 clientQueue = networkPacket * socketResponse;
                        Int32 responseUtility = transport * serviceRequest;
                        Int32 base64Request = format * serviceRequest;
                        Int32 codecQueue = storageService * serviceRequest;
                        Int32 transactionSystem = socketResponse * serviceRequest;

                        // Sc = 0 goes to this branch before the other branch can divide by
                        // transport. Without the test, Sc = 0 with Dc = 200, Da = 100 and any
                        // nonzero Sa makes Dc*Sa exceed Sa*Da, and the division would be reached.
                        // Example: Sc 50, Sa 255, Dc 100, Da 255 gives 12750 + 25500 = 38250 <=
                        // 65025, so the channel becomes (50*0 + 100*0) >> 8 = 0.
                        if (transport == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((transport * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            // Example: Sc 128, Sa 255, Dc 200, Da 255 gives 255*(32640 + 51000 -
                            // 65025)/128 = 37084; adding 0, 0 and 255 gives 37339, which >> 8
                            // makes 145. The Min with 0xffff keeps the shifted value within a
                            // byte. For Sc 1, Sa 255, Dc 255, Da 128 the sum is 8291197; unclamped
                            // it would shift to 32387 and wrap to 131 in the byte cast, while
                            // clamped it gives 255.
                            requestAgent = (byte)(System.Math.Min(socketResponse * (responseUtility + messageParameter - transactionSystem) / transport
                                + transport * service_request_invert + requestAgent * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        // Same test and formula as the first colour channel, applied to the middle
                        // channel with format as the source value; format 0 again avoids the
                        // division.
                        if (format == 0 || base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((format * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)(System.Math.Min(socketResponse * (base64Request + jsonRequest - transactionSystem) / format
                                + format * service_request_invert + transformControl * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        // Same again for the low channel with storageService as the source value.
                        if (storageService == 0 || codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((storageService * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)(System.Math.Min(socketResponse * (codecQueue + clientQueue - transactionSystem) / storageService
                                + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        // Result alpha is Sa + Da - Sa*Da/255, using (x + 255) >> 8 for the
                        // division. For Sa 128 and Da 128: 256 - ((16384 + 255) >> 8) = 256 - 64 =
                        // 192. For Sa = Da = 255: 510 - 255 = 255.
                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));
                        // Repacks with alpha in the top byte. Alpha of 128 or more makes the Int32
                        // negative, which the masked reads above undo. Each part is a single byte,
                        // so the shifted parts never overlap and the + never carries between
                        // fields.
                        wrapperPosition[managerHeader + resultManager] = (int)((serviceRequest << 24) + (requestAgent << 16) + (transformControl << 8) + networkPacket);
                    }
                }
            }
        }

        /// <summary>
        /// Same blend, with one packed colour lineList as the source for every pixel and
        /// rootManager[rootId + i] as the mask. The three colour bytes are unpacked once before the
        /// loop because nothing changes them. Source alpha is unpacked inside the loop because mask
        /// scaling overwrites it.
        /// </summary>
        internal override void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte serviceRequest, requestAgent, transformControl, networkPacket;

            byte socketResponse;

            // Colour bytes come from bits 16-23, 8-15 and 0-7 of lineList, the same split as the
            // array overload uses per pixel.
            byte wrapperId = (byte)((lineList >> 16) & 0xff);
            byte messageDispatcher = (byte)((lineList >> 8) & 0xff);
            byte selectionAdapter = (byte)((lineList) & 0xff);

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Re-read from lineList for each pixel, because reusing the previous pixel's
                    // value would compound the mask scaling. For example, 200 under mask 128 twice
                    // would become 100 and then 50.
                    socketResponse = (byte)((lineList >> 24) & 0xff);

                    if (rootManager[rootId + resultManager] < 255)
                    {
                        socketResponse = (byte)((socketResponse * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        serviceRequest = (byte)((wrapperPosition[managerHeader + resultManager] >> 24) & 0xff);
                        requestAgent = (byte)((wrapperPosition[managerHeader + resultManager] >> 16) & 0xff);
                        transformControl = (byte)((wrapperPosition[managerHeader + resultManager] >> 8) & 0xff);
                        networkPacket = (byte)((wrapperPosition[managerHeader + resultManager]) & 0xff);

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        Int32 messageParameter = requestAgent * socketResponse;
                        Int32 jsonRequest = transformControl * socketResponse;
                        Int32 clientQueue = networkPacket * socketResponse;
                        Int32 responseUtility = wrapperId * serviceRequest;
                        Int32 base64Request = messageDispatcher * serviceRequest;
                        Int32 codecQueue = selectionAdapter * serviceRequest;
                        Int32 transactionSystem = socketResponse * serviceRequest;

                        // Same branches as the array overload, with the fixed source colour
                        // wrapperId standing for Sc. wrapperId 0 takes this branch, so the
                        // division by it is never reached with 0.
                        if (wrapperId == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((wrapperId * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            requestAgent = (byte)(System.Math.Min(socketResponse * (responseUtility + messageParameter - transactionSystem) / wrapperId
                                + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (messageDispatcher == 0 || base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((messageDispatcher * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)(System.Math.Min(socketResponse * (base64Request + jsonRequest - transactionSystem) / messageDispatcher
                                + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (selectionAdapter == 0 || codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((selectionAdapter * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)(System.Math.Min(socketResponse * (codecQueue + clientQueue - transactionSystem) / selectionAdapter
                                + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        // Same alpha update as the array overload; Sa here is the masked alpha of
                        // the packed colour.
                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));
                        wrapperPosition[managerHeader + resultManager] = (int)((serviceRequest << 24) + (requestAgent << 16) + (transformControl << 8) + networkPacket);
                    }
                }
            }
        }

        /// <summary>
        /// Destination and source are 4 bytes per pixel, at managerHeader + 4*i and rootManager +
        /// 4*i, with colour in bytes 0-2 and alpha in byte 3. The mask stays one byte per pixel at
        /// rootId[captionID + i]. Both arrays must hold 4*nodeAvailable bytes past their offsets,
        /// or the access throws IndexOutOfRangeException.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte serviceRequest, requestAgent, transformControl, storageService, networkPacket, transport, format, socketResponse;


            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    // Byte order here puts alpha last, so the value that lands in transport comes
                    // from byte 0, not from bits 16-23 as in the packed form.
                    transport = lineList[rootManager + 4 * resultManager];
                    format = lineList[rootManager + 4 * resultManager + 1];
                    storageService = lineList[rootManager + 4 * resultManager + 2];
                    socketResponse = lineList[rootManager + 4 * resultManager + 3];

                    if (rootId[captionID + resultManager] < 255)
                    {
                        socketResponse = (byte)((socketResponse * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        // Destination bytes map to the same variables and roles as in the packed
                        // overloads, so the formulas below are shared unchanged.
                        requestAgent = wrapperPosition[managerHeader + 4 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 4 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 4 * resultManager + 2];
                        serviceRequest = wrapperPosition[managerHeader + 4 * resultManager + 3];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        Int32 messageParameter = requestAgent * socketResponse;
                        Int32 jsonRequest = transformControl * socketResponse;
                        Int32 clientQueue = networkPacket * socketResponse;
                        Int32 responseUtility = transport * serviceRequest;
                        Int32 base64Request = format * serviceRequest;
                        Int32 codecQueue = storageService * serviceRequest;
                        Int32 transactionSystem = socketResponse * serviceRequest;

                        // Colour-burn test and zero guard as in the packed overloads; only where
                        // the bytes come from differs.
                        if (transport == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((transport * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            requestAgent = (byte)(System.Math.Min(socketResponse * (responseUtility + messageParameter - transactionSystem) / transport
                                + transport * service_request_invert + requestAgent * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (format == 0 || base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((format * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)(System.Math.Min(socketResponse * (base64Request + jsonRequest - transactionSystem) / format
                                + format * service_request_invert + transformControl * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (storageService == 0 || codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((storageService * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)(System.Math.Min(socketResponse * (codecQueue + clientQueue - transactionSystem) / storageService
                                + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        // Alpha update as above; for Sa 128 over Da 128 the new byte is 192.
                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));

                        // Writes back to the same byte positions it read, colour first and alpha
                        // in byte 3, so the buffer keeps its layout for later calls.
                        wrapperPosition[managerHeader + 4 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 4 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 4 * resultManager + 2] = networkPacket;
                        wrapperPosition[managerHeader + 4 * resultManager + 3] = serviceRequest;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour source over 4-byte destination pixels. Colour comes from bits 16-23, 8-15
        /// and 0-7 of lineList and alpha from bits 24-31, the same split as the Int32[] overloads.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte serviceRequest, requestAgent, transformControl, networkPacket;

            byte socketResponse;

            byte wrapperId = (byte)((lineList >> 16) & 0xff);
            byte messageDispatcher = (byte)((lineList >> 8) & 0xff);
            byte selectionAdapter = (byte)((lineList) & 0xff);

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Reset for each pixel for the same reason as in the Int32[] packed overload:
                    // the mask scaling below overwrites it.
                    socketResponse = (byte)((lineList >> 24) & 0xff);

                    if (rootManager[rootId + resultManager] < 255)
                    {
                        socketResponse = (byte)((socketResponse * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 4 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 4 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 4 * resultManager + 2];
                        serviceRequest = wrapperPosition[managerHeader + 4 * resultManager + 3];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        Int32 messageParameter = requestAgent * socketResponse;
                        Int32 jsonRequest = transformControl * socketResponse;
                        Int32 clientQueue = networkPacket * socketResponse;
                        Int32 responseUtility = wrapperId * serviceRequest;
                        Int32 base64Request = messageDispatcher * serviceRequest;
                        Int32 codecQueue = selectionAdapter * serviceRequest;
                        Int32 transactionSystem = socketResponse * serviceRequest;

                        // wrapperId 0 takes this branch, so the division by wrapperId in the other
                        // branch never sees 0.
                        if (wrapperId == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((wrapperId * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            requestAgent = (byte)(System.Math.Min(socketResponse * (responseUtility + messageParameter - transactionSystem) / wrapperId
                                + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (messageDispatcher == 0 || base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((messageDispatcher * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)(System.Math.Min(socketResponse * (base64Request + jsonRequest - transactionSystem) / messageDispatcher
                                + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        if (selectionAdapter == 0 || codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((selectionAdapter * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)(System.Math.Min(socketResponse * (codecQueue + clientQueue - transactionSystem) / selectionAdapter
                                + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }

                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));
                        wrapperPosition[managerHeader + 4 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 4 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 4 * resultManager + 2] = networkPacket;
                        wrapperPosition[managerHeader + 4 * resultManager + 3] = serviceRequest;
                    }
                }
            }
        }

        /// <summary>
        /// Destination has 3 bytes per pixel at managerHeader + 3*i and no alpha byte, so it is
        /// blended as fully opaque. The source is 4 bytes per pixel with alpha in byte 3. Only
        /// source alpha is scaled by the mask.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            // Stands for the fixed destination alpha of 255, so the same formula as the 4-byte
            // overloads applies with Da = 255.
            byte socketResponse = 0xff;

            byte requestAgent, transformControl, networkPacket, transport, format, storageService;

            byte wrapperInfo;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    transport = lineList[rootManager + 4 * resultManager];
                    format = lineList[rootManager + 4 * resultManager + 1];
                    storageService = lineList[rootManager + 4 * resultManager + 2];
                    wrapperInfo = lineList[rootManager + 4 * resultManager + 3];

                    if (rootId[captionID + resultManager] < 255)
                    {
                        // Only source alpha is scaled; the three colour bytes enter the formula as
                        // read.
                        wrapperInfo = (byte)((wrapperInfo * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    // wrapperInfo is the source alpha here; 0 after masking leaves the three
                    // destination bytes untouched.
                    if (wrapperInfo != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 3 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 3 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 3 * resultManager + 2];

                        // With Da fixed at 255 this is always 0. The Sc*(1-Da) terms below
                        // therefore add nothing, and each result is Dc*(255-Sa), plus the burn
                        // term when it applies, shifted by 8.
                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        Int32 messageParameter = requestAgent * wrapperInfo;
                        Int32 jsonRequest = transformControl * wrapperInfo;
                        Int32 clientQueue = networkPacket * wrapperInfo;
                        Int32 responseUtility = transport * socketResponse;
                        Int32 base64Request = format * socketResponse;
                        Int32 codecQueue = storageService * socketResponse;
                        Int32 transactionSystem = wrapperInfo * socketResponse;

                        // No Sc = 0 check is needed here. With Da = 255, Sc = 0 leaves Dc*Sa on
                        // the left, which is at most 255*Sa = Sa*Da. This branch then always runs,
                        // so the division below never meets a zero transport.
                        if (responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((transport * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            // With Da = 255 this is Sa*(Sc*255 + Dc*Sa - Sa*255)/Sc + Dc*(255 -
                            // Sa) + 255, shifted by 8. For Sc 128, Sa 255, Dc 200 it gives 37084 +
                            // 0 + 255 = 37339, and so 145.
                            requestAgent = (byte)((wrapperInfo * (responseUtility + messageParameter - transactionSystem) / transport
                                + transport * service_request_invert + requestAgent * socket_response_invert + 0xff) >> 8);
                        }

                        if (base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((format * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)((wrapperInfo * (base64Request + jsonRequest - transactionSystem) / format
                                + format * service_request_invert + transformControl * socket_response_invert + 0xff) >> 8);
                        }

                        if (codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((storageService * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)((wrapperInfo * (codecQueue + clientQueue - transactionSystem) / storageService
                                + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff) >> 8);
                        }

                        // Only the three colour bytes are written back; the destination has no
                        // alpha byte to update.
                        wrapperPosition[managerHeader + 3 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 3 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 3 * resultManager + 2] = networkPacket;
                    }
                }
            }
        }
       
        /// <summary>
        /// Packed-colour source over 3-byte opaque destination pixels. Here the mask scales all
        /// four source components, colour as well as alpha.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte socketResponse = 0xff;
            byte requestAgent, transformControl, networkPacket, wrapperInfo;

            byte wrapperId, messageDispatcher, selectionAdapter;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Unpacked inside the loop because the mask scaling below overwrites all four,
                    // and each pixel must start from the unscaled colour.
                    wrapperId = (byte)((lineList >> 16) & 0xff);
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);
                    wrapperInfo = (byte)((lineList >> 24) & 0xff);

                    // Under mask 128, a colour byte of 200 becomes (25600 + 255) >> 8 = 100, and
                    // an alpha of 255 becomes (32640 + 255) >> 8 = 128.
                    if (rootManager[rootId + resultManager] < 255)
                    {
                        wrapperId = (byte)((wrapperId * rootManager[rootId + resultManager] + 0xff) >> 8);
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                        selectionAdapter = (byte)((selectionAdapter * rootManager[rootId + resultManager] + 0xff) >> 8);
                        wrapperInfo = (byte)((wrapperInfo * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 3 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 3 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 3 * resultManager + 2];

                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        Int32 messageParameter = requestAgent * wrapperInfo;
                        Int32 jsonRequest = transformControl * wrapperInfo;
                        Int32 clientQueue = networkPacket * wrapperInfo;
                        Int32 responseUtility = wrapperId * socketResponse;
                        Int32 base64Request = messageDispatcher * socketResponse;
                        Int32 codecQueue = selectionAdapter * socketResponse;
                        Int32 transactionSystem = wrapperInfo * socketResponse;

                        // With Da = 255, wrapperId 0 leaves Dc*Sa <= 255*Sa on the left, so this
                        // branch runs and the division below is never reached with 0. The same
                        // holds for the other two channels.
                        if (responseUtility + messageParameter <= transactionSystem)
                        {
                            requestAgent = (byte)((wrapperId * service_request_invert + requestAgent * socket_response_invert) >> 8);
                        }
                        else
                        {
                            requestAgent = (byte)((wrapperInfo * (responseUtility + messageParameter - transactionSystem) / wrapperId
                                + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff) >> 8);
                        }

                        if (base64Request + jsonRequest <= transactionSystem)
                        {
                            transformControl = (byte)((messageDispatcher * service_request_invert + transformControl * socket_response_invert) >> 8);
                        }
                        else
                        {
                            transformControl = (byte)((wrapperInfo * (base64Request + jsonRequest - transactionSystem) / messageDispatcher
                                + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff) >> 8);
                        }

                        if (codecQueue + clientQueue <= transactionSystem)
                        {
                            networkPacket = (byte)((selectionAdapter * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)((wrapperInfo * (codecQueue + clientQueue - transactionSystem) / selectionAdapter
                                + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff) >> 8);
                        }

                        // Only colour is written, as in the array overload, since the destination
                        // is opaque.
                        wrapperPosition[managerHeader + 3 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 3 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 3 * resultManager + 2] = networkPacket;
                    }
                }
            }
        }

        /// <summary>
        /// Destination has one byte per pixel and is treated as opaque, with alpha 255. The source
        /// has 2 bytes per pixel at rootManager + 2*i: a value in the first byte and an alpha in
        /// the second. Only source alpha is scaled by the mask.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte socketResponse = 0xff, storageService, wrapperInfo, networkPacket;
            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    storageService = lineList[rootManager + 2 * resultManager];
                    wrapperInfo = lineList[rootManager + 2 * resultManager + 1];
                    if (rootId[captionID + resultManager] < 255)
                    {
                        wrapperInfo = (byte)((wrapperInfo * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        // The destination index steps by 1 per pixel while the source index steps
                        // by 2.
                        networkPacket = wrapperPosition[managerHeader + resultManager];
                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        Int32 messageParameter = networkPacket * wrapperInfo;
                        Int32 responseUtility = storageService * socketResponse;
                        Int32 transactionSystem = wrapperInfo * socketResponse;

                        // Burn test with Da = 255. Sc = 0 gives Dc*Sa <= 255*Sa, so this branch
                        // runs and the division by storageService below is never reached with 0.
                        if (responseUtility + messageParameter <= transactionSystem)
                        {
                            networkPacket = (byte)((storageService * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            // Example: value 128 with alpha 255 over 200 gives 255*(32640 + 51000
                            // - 65025)/128 + 0 + 0 + 255 = 37339, and >> 8 makes 145.
                            networkPacket = (byte)((wrapperInfo * (responseUtility + messageParameter - transactionSystem) / storageService
                                 + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff) >> 8);
                        }

                        wrapperPosition[managerHeader + resultManager] = networkPacket;
                    }
                }
            }
        }
        
        /// <summary>
        /// Packed source for a one-byte opaque destination. Alpha comes from bits 8-15 and the
        /// value from bits 0-7 of lineList; bits 16-31 are not read. The mask scales only the
        /// alpha.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte socketResponse = 0xff, networkPacket, messageDispatcher, selectionAdapter;

            for (var resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Unpacked for each pixel because the mask scaling below overwrites
                    // messageDispatcher.
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);
                    if (rootManager[rootId + resultManager] < 255)
                    {
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    // messageDispatcher is the source alpha here, so 0 after masking leaves the
                    // byte as it is.
                    if (messageDispatcher != 0)
                    {
                        networkPacket = wrapperPosition[managerHeader + resultManager];
                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - messageDispatcher);

                        Int32 messageParameter = networkPacket * messageDispatcher;
                        Int32 responseUtility = selectionAdapter * socketResponse;
                        Int32 transactionSystem = messageDispatcher * socketResponse;

                        // Same reasoning as the array overload: with Da = 255 a zero
                        // selectionAdapter always lands in this branch, so the division is never
                        // reached with 0.
                        if (responseUtility + messageParameter <= transactionSystem)
                        {
                            networkPacket = (byte)((selectionAdapter * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)((messageDispatcher * (responseUtility + messageParameter - transactionSystem) / selectionAdapter
                                 + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff) >> 8);
                        }

                        wrapperPosition[managerHeader + resultManager] = networkPacket;
                    }
                }
            }
        }

        /// <summary>
        /// Destination and source are both 2 bytes per pixel, a value then an alpha, at
        /// managerHeader + 2*i and rootManager + 2*i. The destination alpha is read and updated, so
        /// the formula uses the real Da rather than 255. Only source alpha is scaled by the mask.
        /// </summary>
        internal override void DisposeImage(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte serviceRequest, networkPacket, storageService, wrapperInfo;

            for (var resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    // The value is the first byte of each source pair and its alpha the second.
                    storageService = lineList[rootManager + 2 * resultManager];
                    wrapperInfo = lineList[rootManager + 2 * resultManager + 1];
                    if (rootId[captionID + resultManager] < 255)
                    {
                        wrapperInfo = (byte)((wrapperInfo * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        // The destination pair is read in the same value-then-alpha order it is
                        // written back in below.
                        networkPacket = wrapperPosition[managerHeader + 2 * resultManager];
                        serviceRequest = wrapperPosition[managerHeader + 2 * resultManager + 1];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        Int32 messageParameter = networkPacket * wrapperInfo;
                        Int32 responseUtility = storageService * serviceRequest;
                        Int32 transactionSystem = wrapperInfo * serviceRequest;

                        // storageService 0 must take this branch. With Da below 255, Dc*Sa can
                        // exceed Sa*Da, for example Dc 200 with Da 100, and the other branch would
                        // then divide by 0.
                        if (storageService == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            networkPacket = (byte)((storageService * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            // The Min with 0xffff keeps the shifted result within a byte, as in
                            // the 4-byte ShowClient.
                            networkPacket = (byte)(System.Math.Min(wrapperInfo * (responseUtility + messageParameter - transactionSystem) / storageService
                                + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }
                        // Same alpha update as the colour overloads; Sa 128 over Da 128 gives 192.
                        serviceRequest = (byte)(wrapperInfo + serviceRequest - ((wrapperInfo * serviceRequest + 0xff) >> 8));

                        wrapperPosition[managerHeader + 2 * resultManager] = networkPacket;
                        wrapperPosition[managerHeader + 2 * resultManager + 1] = serviceRequest;
                    }
                }
            }
        }

        /// <summary>
        /// Packed source over 2-byte value-and-alpha destination pixels. Alpha comes from bits 8-15
        /// and the value from bits 0-7 of lineList, and only the alpha is scaled by the mask.
        /// </summary>
        internal override void DisposeImage(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte serviceRequest, networkPacket, messageDispatcher, selectionAdapter;

            for (var resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Re-read for each pixel because the mask scaling below overwrites
                    // messageDispatcher.
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);
                    if (rootManager[rootId + resultManager] < 255)
                    {
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (messageDispatcher != 0)
                    {
                        networkPacket = wrapperPosition[managerHeader + 2 * resultManager];
                        serviceRequest = wrapperPosition[managerHeader + 2 * resultManager + 1];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - messageDispatcher);

                        Int32 messageParameter = networkPacket * messageDispatcher;
                        Int32 responseUtility = selectionAdapter * serviceRequest;
                        Int32 transactionSystem = messageDispatcher * serviceRequest;

                        // selectionAdapter 0 is routed here so the division in the other branch
                        // never meets 0. Da can be below 255 in this layout, so the test is
                        // needed.
                        if (selectionAdapter == 0 || responseUtility + messageParameter <= transactionSystem)
                        {
                            networkPacket = (byte)((selectionAdapter * service_request_invert + networkPacket * socket_response_invert) >> 8);
                        }
                        else
                        {
                            networkPacket = (byte)(System.Math.Min(messageDispatcher * (responseUtility + messageParameter - transactionSystem) / selectionAdapter
                                + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff, 0xffff) >> 8);
                        }
                        // messageDispatcher is the masked source alpha here, so the update is Sa +
                        // Da - Sa*Da/255, as above.
                        serviceRequest = (byte)(messageDispatcher + serviceRequest - ((messageDispatcher * serviceRequest + 0xff) >> 8));

                        wrapperPosition[managerHeader + 2 * resultManager] = networkPacket;
                        wrapperPosition[managerHeader + 2 * resultManager + 1] = serviceRequest;
                    }
                }
            }
        }
        
    }
    /// <summary>
    /// Computes darken: each colour channel becomes min(Sc*Da, Dc*Sa) + Sc*(255-Da) + Dc*(255-Sa) +
    /// 255, shifted by 8, with no branches or divisions. Unlike ConfigLayout, every override here
    /// scales all the source components it reads by the mask, colour and alpha alike. DisposeImage
    /// is not overridden, so calling it throws the base NotSupportedException.
    /// </summary>
    internal class VectorResolver : PageInfo
    {
        public VectorResolver() { }

        /// <summary>
        /// Uses the same packed layout and indexing as ConfigLayout's Int32[] overload.
        /// </summary>
        internal override void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte serviceRequest, requestAgent, transformControl, storageService, networkPacket, transport, format, socketResponse;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    socketResponse = (byte)((lineList[rootManager + resultManager] >> 24) & 0xff);

                    transport = (byte)((lineList[rootManager + resultManager] >> 16) & 0xff);
                    format = (byte)((lineList[rootManager + resultManager] >> 8) & 0xff);
                    storageService = (byte)((lineList[rootManager + resultManager]) & 0xff);

                    // All four source components take the same (x*m + 255) >> 8 scaling. Mask 128,
                    // for example, turns colour 200 into 100 and alpha 255 into 128.
                    if (rootId[captionID + resultManager] < 255)
                    {
                        transport = (byte)((transport * rootId[captionID + resultManager] + 0xff) >> 8);
                        format = (byte)((format * rootId[captionID + resultManager] + 0xff) >> 8);
                        storageService = (byte)((storageService * rootId[captionID + resultManager] + 0xff) >> 8);
                        socketResponse = (byte)((socketResponse * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        serviceRequest = (byte)((wrapperPosition[managerHeader + resultManager] >> 24) & 0xff);
                        requestAgent = (byte)((wrapperPosition[managerHeader + resultManager] >> 16) & 0xff);
                        transformControl = (byte)((wrapperPosition[managerHeader + resultManager] >> 8) & 0xff);
                        networkPacket = (byte)((wrapperPosition[managerHeader + resultManager]) & 0xff);

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        // In C#, + binds tighter than >>, so the whole sum is shifted, not just
                        // 0xff. Example: Sc 200, Sa 255 over Dc 100, Da 255 gives min(51000,
                        // 25500) + 0 + 0 + 255 = 25755, and >> 8 makes 100, the darker of the two.
                        requestAgent = (byte)(System.Math.Min(transport * serviceRequest, requestAgent * socketResponse) + transport * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(format * serviceRequest, transformControl * socketResponse) + format * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(storageService * serviceRequest, networkPacket * socketResponse) + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        // Same alpha update as ConfigLayout: Sa + Da - Sa*Da/255, with 128 over
                        // 128 giving 192.
                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));
                        // Repacked with alpha in the top byte, matching the masked reads above.
                        wrapperPosition[managerHeader + resultManager] = (int)((serviceRequest << 24) + (requestAgent << 16) + (transformControl << 8) + networkPacket);
                    }
                }
            }
        }

        /// <summary>
        /// The packed colour is the source for every pixel. All four components are re-read from
        /// lineList for each pixel because the mask scaling below overwrites them.
        /// </summary>
        internal override void ShowClient(Int32[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte serviceRequest, requestAgent, transformControl, networkPacket;

            byte socketResponse;

            byte wrapperId, messageDispatcher, selectionAdapter;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Unpacked inside the loop, not before it, so that each pixel's masking starts
                    // from the unscaled colour.
                    socketResponse = (byte)((lineList >> 24) & 0xff);
                    wrapperId = (byte)((lineList >> 16) & 0xff);
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);

                    if (rootManager[rootId + resultManager] < 255)
                    {
                        wrapperId = (byte)((wrapperId * rootManager[rootId + resultManager] + 0xff) >> 8);
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                        selectionAdapter = (byte)((selectionAdapter * rootManager[rootId + resultManager] + 0xff) >> 8);
                        socketResponse = (byte)((socketResponse * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        serviceRequest = (byte)((wrapperPosition[managerHeader + resultManager] >> 24) & 0xff);
                        requestAgent = (byte)((wrapperPosition[managerHeader + resultManager] >> 16) & 0xff);
                        transformControl = (byte)((wrapperPosition[managerHeader + resultManager] >> 8) & 0xff);
                        networkPacket = (byte)((wrapperPosition[managerHeader + resultManager]) & 0xff);

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        requestAgent = (byte)(System.Math.Min(wrapperId * serviceRequest, requestAgent * socketResponse) + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(messageDispatcher * serviceRequest, transformControl * socketResponse) + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(selectionAdapter * serviceRequest, networkPacket * socketResponse) + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));
                        wrapperPosition[managerHeader + resultManager] = (int)((serviceRequest << 24) + (requestAgent << 16) + (transformControl << 8) + networkPacket);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same 4-byte layout as ConfigLayout, with colour in bytes 0-2 and alpha in byte
        /// 3, but all four source bytes are scaled by the mask.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte serviceRequest, requestAgent, transformControl, storageService, networkPacket, transport, format, socketResponse;


            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    transport = lineList[rootManager + 4 * resultManager];
                    format = lineList[rootManager + 4 * resultManager + 1];
                    storageService = lineList[rootManager + 4 * resultManager + 2];
                    socketResponse = lineList[rootManager + 4 * resultManager + 3];

                    if (rootId[captionID + resultManager] < 255)
                    {
                        transport = (byte)((transport * rootId[captionID + resultManager] + 0xff) >> 8);
                        format = (byte)((format * rootId[captionID + resultManager] + 0xff) >> 8);
                        storageService = (byte)((storageService * rootId[captionID + resultManager] + 0xff) >> 8);
                        socketResponse = (byte)((socketResponse * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 4 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 4 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 4 * resultManager + 2];
                        serviceRequest = wrapperPosition[managerHeader + 4 * resultManager + 3];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        // Uses the same min-plus-terms sum as the packed overload, shifted as a
                        // whole because + binds tighter than >>.
                        requestAgent = (byte)(System.Math.Min(transport * serviceRequest, requestAgent * socketResponse) + transport * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(format * serviceRequest, transformControl * socketResponse) + format * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(storageService * serviceRequest, networkPacket * socketResponse) + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));

                        wrapperPosition[managerHeader + 4 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 4 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 4 * resultManager + 2] = networkPacket;
                        wrapperPosition[managerHeader + 4 * resultManager + 3] = serviceRequest;
                    }
                }
            }
        }

        /// <summary>
        /// Packed-colour source over 4-byte destination pixels, with all four unpacked components
        /// scaled by the mask for each pixel.
        /// </summary>
        internal override void ShowClient(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte serviceRequest, requestAgent, transformControl, networkPacket;

            byte socketResponse;

            byte wrapperId, messageDispatcher, selectionAdapter;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Re-read for each pixel because the scaling below overwrites these locals.
                    socketResponse = (byte)((lineList >> 24) & 0xff);
                    wrapperId = (byte)((lineList >> 16) & 0xff);
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);

                    if (rootManager[rootId + resultManager] < 255)
                    {
                        wrapperId = (byte)((wrapperId * rootManager[rootId + resultManager] + 0xff) >> 8);
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                        selectionAdapter = (byte)((selectionAdapter * rootManager[rootId + resultManager] + 0xff) >> 8);
                        socketResponse = (byte)((socketResponse * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (socketResponse != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 4 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 4 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 4 * resultManager + 2];
                        serviceRequest = wrapperPosition[managerHeader + 4 * resultManager + 3];

                        byte service_request_invert = (byte)(0xff - serviceRequest);
                        byte socket_response_invert = (byte)(0xff - socketResponse);

                        requestAgent = (byte)(System.Math.Min(wrapperId * serviceRequest, requestAgent * socketResponse) + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(messageDispatcher * serviceRequest, transformControl * socketResponse) + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(selectionAdapter * serviceRequest, networkPacket * socketResponse) + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        serviceRequest = (byte)(socketResponse + serviceRequest - ((socketResponse * serviceRequest + 0xff) >> 8));

                        wrapperPosition[managerHeader + 4 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 4 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 4 * resultManager + 2] = networkPacket;
                        wrapperPosition[managerHeader + 4 * resultManager + 3] = serviceRequest;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has 3 bytes per pixel and is opaque. socketResponse, fixed at 255,
        /// stands for its alpha, so service_request_invert is 0. Each channel then reduces to
        /// min(Sc*255, Dc*Sa) + Dc*(255-Sa) + 255, shifted by 8.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte requestAgent, transformControl, networkPacket, transport, format, storageService;

            byte socketResponse = 0xff;

            byte wrapperInfo;
            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    transport = lineList[rootManager + 4 * resultManager];
                    format = lineList[rootManager + 4 * resultManager + 1];
                    storageService = lineList[rootManager + 4 * resultManager + 2];
                    // The source stays 4 bytes per pixel even though the destination has 3, so the
                    // two indexes step by 4 and 3.
                    wrapperInfo = lineList[rootManager + 4 * resultManager + 3];

                    if (rootId[captionID + resultManager] < 255)
                    {
                        transport = (byte)((transport * rootId[captionID + resultManager] + 0xff) >> 8);
                        format = (byte)((format * rootId[captionID + resultManager] + 0xff) >> 8);
                        storageService = (byte)((storageService * rootId[captionID + resultManager] + 0xff) >> 8);
                        wrapperInfo = (byte)((wrapperInfo * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 3 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 3 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 3 * resultManager + 2];

                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        // Example: Sc 200 with Sa 128 over Dc 100 gives min(51000, 12800) + 0 +
                        // 100*127 + 255 = 25755, and so 100.
                        requestAgent = (byte)(System.Math.Min(transport * socketResponse, requestAgent * wrapperInfo) + transport * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(format * socketResponse, transformControl * wrapperInfo) + format * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(storageService * socketResponse, networkPacket * wrapperInfo) + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        wrapperPosition[managerHeader + 3 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 3 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 3 * resultManager + 2] = networkPacket;
                    }
                }
            }
        }

        /// <summary>
        /// Packed colour over 3-byte opaque pixels. All four components are re-read for each pixel
        /// because the mask scaling overwrites them.
        /// </summary>
        internal override void ReplaceAddin(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte socketResponse = 0xff;
            byte requestAgent, transformControl, networkPacket, wrapperInfo;

            byte wrapperId, messageDispatcher, selectionAdapter;

            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Alpha is taken from bits 24-31 and used as Sa below; 0 after masking skips
                    // the pixel.
                    wrapperInfo = (byte)((lineList >> 24) & 0xff);
                    wrapperId = (byte)((lineList >> 16) & 0xff);
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);

                    if (rootManager[rootId + resultManager] < 255)
                    {
                        wrapperId = (byte)((wrapperId * rootManager[rootId + resultManager] + 0xff) >> 8);
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                        selectionAdapter = (byte)((selectionAdapter * rootManager[rootId + resultManager] + 0xff) >> 8);
                        wrapperInfo = (byte)((wrapperInfo * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        requestAgent = wrapperPosition[managerHeader + 3 * resultManager];
                        transformControl = wrapperPosition[managerHeader + 3 * resultManager + 1];
                        networkPacket = wrapperPosition[managerHeader + 3 * resultManager + 2];

                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        requestAgent = (byte)(System.Math.Min(wrapperId * socketResponse, requestAgent * wrapperInfo) + wrapperId * service_request_invert + requestAgent * socket_response_invert + 0xff >> 8);
                        transformControl = (byte)(System.Math.Min(messageDispatcher * socketResponse, transformControl * wrapperInfo) + messageDispatcher * service_request_invert + transformControl * socket_response_invert + 0xff >> 8);
                        networkPacket = (byte)(System.Math.Min(selectionAdapter * socketResponse, networkPacket * wrapperInfo) + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        wrapperPosition[managerHeader + 3 * resultManager] = requestAgent;
                        wrapperPosition[managerHeader + 3 * resultManager + 1] = transformControl;
                        wrapperPosition[managerHeader + 3 * resultManager + 2] = networkPacket;
                    }
                }
            }
        }

        /// <summary>
        /// The destination has one byte per pixel and is opaque. The source has 2 bytes per pixel,
        /// a value then an alpha, at rootManager + 2*i.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, byte[] lineList, Int32 rootManager, byte[] rootId, Int32 captionID)
        {
            byte storageService, wrapperInfo, networkPacket;

            byte socketResponse = 0xff;
            for (Int32 resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootId[captionID + resultManager] != 0)
                {
                    storageService = lineList[rootManager + 2 * resultManager];
                    wrapperInfo = lineList[rootManager + 2 * resultManager + 1];
                    if (rootId[captionID + resultManager] < 255)
                    {
                        storageService = (byte)((storageService * rootId[captionID + resultManager] + 0xff) >> 8);
                        wrapperInfo = (byte)((wrapperInfo * rootId[captionID + resultManager] + 0xff) >> 8);
                    }
                    if (wrapperInfo != 0)
                    {
                        // The destination index steps by 1 per pixel while the source steps by 2.
                        networkPacket = wrapperPosition[managerHeader + resultManager];
                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - wrapperInfo);

                        // The source grey and alpha were both scaled by the mask above.
                        networkPacket = (byte)(System.Math.Min(storageService * socketResponse, networkPacket * wrapperInfo) + storageService * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        wrapperPosition[managerHeader + resultManager] = networkPacket;
                    }
                }
            }
        }

        /// <summary>
        /// Packed source with alpha in bits 8-15 and the value in bits 0-7; bits 16-31 are not
        /// read. Both are scaled by the mask, unlike ConfigLayout's version, which scales only the
        /// alpha.
        /// </summary>
        internal override void QuoteComponent(byte[] wrapperPosition, Int32 managerHeader, Int32 nodeAvailable, Int32 lineList, byte[] rootManager, Int32 rootId)
        {
            byte socketResponse = 0xff;

            byte networkPacket, messageDispatcher, selectionAdapter;

            for (var resultManager = 0; resultManager < nodeAvailable; resultManager++)
            {
                if (rootManager[rootId + resultManager] != 0)
                {
                    // Unpacked for each pixel because the scaling below overwrites both locals.
                    messageDispatcher = (byte)((lineList >> 8) & 0xff);
                    selectionAdapter = (byte)((lineList) & 0xff);
                    if (rootManager[rootId + resultManager] < 255)
                    {
                        selectionAdapter = (byte)((selectionAdapter * rootManager[rootId + resultManager] + 0xff) >> 8);
                        messageDispatcher = (byte)((messageDispatcher * rootManager[rootId + resultManager] + 0xff) >> 8);
                    }
                    if (messageDispatcher != 0)
                    {
                        networkPacket = wrapperPosition[managerHeader + resultManager];
                        byte service_request_invert = (byte)(0xff - socketResponse);
                        byte socket_response_invert = (byte)(0xff - messageDispatcher);

                        // Because service_request_invert is 0, this reduces to min(value*255,
                        // Dc*Sa) + Dc*(255-Sa) + 255, shifted by 8. For value 200, Sa 128 over Dc
                        // 100 it gives 100.
                        networkPacket = (byte)(System.Math.Min(selectionAdapter * socketResponse, networkPacket * messageDispatcher) + selectionAdapter * service_request_invert + networkPacket * socket_response_invert + 0xff >> 8);

                        wrapperPosition[managerHeader + resultManager] = networkPacket;
                    }
                }
            }
        }

    }
}
