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

        public static readonly Guid HartBasicFskProtocolId = new Guid("036d1498-387b-11d4-86e1-00e0987270b9");
    }
}
