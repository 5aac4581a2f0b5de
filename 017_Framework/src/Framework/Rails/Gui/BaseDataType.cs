/*
 * Numbers eleven base data categories from 0 to 10; the values are explicit, so their integers
 * stay fixed.
 */
namespace Framework.Rails.Gui
{
    #region Enums

    public enum BaseDataType
    {
        Item = 0,
        Department = 1,
        Organization = 2,
        Supplier = 3,
        Employee = 4,
        Stock = 5,
        StockPlace = 6,
        SonCompany = 7,
        MeasureUnit = 8,
        BankAccount = 9,
        Currency = 10
    }

    #endregion Enums
}
