/*
 * Binds an active-record object to services taken from the default HTTP application's container
 * and registers the object in its own extended properties under "ActiveRecord". The static methods
 * look up the container's IActiveRecordService on each call and pass SQL text and optional
 * parameters straight to it, returning its result unchanged.
 */
using System;

namespace Framework.ActiveRecord
{
    public class ActiveRecordset : ActiveRecordor
    {
        public ActiveRecordset(String name) : base(name) { }

        protected override void SetupService()
        {
            var container = CommunicationContext.DefaultHttpApplication.Container;
            // The "as" casts give null instead of throwing if the registered component is not of
            // the requested interface.
            RailsService = container[typeof (IRailsService)] as IRailsService;
            ActiveRecordService = container[typeof(IActiveRecordService)] as IActiveRecordService;
            // Both services are assigned before the base setup runs, so the base setup already
            // sees them set.
            base.SetupService();
        }

        protected override void SetupExtendedProperties()
        {
            base.SetupExtendedProperties();
            // Removing any existing entry first means the key ends up pointing at this instance,
            // whatever was stored under it before.
            if (ExtendedProperties.Contains("ActiveRecord")) ExtendedProperties.Remove("ActiveRecord");
            ExtendedProperties.Add("ActiveRecord", this);
        }

        #region static method
        private static IActiveRecordService Dao
        {
            get
            {
                // This is resolved again on every access and never cached. If the result is not an
                // IActiveRecordService, it is null and the forwarding call below throws
                // NullReferenceException.
                return CommunicationContext.DefaultHttpApplication.Container[typeof(IActiveRecordService)] as IActiveRecordService;
            }
        }
        public static System.Data.DataSet ExecuteDataSet(string commandText, System.Data.DataSet ds, string tableName, params System.Data.IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteDataSet(commandText, ds, tableName, commandParameters);
        }
        public static System.Data.DataSet ExecuteDataSet(string commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteDataSet(commandText, commandParameters);
        }
        public static System.Data.DataSet ExecuteDataSet(string commandText, System.Data.DataSet ds, string tableName)
        {
            return Dao.ExecuteDataSet(commandText, ds, tableName);
        }
        public static System.Data.DataSet ExecuteDataSet(string commandText)
        {
            return Dao.ExecuteDataSet(commandText);

        }
        public static int ExecuteNonQuery(string commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteNonQuery(commandText, commandParameters);
        }
        public static int ExecuteNonQuery(string commandText)
        {
            return Dao.ExecuteNonQuery(commandText);
        }
        public static object ExecuteScalar(string commandText, params System.Data.IDbDataParameter[] commandParameters)
        {
            return Dao.ExecuteScalar(commandText, commandParameters);
        }
        public static object ExecuteScalar(string commandText)
        {
            return Dao.ExecuteScalar(commandText);
        }
        /// <summary>
        /// The returned reader comes straight from the service, and this method does not close it.
        /// </summary>
        public static System.Data.IDataReader ExecuteReader(string commandText)
        {
            return Dao.ExecuteReader(commandText);
        }
        #endregion
    
    }

}
