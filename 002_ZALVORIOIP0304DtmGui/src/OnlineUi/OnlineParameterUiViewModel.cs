/*
 * Online view model for the parameter screen: it builds the page tree, supplies localized text
 * from the GUI's ResX resources, sets its data source to the online GUI and offers English and
 * Russian as display languages. Status, Parametrs and Output signal sit at the top of the tree, with
 * Status selected. At initialization the language that matches the current culture, or its parent,
 * is chosen, with English as the fallback.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi
{
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fdt.Dtm.CommonComponent.Contract;
using MmSoftware.DtmManager.Globalization;
using MmSoftware.DtmManager.Gui;
using MmSoftware.DtmManager.Gui.ViewModel;
using ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages;

public class OnlineParameterUiViewModel : DtmUiViewModel
{
	#region Fields
	private LanguageSelection _selectedLanguage;
	#endregion

	public PageSelectorViewModel PageSelectorViewModel
	{
		get
		{
			return (PageSelectorViewModel)this.PageSelector;
		}
	}

	public OnlineParameterUiViewModel(IUiFunctionState uiFunctionState)
				: base(uiFunctionState, OperationMode.Online)
	{  }

	/// <summary>Must be overridden to create the PageSelectorItemViewModels.</summary>
	protected override void CreatePageViewModels()
	{
		PageSelectorItemViewModel status = new PageSelectorItemViewModel(this.GuiT("Status"), "Status",
			typeof(OnlinePageStatus), new OnlinePageStatusViewModel(), this) { IsSelected = true };
		PageSelectorItemViewModel parametrs = new PageSelectorItemViewModel(this.GuiT("Parametrs"), "Parametrs",
			typeof(OnlinePageParametrs), new OnlinePageParametrsViewModel(), this) { IsSelected = false };
		PageSelectorItemViewModel outputSignal = new PageSelectorItemViewModel(this.GuiT("OutputSignal"), "Output signal",
			typeof(OnlinePageOutputSignal), new OnlinePageOutputSignalViewModel(), this) { IsSelected = false };

		PageSelectorViewModel.AddNode(status, null);
		PageSelectorViewModel.AddNode(parametrs, null);
		PageSelectorViewModel.AddNode(outputSignal, null);
	}

	protected override void CreateResourceTranslators()
	{
		// Create the resource translator to provide GUI localisation
		ResXResourceTranslator translator
			= new ResXResourceTranslator(string.Empty, typeof(ZALVORIO.IP0304.Dtm.Gui.Resources.TextResources));
		this.AddResourceTranslator(translator);
	}

	protected override void InitializeFdtDataSource()
	{
		SetFdtDataSource(Fdt.Dtm.Ui.DataSource.OnlineGui);
	}

	protected override void CustomInitialize()
	{
		List<LanguageSelection> languageSelectionList 
			= new List<LanguageSelection>
				{
					new LanguageSelection(new CultureInfo("en")),
					new LanguageSelection(new CultureInfo("ru"))
				};
		this.LanguageSelections = new ReadOnlyCollection<LanguageSelection>(languageSelectionList);
		LanguageSelection selectedLanguage = languageSelectionList.FirstOrDefault(item => item.Culture.Equals(this.CurrentCulture) || item.Culture.Equals(this.CurrentCulture.Parent));
		this.SelectedLanguage = selectedLanguage ?? languageSelectionList[0];
	}

	public ReadOnlyCollection<LanguageSelection> LanguageSelections { get; private set; }

	public LanguageSelection SelectedLanguage
	{
		get
		{
			return this._selectedLanguage;
		}

		set
		{
			this.SetProperty(ref this._selectedLanguage, value);
			this.SetCulture(this._selectedLanguage.Culture);
		}
	}
}
}
