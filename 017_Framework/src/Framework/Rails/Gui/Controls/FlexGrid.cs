namespace Framework.Rails.Gui.Controls
{
    /// <summary>
    /// The views' grid is the project's C1 grid (Framework.WinControls.C1.FlexGrid); this name lets
    /// view models and views use it as Framework.Rails.Gui.Controls.FlexGrid.
    /// </summary>
    public class FlexGrid : Framework.WinControls.C1.FlexGrid
    {
    }
}
