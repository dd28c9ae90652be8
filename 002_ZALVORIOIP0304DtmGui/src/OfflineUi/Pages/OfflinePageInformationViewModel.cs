/*
 * Builds the identification page: ASCII text boxes for tag, descriptor, date, message and long
 * tag, and a numeric text box for the final assembly number, each registered under a string id.
 * Public properties fetch the controls back by id. The page reloads them from
 * DataSource.DtmObjectModel when its control loads and for every OfflineDataUpdateMessage in an
 * incoming event batch.
 */
using MmSoftware.DtmManager.Gui.ViewModel;
using System.Text;
using System.Windows.Controls;
using System.Windows;
using MmSoftware.DtmManager.DtmUiMessages;
using Fdt;
using Fdt.Dtm;
using MmSoftware.DtmManager.ParameterExposure;

namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages
{
    public class OfflinePageInformationViewModel : PageViewModel
    {
        protected override void CreateControlData()
        {
            this.ControlData.Add(new TextBoxControlViewModel("tag", TextBoxType.Ascii));
            this.ControlData.Add(new TextBoxControlViewModel("descriptor", TextBoxType.Ascii));
            this.ControlData.Add(new TextBoxControlViewModel("date", TextBoxType.Ascii));
            this.ControlData.Add(new TextBoxControlViewModel("message", TextBoxType.Ascii));
            this.ControlData.Add(new TextBoxControlViewModel("long_tag", TextBoxType.Ascii));
            // The assembly number uses the Numeric text box type, not the FloatingPoint type used
            // on the range and output pages.
            this.ControlData.Add(new TextBoxControlViewModel("final_assembly_number", TextBoxType.Numeric));
        }

        protected override void CustomInitialize()
        {
            this.RefreshPageSummaryState();
        }

        public override void PageControlLoaded()
        {
            base.PageControlLoaded();
            this.RefreshControlData(DataSource.DtmObjectModel);
        }
        public TextBoxControlViewModel tag
        {
            get { return GetControlById<TextBoxControlViewModel>("tag"); }
        }
        public TextBoxControlViewModel descriptor
        {
            get { return GetControlById<TextBoxControlViewModel>("descriptor"); }
        }
        public TextBoxControlViewModel date
        {
            get { return GetControlById<TextBoxControlViewModel>("date"); }
        }
        /// <summary>
        /// The property name differs from its id: it returns the control registered as "message",
        /// so that string must stay identical to the one in CreateControlData.
        /// </summary>
        public TextBoxControlViewModel Notes
        {
            get { return GetControlById<TextBoxControlViewModel>("message"); }
        }
        public TextBoxControlViewModel long_tag
        {
            get { return GetControlById<TextBoxControlViewModel>("long_tag"); }
        }
        public TextBoxControlViewModel final_assembly_number
        {
            get { return GetControlById<TextBoxControlViewModel>("final_assembly_number"); }
        }

        protected override void HandleDtmSpecificEvent(FdtList<DtmEventMessage> eventMessages)
        {
            base.HandleDtmSpecificEvent(eventMessages);

            foreach (var customMessage in eventMessages)
            {
                // Only OfflineDataUpdateMessage instances cause a refresh, and each one found
                // reloads all controls from the object model.
                if (customMessage is OfflineDataUpdateMessage)
                {
                    RefreshControlData(DataSource.DtmObjectModel);
                }
            }
        }


    }
}
