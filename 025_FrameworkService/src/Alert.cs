/*
 * Evaluates an alert's SQL condition on a countdown, so the query runs only on some calls to
 * Check. A scalar result above zero means the alert fires, and any failure counts as not fired.
 */
using System;
using Framework.ActiveRecord;

namespace Framework.Service
{
	internal class Alert
	{
        private readonly ILogger logger;
        /// <summary>
        /// Countdown of calls left before the next condition query; it starts at zero, so the first
        /// Check runs the query.
        /// </summary>
        private int _time;
		private int _id;
		private string _to;
		private string _subject;
		private string _content;
		private string _condition;
		private int _frequency;
		private bool _opened = false;

        public Alert(int id, string to, string subject, string content, string condition, int frequency,ILogger logger)
        {
            _id = id;
            _to = to;
            _subject = subject;
            _content = content;
            _condition = condition;
            // Zero or negative frequencies become 1.
            _frequency = frequency > 0 ? frequency : 1;
            this.logger = logger;
        }

		public int Id
		{
			get{return _id; }
		}

		public string Subject
		{
			get{return _subject;}
		}

		public string To
		{
			get{return _to;}
		}

		public string Content
		{
			get{return _content;}
		}

		public string Condition
		{
			get{return _condition;}
		}

		public bool Opened
		{
			get{return _opened;}
		}

		public int Frequency
		{
			get{return _frequency;}
		}

		/// <summary>
		/// With frequency 2, call 1 runs the query and sets the countdown to 2, calls 2 and 3 count
		/// down to 0 and return false, and call 4 runs it again, so the query runs once every
		/// frequency plus one calls.
		/// </summary>
		public bool Check()
		{
			if(_time == 0)
			{
				_time = _frequency;
				return CheckCondition();
			}
			else
				_time --;
			return false;
		}

		private bool CheckCondition()
		{
			try
			{
				logger.DebugFormat("Check Alert:{0} Condition:{1} ",_subject,_condition);
				object obj = ActiveRecordset.ExecuteScalar(_condition);
				// The scalar result is a number (MariaDB gives COUNT(*) as Int64). Any other type, a
				// null or a query error is logged and counts as not triggered.
				return Convert.ToInt64(obj) > 0;
			}
			catch(Exception err)
			{
				logger.Debug("Alert:"+_subject,err);
				return false;
			}
		}
	}
}
