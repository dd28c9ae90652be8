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
public partial class OfflinePageInformation
{
	public OfflinePageInformation()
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

namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi
{
public partial class OnlineParameterUi
{
	public OnlineParameterUi()
	{
		this.InitializeComponent();
	}
}
}

namespace ZALVORIO.IP0304.Dtm.Gui.OnlineUi.Pages
{
public partial class OnlinePageStatus
{
	public OnlinePageStatus()
	{
		this.InitializeComponent();
	}
}

public partial class OnlinePageParametrs
{
	public OnlinePageParametrs()
	{
		this.InitializeComponent();
	}
}

public partial class OnlinePageOutputSignal
{
	public OnlinePageOutputSignal()
	{
		this.InitializeComponent();
	}
}
}
