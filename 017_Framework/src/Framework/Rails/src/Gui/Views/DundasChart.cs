/*
 * Charts summed sales per employee. On Load it runs an aggregate query over bills through the
 * "DundasChart" connection setting and binds employee names and totals to the chart's "Default"
 * series. PrepareData builds the same figures through an ActiveRecordset named
 * "TopEmployeeSaleChart" and returns the result table.
 */
using System;
using System.Linq;
using System.Data;
using Framework.Base.Gui;
using Framework.Rails.Gui;
using Framework.Script;
using System.Windows.Forms;
using Framework.ActiveRecord;
using Framework.ActiveRecord.Common;
using Framework.CommonLibrary;
using Framework.Picklist;
using Framework.Kernel;
using Framework.Rails.Gui.Controls;
using Framework.Base;

namespace Framework.Rails.src.Gui.Views
{
    [Serializable]
    public partial class DundasChart : Framework.Rails.Gui.Journal
    {
        public DundasChart()
        {
            InitializeComponent();
        }

        #region 分析计算相关的方法
        private DataTable PrepareData()
        {
            // Sums each bill's total per user name for bills of type 'SOUT' with status 'CK'.
            // Bills are joined to employee by rep_id and employee to user by user_id. Bills whose
            // employee has no user name are left out.
            string strSql = "select c.[name] as employee_name,sum(a.[total]) as salesAmount"
                            + " from bill a left join employee b on(b.[id] = a.[rep_id])"
                            + " left join [user] c on(c.[id] = b.[user_id])"
                            + " where a.[type] = 'SOUT' and a.[status] = 'CK' and c.[name] is not null"
                            + " group by c.[name]";
            ActiveRecordset ars = new ActiveRecordset("TopEmployeeSaleChart");
            return ars.FindBySql(strSql).Tables[0];
        }
        #endregion

        #region 统计报表事件处理程序
        /// <summary>
        /// 初始化,绑定数据
        /// </summary>
        private void ArrayBinding_Load(object sender, EventArgs e)
        {
            // The connection is the setting "DundasChart" of the program's config (its provider and string).
            System.Configuration.ConnectionStringSettings connString = System.Configuration.ConfigurationManager.ConnectionStrings["DundasChart"];

            // Same aggregate as PrepareData, but run directly over an ADO.NET connection.
            string queryString = "select c.[name] as employee_name,sum(a.[total]) as salesAmount"
                            + " from bill a left join employee b on(b.[id] = a.[rep_id])"
                            + " left join [user] c on(c.[id] = b.[user_id])"
                            + " where a.[type] = 'SOUT' and a.[status] = 'CK' and c.[name] is not null"
                            + " group by c.[name];";

            // The provider factory is chosen by the setting's ProviderName, so any registered
            // ADO.NET provider can serve this query.
            System.Data.Common.DbConnection conn = System.Data.Common.DbProviderFactories.GetFactory(connString.ProviderName).CreateConnection();
            conn.ConnectionString = connString.ConnectionString;
            System.Data.Common.DbCommand objCmd = conn.CreateCommand();
            objCmd.CommandText = queryString;
            objCmd.Connection.Open();
            // CloseConnection makes closing the reader also close the connection.
            System.Data.Common.DbDataReader dr =
                objCmd.ExecuteReader(CommandBehavior.CloseConnection);

            // Each result row becomes one point, with the employee name as X and the summed sales
            // as Y, in the "Default" series set up by InitializeComponent.
            Chart1.Series["Default"].Points.DataBindXY(dr, "employee_name", dr, "salesAmount");

            dr.Close();
            conn.Close();
        }
        #endregion
    }
}
