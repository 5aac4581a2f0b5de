/*
 * Builds a single delete command for a model's table, refusing models that define sql_fragment.
 * Build runs the base build, stops on errors, then MakeCommand writes a DELETE for the table and
 * recurses into its has_one relations, appending each statement to one CommandText.
 */
using System.Data;
using System.Text;
using Nii.JSON;
using Framework;


namespace Framework.Service.Query
{
	public class DeleteCommand : CommandBuilderBase
	{
		public DeleteCommand(IRailsService railsService, DaoServiceEx dao)
			: base(railsService, dao)
		{

		}
		///<summary>
		///用来扩展判断model的合法性,如主键是否在model中存在等,如果有错误,你可以通过调addErrorMesage来记录错误,后续代码可以通过判断
		///<c>HasError</c> 属性来决定是否中断
		///</summary>
		public override void Vailid(JSONObject model)
		{
			base.Vailid(model);
			// Any non-empty sql_fragment records an error, so Build later returns null.
			if (!string.IsNullOrEmpty(model.optString("sql_fragment")))
				AddErrorMessage("由于定义了sql_fragment属性，系统不支持自动生成Delete/Insert/Update操作.");
		}

		///<summary>
		///Builds the specified connection.
		///</summary>
		///<param Name="model">The model.</param>
		///<param Name="parameter">The parameter.</param>
		///<returns></returns>
		public override IDbCommand Build(JSONObject model, JSONObject parameter)
		{
			base.Build(model, parameter);
			if (HasError)
				return null;

			var table = RailsService.Get("table", TableName);


			// The same command goes through every recursive call, so all statements share one
			// command.
			IDbCommand cmd = ((DaoService)Dao).CreateCommand();
			cmd.CommandText = MakeCommand(table, cmd);
			return cmd;
		}

		private string MakeCommand(JSONObject table, IDbCommand cmd)
		{
			var sb = new StringBuilder();
			if (null != table)
			{
				var where = MakeIdentWhere(table, cmd);
				// Without an identity condition, this table's DELETE is skipped, but its relations
				// are still processed.
				if (!string.IsNullOrEmpty(where))
				{
					sb.AppendFormat("DELETE FROM [{0}] {1}", Trim(table.optString("_name")),
						string.Format("WHERE {0}", where));
					sb.AppendLine();
				}
				var relations = table.optJSONArray("relations");
				if (null != relations)
				{
					for (int j = 0; j < relations.Count; j++)
					{
						var rel = relations.optJSONObject(j);
						// Only has_one relations are followed. A table lookup that returns null
						// adds just an empty line.
						if (rel.optString("type") == "has_one")
						{
							var main_table = rel.optString("table", string.Empty);
							var t = RailsService.Get("table", main_table);

							sb.AppendLine(MakeCommand(t, cmd));
						}
					}
				}
			}
			return sb.ToString();
		}


	}
}
