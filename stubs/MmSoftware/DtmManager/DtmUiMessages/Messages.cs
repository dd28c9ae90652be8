// Stand-in for the DTM framework's UI messages (MmSoftware.DtmManager.DtmUiMessages): what a DTM and
// its UI functions tell each other, written from their calls.
namespace MmSoftware.DtmManager.DtmUiMessages
{
    using Fdt.Dtm;

    /// <summary>The offline data changed (upload, download): pages reload their values.</summary>
    public class OfflineDataUpdateMessage : DtmEventMessage
    {
    }
}
