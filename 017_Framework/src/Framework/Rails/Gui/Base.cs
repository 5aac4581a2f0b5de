/*
 * Declares shared GUI enums for grid position, function point kind, edit mode, group resize and
 * display behaviour, related data categories and shape rendering mode, plus the signatures of
 * three event delegates.
 */
using System;

namespace Framework.Rails.Gui
{
    #region Enums

    public enum EntryGridType
    {
        TopGrid,
        DownGrid
    }

    /// <summary>
    /// Each kind has an explicit value, so stored or cast integers keep their meaning even if
    /// members are reordered.
    /// </summary>
    public enum FunctionPointType
    {
        None = 0,
        Bill = 1,
        BillList = 2,
        BaseData = 3,
        BusinessData = 4,
        Plugins = 5,
        Report = 6
    }

    /// <summary>
    /// Add and Modify are pinned to 0 and 1, so default(EditType) is Add.
    /// </summary>
    public enum EditType
    {
        Add = 0,
        Modify = 1
    }

    public enum OnGroupResize
    {
        Move,
        Resize,
        Nothing
    }

    public enum GroupDisplay
    {
        Default,
        Intersect,
        Xor,
        Exclude
    }

    [Serializable]
    public enum RelationBaseDataType
    {
        None,
        Item,
        Supplier,
        Organization,
        BankAccount,
        SonCompany,
        Department,
        Employee,
        Currency,
        Stock,
        StockPlace,
        MeasureUnit,
        Numbering,
        AuxBaseData,
        JobType,
        Team,
        WorkCenter,
        Devices,
        WorkResource
    }

    [Serializable]
    public enum RelationBusDataType
    {
        None,
        POPriceData,
        SAPriceData,
        BOMDataCatalog
    }

    [Serializable]
    public enum RelationPlugins
    {
        None,
        UserAuthorization,
        SystemOptions,
        PrintDesign,
        EndInitialization,
        CloseFiscalPeriod,
        WorkCalendar,
        FlowChartEditor,
        InventoryCostCalculate,
        UpdateProductSendCostPrice
    }

    /// <summary>
    /// FlowChartNoEditCtl switches its shape surface to RunMode when built with a function name;
    /// its designer setup uses EditMode.
    /// </summary>
    public enum VectShapMode
    {
        EditMode,
        RunMode
    }

    #endregion Enums

    #region Delegates

    public delegate void ObjectSelected(object sender, PropertyEventArgs e);
    public delegate void OptionChanged(object sender, OptionEventArgs e);
    public delegate void ViewEventHandler(object sender, ViewEventArgs e);

    #endregion Delegates
}
