/*
 * Wires an active record to its services and offers static pass-through query helpers.
 * SetupService fetches the rails and active-record services from ServiceRepository and runs the
 * base setup. It then registers every value parser and validator built from the add-in tree into
 * VerifyService, so parsers such as Number and validators such as Unique become available by class
 * name. SetupExtendedProperties publishes the instance itself under "ActiveRecord". The static
 * Execute methods share no instance state, and each one resolves the service through Dao.
 */
using Framework;
using Framework.Kernel;
using Framework.ActiveRecord.Common;
using Framework.ClientComponents;
using System;
using System.Collections.Generic;
using System.Data;

namespace Framework.ActiveRecord
{
    /// <summary>
    /// Active Record 操作类。
    /// </summary>
    public class ActiveRecordset : ActiveRecordor
    {
        public ActiveRecordset(string name)
            : base(name)
        { }

        protected override void SetupService()
        {
            // Both services are assigned before base.SetupService runs, and VerifyService is used
            // only after that call returns.
            base.RailsService = ServiceRepository.Instance.GetService<IRailsService>();
            base.ActiveRecordService = ServiceRepository.Instance.GetService<IActiveRecordService>();
            base.SetupService();

            foreach (IValueParser item in AddInTree.BuildItems("/Framework/ActiveRecord/ValueParser", null, false))
            {
                // Each item is keyed by its runtime type's simple name, so the Number parser is
                // registered as "Number" and the Unique validator as "Unique".
                base.VerifyService.AddValueParser(item.GetType().Name, item);
            }

            foreach (IValidator item in AddInTree.BuildItems("/Framework/ActiveRecord/Validator", null, false))
            {
                base.VerifyService.AddValidator(item.GetType().Name, item);
            }
        }

        protected override void SetupExtendedProperties()
        {
            base.SetupExtendedProperties();
            // Any earlier entry is removed first, so Add never meets an existing "ActiveRecord"
            // key when setup runs again.
            if (base.ExtendedProperties.Contains("ActiveRecord")) base.ExtendedProperties.Remove("ActiveRecord");
            base.ExtendedProperties.Add("ActiveRecord", this);
        }

        private static IActiveRecordService Dao
        {
            // The service is looked up on every access rather than cached, so the static helpers
            // use whatever service the repository holds at call time.
            get { return ServiceRepository.Instance.GetService<IActiveRecordService>(); }
        }

        public static DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName, params IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteDataSet(commandText, ds, tableName, commandParameters);
        }

        public static DataSet ExecuteDataSet(string commandText, params IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteDataSet(commandText, commandParameters);
        }

        public static DataSet ExecuteDataSet(string commandText, DataSet ds, string tableName)
        {
            return Dao.ExecuteDataSet(commandText, ds, tableName);
        }

        public static DataSet ExecuteDataSet(string commandText)
        {
            return Dao.ExecuteDataSet(commandText);
        }

        public static int ExecuteNonQuery(string commandText, params IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteNonQuery(commandText, commandParameters);
        }

        public static int ExecuteNonQuery(string commandText)
        {
            return Dao.ExecuteNonQuery(commandText);
        }

        public static object ExecuteScalar(string commandText, params IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteScalar(commandText, commandParameters);
        }

        public static object ExecuteScalar(string commandText)
        {
            return Dao.ExecuteScalar(commandText);
        }

        public static IDataReader ExecuteReader(string commandText)
        {
            return Dao.ExecuteReader(commandText);
        }
    }
}
