/*
 * Loads the configuration DataSet from the config service when the options tree is built and keys
 * its first table by the "name" column. The option pages read and edit that table through Configs.
 * When the dialog is accepted, the whole DataSet is written back through the same service.
 */
using System;
using System.Data;
using Framework.ClientComponents;

namespace Framework.Base.Gui
{
	/// <summary>
	/// Description of ConfigOptions.
	/// </summary>
	class ConfigOptions : TreeViewOptions
	{
        private DataSet configs;
        protected IConfigService configService;
        public ConfigOptions(Framework.Kernel.Properties properties, Framework.Kernel.AddInTreeNode node)
            : base(properties, node)
        {
            configService = ServiceRepository.Instance.GetService<IConfigService>();
            configs = configService.Load();
            // The pages find settings by name (Rows.Find).
            if (configs != null) configs.Tables[0].PrimaryKey = new DataColumn[] { configs.Tables[0].Columns["name"] };
        }

		/// <summary>
		/// Returns null when the service's Load returned null, so callers must check before using
		/// the table.
		/// </summary>
		public DataTable Configs
        {
            get
            {
                if (configs != null)
                    return configs.Tables[0];
                else
                    return null;
            }
        }

        /// <summary>
        /// The base accept handling runs first, then the same DataSet instance that the pages
        /// edited is passed to Save.
        /// </summary>
        protected override void AcceptEvent(object sender, System.EventArgs e)
        {
            base.AcceptEvent(sender, e);
            configService.Save(configs);
        }

    }
}
