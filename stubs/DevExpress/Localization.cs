// Stand-in for the outside DevExpress libraries (not the libraries themselves), written from this project's callers.
// The localizer bases of the suites: each suite's Active localizer answers its texts; an id nobody
// translates reads as its own name.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraBars.Customization;
using DevExpress.XtraEditors;

namespace DevExpress.Utils {
	public class LocalizerBase<TSelf, TId> where TSelf : LocalizerBase<TSelf, TId>, new() {
		static TSelf active;
		public static TSelf Active { get => active ??= new TSelf(); set => active = value; }
		public static string GetString(TId id) => Active.GetLocalizedString(id);
		/// <summary>
		/// Every id reads as its enum name unless a subclass overrides this. The DevExpress
		/// localizers return built-in English texts.
		/// </summary>
		public virtual string GetLocalizedString(TId id) => id.ToString();
	}
}
namespace DevExpress.XtraPrinting.Localization { public class PreviewLocalizer : Utils.LocalizerBase<PreviewLocalizer, PreviewStringId> { } }
namespace DevExpress.XtraReports.Localization { public class ReportLocalizer : Utils.LocalizerBase<ReportLocalizer, ReportStringId> { } }
namespace DevExpress.XtraCharts.Localization { public class ChartLocalizer : Utils.LocalizerBase<ChartLocalizer, ChartStringId> { } }
namespace DevExpress.XtraEditors.Controls { public class Localizer : Utils.LocalizerBase<Localizer, StringId> { } }
namespace DevExpress.XtraNavBar { public class NavBarLocalizer : Utils.LocalizerBase<NavBarLocalizer, NavBarStringId> { } }
namespace DevExpress.XtraScheduler.Localization { public class SchedulerLocalizer : Utils.LocalizerBase<SchedulerLocalizer, SchedulerStringId> { } }
namespace DevExpress.XtraBars.Localization {
	public class BarLocalizer : Utils.LocalizerBase<BarLocalizer, BarString> {
		protected virtual CustomizationControl CreateCustomizationControl() => new CustomizationControl();
	}
}
namespace DevExpress.XtraBars.Customization {
	// The toolbar customization page's parts, which a localized subclass captions.
	public class CustomizationControl : UserControl {
		protected class TabControlEx : TabControl, ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
		protected Button btNewBar = new(), btClose = new(), btRenameBar = new(), btResetBar = new(), btDeleteBar = new(), btOptions_Reset = new(), btNBDlgCancel = new(), btNBDlgOk = new();
		protected Label lbCategoriesCaption = new(), lbCommandsCaption = new(), lbToolbarCaption = new(), lbDescCaption = new(), lbOptions_MenuAnimation = new(),
			lbOptions_Other = new(), lbOptions_PCaption = new(), lCommands = new(), lCategories = new(), lbNBDlgCaption = new();
		protected TabPage tpToolbars = new(), tpOptions = new(), tpCommands = new();
		protected TabControlEx tabControl = new();
		protected CheckEdit cbOptions_largeIcons = new(), cbOptions_showTips = new(), cbOptions_showFullMenusAfterDelay = new(), cbOptionsShowFullMenus = new(), cbOptions_ShowShortcutInTips = new();
		protected TextEdit cbOptions_MenuAnimation = new(), tbNBDlgName = new();
		protected ListBoxControl toolBarsList = new(), lbCommands = new(), lbCategories = new();
		protected Panel pnlNBDlg = new();
	}
}
