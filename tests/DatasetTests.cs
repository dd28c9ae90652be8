/*
 * Tests of datasets loaded without a device: the offline defaults, the rules that follow a change
 * of probe type or units, and label translation. Get and Set reach any property of a parameter by
 * its id, with the value property as default. The constants name the other property ids the
 * assertions use.
 */
using System.Globalization;
using MmSoftware.DtmManager.Globalization;
using MmSoftware.DtmManager.Parameter;
using Xunit;

namespace ZALVORIO.IP0304.Dtm.Tests
{
    public class DatasetTests
    {
        /// <summary>
        /// Unit selects the CaptionId property, whose token the units test translates to the unit
        /// text.
        /// </summary>
        private const ushort Unit = (ushort)ParameterPropertyIds.CaptionId;
        private const ushort Value = (ushort)ParameterPropertyIds.ValueId;
        private const ushort Maximum = (ushort)ParameterPropertyIds.MaximumValueId;
        private const ushort Minimum = (ushort)ParameterPropertyIds.MinimumValueId;

        private static object Get(ParameterModelCore dataset, string id, ushort propertyId = Value)
        {
            return dataset.ParameterAccess.GetParameter(id).GetProperty(propertyId);
        }

        private static void Set(ParameterModelCore dataset, string id, object value, ushort propertyId = Value)
        {
            dataset.ParameterAccess.GetParameter(id).SetProperty(propertyId, value);
        }

        [Fact]
        public void OfflineDatasetHoldsTheDefaultsOfTheFile()
        {
            // Load with no device still yields both datasets. Offline values come from the file's
            // defaults, and this includes property limits such as a maximum.
            var offline = TestFrame.Load().OfflineDataset;

            Assert.Equal("*ZALVORIO*", Get(offline, "tag"));
            Assert.Equal(-200f, Get(offline, "pv_lrv"));
            Assert.Equal(600f, Get(offline, "pv_urv"));
            Assert.Equal(12, Get(offline, "probe_type"));
            Assert.Equal(1, Get(offline, "loop_alarm_code"));
            Assert.Equal(3.8f, Get(offline, "iout_alarm_low_value", Maximum));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void NewProbeTypeSetsUnitsSensorLimitsAndRange(bool online)
        {
            var model = TestFrame.Load();
            ParameterModelCore dataset = online ? model.OnlineDataset : model.OfflineDataset;

            // Setting probe_type alone changes the units, both sensor limits and both range
            // values. It also makes the lower sensor limit the minimum of pv_urv and the upper
            // sensor limit the maximum of pv_lrv.
            Set(dataset, "probe_type", -119);

            Assert.Equal(32, Get(dataset, "pv_units"));
            Assert.Equal(-50f, Get(dataset, "pv_lsl"));
            Assert.Equal(1300f, Get(dataset, "pv_usl"));
            Assert.Equal(-50f, Get(dataset, "pv_lrv"));
            Assert.Equal(1300f, Get(dataset, "pv_urv"));
            Assert.Equal(-50f, Get(dataset, "pv_urv", Minimum));
            Assert.Equal(1300f, Get(dataset, "pv_lrv", Maximum));
            // pv_minimum_span is asserted only for the online dataset.
            if (online)
            {
                Assert.Equal(50f, Get(dataset, "pv_minimum_span"));
            }
        }

        [Theory]
        [InlineData(false, new[] { "pv_lrv", "pv_urv" })]
        [InlineData(true, new[] { "pv_lrv", "pv_urv", "pv", "pv_lsl", "pv_usl", "pv_minimum_span" })]
        public void NewUnitsBecomeTheUnitOfTheRangeValues(bool online, string[] ids)
        {
            var model = TestFrame.Load();
            ParameterModelCore dataset = online ? model.OnlineDataset : model.OfflineDataset;
            // The culture is set before the change so the translations compare with English text.
            model.CurrentCulture = CultureInfo.GetCultureInfo("en");

            Set(dataset, "pv_units", 36);

            // With units 36, every listed caption translates to "mV". Offline this covers only the
            // two range values; online it also covers pv, the sensor limits and the minimum span.
            Assert.All(ids, id => Assert.Equal("mV", model.ResourceProvider.TranslateToken((TextToken)Get(dataset, id, Unit))));
            Assert.Equal("°C", model.ResourceProvider.TranslateToken(TextToken.C("°C")));
        }

        [Fact]
        public void LabelsComeFromTheTextResources()
        {
            var model = TestFrame.Load();
            var label = (TextToken)Get(model.OfflineDataset, "pv_lrv", (ushort)ParameterPropertyIds.LabelId);

            // The token was read before the culture changed. TranslateToken uses CurrentCulture at
            // the time of the call, so the label still comes out in English.
            model.CurrentCulture = CultureInfo.GetCultureInfo("en");
            Assert.Equal("Lower range value", model.ResourceProvider.TranslateToken(label));
        }
    }
}
