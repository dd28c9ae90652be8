/*
 * Offline view model for the parameter screen: it builds the page tree, supplies localized text
 * from the GUI's ResX resources, sets its data source to the offline GUI and offers English and
 * Russian as display languages. Information and Configuration sit at the top of the tree, with
 * Parametrs and Output signal under Configuration. At initialization the language that matches the
 * current culture, or its parent, is chosen, with English as the fallback.
 */
namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi
{
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Fdt;
using Fdt.Dtm.CommonComponent.Contract;
using Fdt.Dtm.Ui;
using MmSoftware.DtmManager.Globalization;
using MmSoftware.DtmManager.Gui;
using MmSoftware.DtmManager.Gui.ViewModel;
using MmSoftware.DtmManager.ParameterExposure;
using ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages;

public class OfflineParameterUiViewModel : DtmUiViewModel
{
	#region Fields
	private LanguageSelection _selectedLanguage;
	#endregion

	public PageSelectorViewModel PageSelectorViewModel
	{
		get
		{
			// Typed view of the base PageSelector, used below to add the nodes to the tree.
			return (PageSelectorViewModel)this.PageSelector;
		}
	}

	public OfflineParameterUiViewModel(IUiFunctionState uiFunctionState)
				: base(uiFunctionState, OperationMode.Offline)
	{  }

	/// <summary>Must be overridden to create a root PageSelectorItemViewModel.</summary>
	protected override void CreatePageViewModels()
	{
		PageSelectorItemViewModel rootNode = new PageSelectorItemViewModel(this.GuiT("Pages"), "Pages", this)
			{
				IsSelected = false,
				IsExpanded = true
			};
		// Display text goes through GuiT for translation and the second argument is the node ID;
		// Information starts selected.
		PageSelectorItemViewModel information = new PageSelectorItemViewModel(this.GuiT("Information"), "Page1",
			typeof(OfflinePageInformation), new OfflinePageInformationViewModel(), this) { IsSelected = true };
		PageSelectorItemViewModel configuration = new PageSelectorItemViewModel(this.GuiT("Configuration"), "Configuration",
			typeof(OfflinePageParametrs), new OfflinePageParametrsViewModel(), this) 
			{
				IsSelected = false,
				IsExpanded = true
			};
		// Configuration and its Parametrs child both show OfflinePageParametrs, each with its own
		// view model instance.
		PageSelectorItemViewModel parametrs = new PageSelectorItemViewModel(this.GuiT("Parametrs"), "Parametrs",
			typeof(OfflinePageParametrs), new OfflinePageParametrsViewModel(), this) { IsSelected = false };
		PageSelectorItemViewModel outputSignal = new PageSelectorItemViewModel(this.GuiT("OutputSignal"), "Output signal",
			typeof(OfflinePageOutputSignal), new OfflinePageOutputSignalViewModel(), this) { IsSelected = false };

		// Assemble the page tree.
		PageSelectorViewModel.AddNode(information, null);
		PageSelectorViewModel.AddNode(configuration, null);
		// Nodes added with a null parent are top level; passing configuration.Id nests the node under
		// Configuration.
		PageSelectorViewModel.AddNode(parametrs, configuration.Id);
		PageSelectorViewModel.AddNode(outputSignal, configuration.Id);
		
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
		SetFdtDataSource(Fdt.Dtm.Ui.DataSource.OfflineGui);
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
		// Matches the exact culture or its parent. With current culture ru-RU, neither en nor ru
		// equals ru-RU, but the parent ru matches, so Russian is chosen; de-DE matches nothing and
		// falls back to English at index 0.
		LanguageSelection selectedLanguage = languageSelectionList.FirstOrDefault(item => item.Culture.Equals(this.CurrentCulture) || item.Culture.Equals(this.CurrentCulture.Parent));

		if (selectedLanguage != null)
		{
			this.SelectedLanguage = selectedLanguage;
		}
		else
		{
			this.SelectedLanguage = languageSelectionList[0];
		}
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
			// SetCulture runs on every assignment, even when the same language is set again.
			this.SetCulture(this._selectedLanguage.Culture);
		}
	}
}
}
