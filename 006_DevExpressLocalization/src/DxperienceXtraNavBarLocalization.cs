/*
 * Supplies translated text for four navigation pane hints and menu items by looking up keys in the
 * resource service, leaving every other string id to the stock localizer.
 */
using System.Resources;
using DevExpress.XtraNavBar;
using Framework.Kernel;

namespace DevExpress.Localization
{
    public class DxperienceXtraNavBarLocalization : NavBarLocalizer
    {
        #region ... IxmeTor.Localize ...	
        #region GetLocalizedString
        public override string GetLocalizedString(NavBarStringId id)
        {
            switch (id)
            {
                // Each handled id maps to a fixed key made from its id name plus a Text suffix,
                // and returns whatever the resource service holds for that key.
                case NavBarStringId.NavPaneChevronHint:
	                return Framework.Kernel.ResourceService.GetString("IxmeTor.Print.DevExpress.XtraNavBar.NavPaneChevronHint.Text");
	            case NavBarStringId.NavPaneMenuAddRemoveButtons:
		            return Framework.Kernel.ResourceService.GetString("IxmeTor.Print.DevExpress.XtraNavBar.NavPaneMenuAddRemoveButtons.Text");
	            case NavBarStringId.NavPaneMenuShowFewerButtons:
		            return Framework.Kernel.ResourceService.GetString("IxmeTor.Print.DevExpress.XtraNavBar.NavPaneMenuShowFewerButtons.Text");
	            case NavBarStringId.NavPaneMenuShowMoreButtons:
		            return Framework.Kernel.ResourceService.GetString("IxmeTor.Print.DevExpress.XtraNavBar.NavPaneMenuShowMoreButtons.Text");
                // Ids without a case fall back to the base localizer's text.
                default:
                    return base.GetLocalizedString(id);
            }
        }
        #endregion ... GetLocalizedString ...
        #endregion ... IxmeTor.Localize ...
    }
}
