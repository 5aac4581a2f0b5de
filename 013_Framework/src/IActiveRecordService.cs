/*
 * Declares the data-access service. Query and Save work through a DataSet shaped by a JSON model.
 * The ExecuteDataSet, ExecuteNonQuery, ExecuteScalar and ExecuteReader overloads run SQL text
 * directly, each with or without IDbDataParameter values, and two ExecuteDataSet overloads also
 * take a DataSet and a table name.
 */
using System.Data;
using Nii.JSON;

namespace Framework
{
    /// <summary>
    /// 数据服务：按 dataset 模型查询与保存，及直接执行 SQL。
    /// </summary>
    public interface IActiveRecordService
    {
        DataSet Query(DataSet ds, JSONObject model, JSONObject parameter);
        DataSet Save(DataSet ds, JSONObject tables);
        DataSet Save(DataSet ds, JSONObject tables, bool checkStatus);
        DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName, params IDbDataParameter[] commandParameters);
        DataSet ExecuteDataSet(string commandText, params IDbDataParameter[] commandParameters);
        DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName);
        DataSet ExecuteDataSet(string commandText);
        int ExecuteNonQuery(string commandText, params IDbDataParameter[] commandParameters);
        int ExecuteNonQuery(string commandText);
        object ExecuteScalar(string commandText, params IDbDataParameter[] commandParameters);
        object ExecuteScalar(string commandText);
        IDataReader ExecuteReader(string commandText);
    }
}
