/*
 * Supplies translated text for XtraBars by deriving from BarLocalizer and reading every string it
 * overrides from ResourceService. GetLocalizedString answers the bar string ids it lists with
 * resource lookups and passes all other ids to the base localizer. CreateCustomizationControl
 * swaps in DevExpressXtraBarsCustomizationLocalization, whose InitializeComponent relabels the
 * inherited customization widgets with keys under the same resource prefix. Bar text and the
 * customization dialog therefore share one resource source.
 */
using System.Windows.Forms;

using DevExpress.XtraBars.Localization;
using DevExpress.XtraBars.Customization;
using Framework.Kernel;

using DevExpress.Localization;
namespace DevExpress.Localization
{
    /// <summary>
    /// Localization service for DevExpress.XtraBars
    /// </summary>
    public class DxperienceXtraBarsLocalization : BarLocalizer
    {
             /// <summary>
             /// Returns the derived control instead of the stock one, so the customize dialog shows
             /// resource-based captions. Each call builds a new instance. Its constructor runs
             /// InitializeComponent, which dereferences inherited fields such as tpToolbars and
             /// tabControl, so those fields must be set before the derived constructor body runs,
             /// which in C# is after the base constructor.
             /// </summary>
             protected override CustomizationControl CreateCustomizationControl() {
                 return new DevExpressXtraBarsCustomizationLocalization();
             }

             /// <summary>
             /// Gets a localized string
             /// </summary>
             /// <param name="id">The identifier of the string</param>
             /// <returns>The localized string</returns>
             public override string GetLocalizedString(BarString id) {
                 // Each case builds its key as the prefix plus the enum member name plus ".Text".
                 // For example, BarString.ResetBar looks up
                 // "IxmeTor.Print.DevExpress.XtraBars.ResetBar.Text". A listed id returns whatever
                 // GetString gives and never reaches the base text, even if the lookup finds
                 // nothing. To localize another id, add a case whose key follows the same pattern.
                 switch (id) {
                     case BarString.AddOrRemove: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.AddOrRemove.Text");
                     case BarString.BarAllItems: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.BarAllItems.Text");
                     case BarString.BarUnassignedItems: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.BarUnassignedItems.Text");
                     case BarString.CustomizeButton: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.CustomizeButton.Text");
                     case BarString.CustomizeWindowCaption: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.CustomizeWindowCaption.Text");
                     // The next six cases cover the six MenuAnimation ids (Fade, None, Random,
                     // Slide, System, Unfold) and use one key per id.
                     case BarString.MenuAnimationFade: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationFade.Text");
                     case BarString.MenuAnimationNone: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationNone.Text");
                     case BarString.MenuAnimationRandom: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationRandom.Text");
                     case BarString.MenuAnimationSlide: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationSlide.Text");
                     case BarString.MenuAnimationSystem: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationSystem.Text");
                     case BarString.MenuAnimationUnfold: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.MenuAnimationUnfold.Text");
                     case BarString.NewToolbarCaption: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.NewToolbarCaption.Text");
                     case BarString.NewToolbarCustomNameFormat: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.NewToolbarCustomNameFormat.Text");
                     case BarString.None: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.None.Text");
                     case BarString.PopupMenuEditor: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.PopupMenuEditor.Text");
                     case BarString.RenameToolbarCaption: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RenameToolbarCaption.Text");
                     case BarString.ResetBar: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.ResetBar.Text");
                     case BarString.ResetBarCaption: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.ResetBarCaption.Text");
                     case BarString.ResetButton: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.ResetButton.Text");
                     // The ribbon gallery and ribbon toolbar ids, through RibbonToolbarRemove,
                     // follow the same key pattern as the other cases.
                     case BarString.RibbonGalleryFilter: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonGalleryFilter.Text");
                     case BarString.RibbonGalleryFilterNone: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonGalleryFilterNone.Text");
                     case BarString.RibbonToolbarAbove: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonToolbarAbove.Text");
                     case BarString.RibbonToolbarAdd: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonToolbarAdd.Text");
                     case BarString.RibbonToolbarBelow: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonToolbarBelow.Text");
                     case BarString.RibbonToolbarMinimizeRibbon: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonToolbarMinimizeRibbon.Text");
                     case BarString.RibbonToolbarRemove: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.RibbonToolbarRemove.Text");
                     case BarString.ToolBarMenu: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.ToolBarMenu.Text");
                     case BarString.ToolbarNameCaption: return ResourceService.GetString("IxmeTor.Print.DevExpress.XtraBars.ToolbarNameCaption.Text");
                 }
                 // Any id without a case above keeps the base localizer's default string, so new
                 // BarString members still show text before a case is added for them.
                 return base.GetLocalizedString(id);
             }
    }
}
