/*
 * Polls a set of database-defined alerts on a timer and sends a message through the message
 * service for each alert whose check passes. The constructor reads the timer period from the
 * register service and wires the elapsed handler, but the timer runs only after Start. Start
 * creates the alert list and loads it from the alert table through Initialize. Stop only disables
 * the timer, so a later Start reuses the alerts already loaded.
 */
namespace Framework.Service{    
    using System;    
    using System.Data;
    using System.Collections.Generic;
    using Framework.ActiveRecord;
    using System.Timers;    

    [Serializable]    
    public class AlertService : Framework.IAlertService
    {
        private ILogger logger;
        private IMessageService messageService;
        private List<Alert> _alerts;
        /// <summary>
        /// The 5000 ms given here is replaced in the constructor by the configured Interval.
        /// </summary>
        private System.Timers.Timer _timer = new System.Timers.Timer(5000);
        public AlertService(ILoggerFactory log, IMessageService messageService, IRegisterService registerService)
        {
            logger = log.CreateLogger<AlertService>("Framework/AlertService");
            this.messageService = messageService;
            // The Interval setting must parse as an integer number of milliseconds, or int.Parse
            // throws and the service cannot be constructed.
            _timer.Interval = int.Parse(registerService.GetNodeSubItemValue("/System/Services/AlertService", "Interval"));
            _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
        }

        /// <summary>
        /// Runs on a timer thread each interval. An exception from any alert's check or send is
        /// logged and ends the current pass, so the remaining alerts wait for the next tick.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                foreach (Alert alert in _alerts)
                {
                    if (alert.Check())
                    {
                        logger.DebugFormat("Send message to {0}", alert.To);
                        Message m = new Message("system@user.com", alert.To, "", alert.Subject, alert.Content, "AL");
                        this.messageService.Send(m);
                        logger.DebugFormat("{0} 已收到消息", alert.To);
                    }
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
        }        
        
        /// <summary>
        /// Adds only rows whose opened column is true. The casts need opened to be a non-null bool
        /// and id and frequency to be non-null ints, or loading throws.
        /// </summary>
        public void Initialize()
        {
            ActiveRecordor ars = new ActiveRecordset("alert");
            DataTable dt = ars.Find().Tables[0];            
            for (int i = 0; i < dt.Rows.Count; i++) {                
                if ((bool)dt.Rows[i]["opened"]) {
                    _alerts.Add(new Alert((int)dt.Rows[i]["id"], dt.Rows[i]["to"].ToString(), dt.Rows[i]["subject"].ToString(), dt.Rows[i]["content"].ToString(), dt.Rows[i]["condition"].ToString(), (int)dt.Rows[i]["frequency"], logger));
                }
            }
        }       
        #region IService 成员
        public void Start()
        {
            logger.Info("AlertService Start...");
            // The null check means the alert table is read only on the first Start.
            if(_alerts==null)
            {
                _alerts = new List<Alert>();
                Initialize();
            }
            _timer.Enabled = true;           
        }

        public void Stop() {
            _timer.Enabled = false;
            logger.Info("AlertService Stop...");
        }
        #endregion
    }      
}
