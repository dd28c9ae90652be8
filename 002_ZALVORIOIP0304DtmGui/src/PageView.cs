/*
 * Code behind the XAML views: each view loads its XAML, and a page view tells its page view model
 * when it is shown and hidden, which loads the page's values and starts or stops cyclic reads.
 */
namespace ZALVORIO.IP0304.Dtm.Gui
{
using System.Windows.Controls;
using MmSoftware.DtmManager.Gui.ViewModel;

public class PageView : UserControl
{
	public PageView()
	{
		this.Loaded += (sender, e) => ((PageViewModel)this.DataContext).PageControlLoaded();
		this.Unloaded += (sender, e) => ((PageViewModel)this.DataContext).PageControlUnloaded();
	}
}
}

namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi
{
public partial class OfflineParameterUi
{
	public OfflineParameterUi()
	{
		this.InitializeComponent();
	}
}
}

namespace ZALVORIO.IP0304.Dtm.Gui.OfflineUi.Pages
{
public partial class OfflinePage1
{
	public OfflinePage1()
	{
		this.InitializeComponent();
	}
}

public partial class OfflinePageParametrs
{
	public OfflinePageParametrs()
	{
		this.InitializeComponent();
	}
}

public partial class OfflinePageOutputSignal
{
	public OfflinePageOutputSignal()
	{
		this.InitializeComponent();
	}
}
}
