using System.Reflection;
using Fdt.Frame;
using MmSoftware.DtmManager.Gui;
using MmSoftware.DtmManager.FdtIntegration;
using ZALVORIO.IP0304.Dtm;
using ZALVORIO.IP0304.Dtm.Shared;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    /// <summary>The frame's part in the tests: a channel with device stand-ins, and the DTM loaded on it.</summary>
    internal static class TestFrame
    {
        public static HartDevice Device(byte pollingAddress = 0)
        {
            var device = new HartDevice(pollingAddress);
            device.Data[0][1] = Constants.HmID;
            device.Data[0][2] = Constants.DeviceTypeCode;
            new byte[] { 31, 8, 116 }.CopyTo(device.Data[13], 18); // date 2016-08-31
            return device;
        }

        public static FrameApplication Frame(params HartDevice[] devices)
        {
            return new FrameApplication(new HartChannel(devices));
        }

        public static DeviceModelBase Load(FrameApplication frame)
        {
            return frame.LoadDtm(typeof(DeviceModel).Assembly).DeviceModel;
        }

        /// <summary>The view model of an open UI function, as its WPF control would get it.</summary>
        public static T ViewModel<T>(UiFunctionBase uiFunction)
        {
            return (T)uiFunction.GetType().GetField("_viewModel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(uiFunction);
        }

        public static DeviceModelBase Load(params HartDevice[] devices)
        {
            return Load(Frame(devices));
        }
    }
}
