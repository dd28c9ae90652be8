namespace ZALVORIO.IP0304.Dtm.Shared
{
    using System;
    using MmSoftware.DtmManager.Gui;

    [ExecutableFunctionIdConstants]
    public class Constants
    {
        [ExecutableFunctionId]
        public const int OfflineParameterUiFunctionId = 5;

        [ExecutableFunctionId]
        public const int OnlineParameterUiFunctionId = 6;

        public const Int32 Hart6 = 6;

        /// <summary>Manufacturer id: byte 1 of the command 0 answer.</summary>
        public const byte HmID = 0x60;

        /// <summary>Device type: byte 2 of the command 0 answer.</summary>
        public const byte DeviceTypeCode = 0x34;

        public static readonly Guid HartBasicFskProtocolId = new Guid("036d1498-387b-11d4-86e1-00e0987270b9");
    }
}
