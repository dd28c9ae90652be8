/*
 * Builds the current-output page's controls: two combo boxes for output type and loop alarm code,
 * and two floating-point text boxes for the low and high alarm values, each keyed by a string id.
 * Typed properties fetch those controls back by the same id, so an id changed in one place must
 * change in both. Values are pulled from DataSource.DtmObjectModel when the page control loads and
 * again for each OfflineDataUpdateMessage in an event batch.
 */
using MmSoftware.DtmManager.Gui.ViewModel;
using System.Windows.Controls;
using System.Windows;
using MmSoftware.DtmManager.DtmUiMessages;
using Fdt;
using Fdt.Dtm;
using Fdt.Dtm.CommonComponent;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages
{
    public class OfflinePageOutputSignalViewModel : PageViewModel
    {
        protected override void CustomInitialize()
        {
            this.RefreshPageSummaryState();
        }

        public override void PageControlLoaded()
        {
            base.PageControlLoaded();
            // The base load handling runs first, and only after it returns are the controls filled
            // from the object model.
            this.RefreshControlData(DataSource.DtmObjectModel);
        }

        protected override void CreateControlData()
        {
            this.ControlData.Add(new ComboBoxControlViewModel("iout_type"));
            this.ControlData.Add(new ComboBoxControlViewModel("loop_alarm_code"));
            this.ControlData.Add(new TextBoxControlViewModel("iout_alarm_low_value", TextBoxType.FloatingPoint));
            this.ControlData.Add(new TextBoxControlViewModel("iout_alarm_high_value", TextBoxType.FloatingPoint));
        }

        public ComboBoxControlViewModel iout_type
        {
            get { return GetControlById<ComboBoxControlViewModel>("iout_type"); }
        }
        public ComboBoxControlViewModel loop_alarm_code
        {
            get { return GetControlById<ComboBoxControlViewModel>("loop_alarm_code"); }
        }
        public TextBoxControlViewModel iout_alarm_low_value
        {
            get { return GetControlById<TextBoxControlViewModel>("iout_alarm_low_value"); }
        }
        public TextBoxControlViewModel iout_alarm_high_value
        {
            get { return GetControlById<TextBoxControlViewModel>("iout_alarm_high_value"); }
        }

        protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
        {
            base.HandleDtmSpecificEvent(eventMessages);

            // Messages of other types are skipped, and each OfflineDataUpdateMessage in one batch
            // triggers its own refresh. A batch holding two such messages reloads the page twice,
            // and an empty batch reloads nothing.
            foreach (var customMessage in eventMessages)
            {
                if (customMessage is OfflineDataUpdateMessage)
                {
                    RefreshControlData(DataSource.DtmObjectModel);
                }
            }
        }
    }
}
