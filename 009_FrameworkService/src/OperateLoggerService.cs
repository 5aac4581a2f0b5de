/*
 * Records a user's action as a new row in the "logger" record set, stamped with local time and
 * saved at once. Errors are logged as warnings and not rethrown.
 */
using System;

namespace Framework.Service
{
	[Serializable]
	public class OperateLoggerService : IOperateLoggerService
	{
		private ILogger logger;
		private IRailsService railsService;
		
		public OperateLoggerService(ILoggerFactory log,IRailsService railsService)
		{
			this.railsService = railsService;
			logger = log.CreateLogger<OperateLoggerService>("LoggerService");
		}
		
		public void Writer(int uid, string unumber, string uname, string operation)
		{
			try
			{
				// This local record set hides the logger field, so the catch block needs
				// this.logger.
				var logger = new Framework.ActiveRecord.ActiveRecordset("logger");
	        	if(logger != null)
	        	{
			        var item = logger.New();
			        
			        item["user_id"] = uid;
			        item["user_number"] = unumber;
			        item["user_name"] = uname;
			        item["operate_at"] = DateTime.Now;
			        item["operation"] = operation;
			        
			       	logger.Add(item);
			        logger.Save();
	        	}
			}
			catch(Exception e)
			{
				// After the warning the exception is dropped, so the caller never learns the row
				// was not saved.
				this.logger.Warn(e.Message, e);
			}
		}
	}
}
