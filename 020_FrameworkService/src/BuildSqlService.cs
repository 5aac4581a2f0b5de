/*
 * Turns table and procedure metadata from the rails service into SQL Server script text for
 * creating, dropping, altering, seeding and linking tables. Each public method looks up a JSON
 * description by kind ("table" or "procedure") and name, then appends script lines to a
 * StringBuilder and returns the text. It returns an empty string when the lookup gives null.
 * Column, value and default rendering is shared: CreateSqlOfOneColumn and GenerateCreationScripts
 * build column definitions, and ParseValue turns raw metadata strings into SQL literals for both
 * INSERT values and column defaults.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Nii.JSON;

namespace Framework.Service
{
	public class BuildSqlService
	{
		private ILogger _logger;
		/// <summary>
		/// Source of every table and procedure description; each method asks it again rather than
		/// caching, so scripts reflect the metadata at call time.
		/// </summary>
		private Framework.IRailsService railsService;

		public BuildSqlService(ILoggerFactory log, Framework.IRailsService railsService)
		{
			_logger = log.CreateLogger<BuildSqlService>("Framework/BuildSqlService");
			this.railsService = railsService;
		}

		/// <summary>
		/// Returns an empty string when the table is unknown; otherwise CREATE TABLE, an optional
		/// primary key and the index scripts, with each index dropped first if it already exists.
		/// </summary>
		public string CreationScripts(string tableName)
		{
			var list = railsService.Get("table", tableName);
			if (list == null) return string.Empty;

			string pkName = "";
			string index = "";

			var scripts = new StringBuilder();
			scripts.AppendLine("/****** Object:  Table [dbo].[" + tableName + "]    Script Date: " + DateTime.Now + " ******/ ");
			scripts.AppendLine("CREATE TABLE [" + tableName + "] (");

			var cols = list.optJSONObject("columns");
			// The integer indexer yields column names, which are then used as keys into the same
			// "columns" object.
			for (int i = 0; i < cols.Count; i++)
			{
				var item = cols[i];
				// Every column line ends with a comma here; the comma is either followed by the
				// PRIMARY KEY constraint or stripped below.
				scripts.AppendLine(CreateSqlOfOneColumn(tableName, item) + ",");

				// A column named "id" is always part of the key even without a pk flag. For pk
				// columns id and code, pkName becomes "[id],[code]".
				if (item == "id" || cols.optJSONObject(item).optBoolean("pk"))
				{
					pkName += string.Format("{0}[{1}]", pkName.Length > 0 ? "," : "", item);
					// Overwritten for each key column, so the index type of the last key column
					// wins; the default is CLUSTERED.
					index = cols.optJSONObject(item).optString("index", "CLUSTERED");
				}
			}
			if (pkName != string.Empty)
			{
				pkName = string.Format(" CONSTRAINT [pk_{0}] PRIMARY KEY  {1} ({2})  ON [PRIMARY] ", tableName, index, pkName);
				scripts.AppendLine(pkName);
			}
			else
			{
				// With no key, the last comma in the whole script is the trailing one after the
				// final column, so removing it closes the column list cleanly.
				scripts.Remove(scripts.ToString().LastIndexOf(','), 1);
			}

			scripts.AppendLine(") ON [PRIMARY] ");
			scripts.AppendLine();

			//indexes
			var indexes = list.optJSONObject("indexes");
			if (indexes != null)
			{
				for (int i = 0; i < indexes.Count; i++)
				{
					string name = indexes[i];
					JSONObject indexItem = indexes.optJSONObject(name);
					// Indexes without a column list are skipped entirely; stray commas around the
					// list are trimmed before use.
					if (string.IsNullOrEmpty(indexItem.optString("columns", string.Empty))) continue;
					scripts.AppendFormat("IF EXISTS (SELECT [name] from sysindexes WHERE [name] = N'{0}')", name);
					scripts.AppendFormat("DROP INDEX [{0}].[{1}]", tableName, name);
					scripts.AppendLine();
					scripts.AppendFormat("CREATE {0} INDEX [{1}] ON [{2}] ({3}) {4} ON [PRIMARY] ",
						indexItem.optString("type", string.Empty),
						name,
						tableName,
						indexItem.optString("columns").Trim(','),
						string.IsNullOrEmpty(indexItem.optString("options", string.Empty)) ? string.Empty : string.Format("WITH {0}", indexItem.optString("options")));
					scripts.AppendLine();
				}
			}
			return scripts.ToString();
		}

		/// <summary>
		/// The generated drop is guarded by an existence check, so the script can run whether or
		/// not the table exists.
		/// </summary>
		public string DropScripts(string tableName)
		{
			var list = railsService.Get("table", tableName);
			if (list == null) return string.Empty;

			var scripts = new StringBuilder();
			scripts.AppendLine("/****** Object:  Table [dbo].[" + tableName + "]    Script Date: " + DateTime.Now + " ******/ ");
			scripts.AppendLine("if exists (select * from dbo.sysobjects where id = object_id(N'[" + tableName + "]') and OBJECTPROPERTY(id, N'IsUserTable') = 1) ");
			scripts.AppendLine("drop table [" + tableName + "] ");
			scripts.AppendLine();
			return scripts.ToString();
		}

		public string DropProcedureScripts(string procName)
		{
			var list = railsService.Get("procedure", procName);
			if (list == null) return string.Empty;

			var scripts = new StringBuilder();
			scripts.AppendLine("/****** Object:  Procedure [dbo].[" + procName + "] Script Date: " + DateTime.Now + " ******/ ");
			scripts.AppendLine(" if exists (select * from dbo.sysobjects where id = object_id(N'[" + procName + "]') and OBJECTPROPERTY(id, N'IsProcedure') = 1)");
			scripts.AppendLine(" DROP PROCEDURE [" + procName + "]");
			scripts.AppendLine();
			return scripts.ToString();
		}

		/// <summary>
		/// Returns the stored procedure body from the metadata as is, with no header or drop guard.
		/// </summary>
		public string CreateProcedureScripts(string procName)
		{
			var list = railsService.Get("procedure", procName);
			if (list == null) return string.Empty;
			return list.optString("script");
		}

		public string InsertScripts(string tableName, bool demo)
		{
			return InsertScripts(tableName, demo, false);
		}

		/// <summary>
		/// With check set, each row is wrapped in IF NOT EXISTS on its key columns so rerunning the
		/// script skips rows already present.
		/// </summary>
		public string InsertScripts(string tableName, bool demo, bool check)
		{
			var list = railsService.Get("table", tableName);
			if (list == null) return string.Empty;
			JSONArray rows = new JSONArray();
			// Merging onto an empty array gives one list of fixed rows, followed by demo_rows only
			// when demo is set.
			rows = rows.Merge(list.optJSONArray("rows"));
			if (demo)
			{
				rows = rows.Merge(list.optJSONArray("demo_rows"));
			}
			if (rows.Count == 0) return string.Empty;

			bool hasId = HasIdentityField(tableName);

			var scripts = new StringBuilder();
			scripts.AppendLine("/****** Object:  Table [dbo].[" + tableName + "]    Script Date: " + DateTime.Now + " ******/ ");

			// Identity insert is switched on around the rows so explicit id values can be written
			// into an identity column, and switched off afterwards.
			if (hasId) scripts.AppendLine("SET IDENTITY_INSERT [" + tableName + "] ON");

			for (int i = 0; i < rows.Count; i++)
			{
				scripts.AppendLine(InsertSqlOfOneRow(tableName, rows.optJSONObject(i), check));
			}

			if (hasId) scripts.AppendLine("SET IDENTITY_INSERT [" + tableName + "] OFF");
			scripts.AppendLine();
			return scripts.ToString();
		}


		public string AlterTableScripts(string tableName, string columnName)
		{
			return string.Format("ALTER TABLE [{0}] ADD {1}", tableName, CreateSqlOfOneColumn(tableName, columnName, true));
		}

		/// <summary>
		/// True when any column is named "id", which GenerateCreationScripts always makes an
		/// identity, or carries the auto flag.
		/// </summary>
		private bool HasIdentityField(string tableName)
		{
			var cols = railsService.Get("table", tableName).optJSONObject("columns");
			for (int i = 0; i < cols.Count; i++)
			{
				if (cols[i] == "id") return true;
				if (cols.optJSONObject(cols[i]).optBoolean("auto")) return true;
			}
			return false;
		}

		/// <summary>
		/// Column list and values follow the key order of the row object; each value is formatted
		/// by the dbType of the matching column metadata.
		/// </summary>
		private string InsertSqlOfOneRow(string tableName, JSONObject row, bool check)
		{
			var table = railsService.Get("table", tableName);
			if (table == null) return string.Empty;
			string sqlv = "Insert Into [" + tableName + "] ";
			string cols = string.Empty;
			string vals = string.Empty;
			string where = string.Empty;
			var iterator = row.keys();
			while (iterator.MoveNext())
			{
				string key = iterator.Current.ToString();
				var col = table.optJSONObject("columns").optJSONObject(key);
				string dataType = col.optString("dbType");
				cols = cols + "[" + key + "],";
				vals = vals + ParseValue(dataType, row.getValue(key).ToString()) + ",";
				// Only pk-flagged columns join the existence check; "id" is not included unless it
				// also carries pk.
				if (check && col.optBoolean("pk"))
				{
					where += string.Format(" {0} [{1}] = {2} ", string.IsNullOrEmpty(where) ? "" : "AND", key, ParseValue(dataType, row.getValue(key).ToString()));
				}
			}
			// Drops the trailing comma left by the loop from both lists.
			cols = cols.Remove(cols.Length - 1, 1);
			vals = vals.Remove(vals.Length - 1, 1);
			sqlv = sqlv + "(" + cols + ")";
			sqlv = sqlv + " Values (" + vals + ")";

			// If check is set but the row holds no pk column, the plain INSERT is returned
			// unguarded.
			if (check && !string.IsNullOrEmpty(where))
			{
				return string.Format("IF NOT EXISTS (SELECT * FROM [{0}] WHERE {1})  ", tableName, where) + sqlv;
			}

			return sqlv;
		}



		/// <summary>
		/// Columns default to nullable unless their own "nullable" flag says otherwise.
		/// </summary>
		private string CreateSqlOfOneColumn(string tableName, string columnName)
		{
			return CreateSqlOfOneColumn(tableName, columnName, true);
		}

		private string CreateSqlOfOneColumn(string tableName, string columnName, bool isnull)
		{
			var table = railsService.Get("table", tableName);
			var col = table.optJSONObject("columns").optJSONObject(columnName);
			return GenerateCreationScripts(col, isnull);
		}

		private string GenerateCreationScripts(JSONObject column, bool isnull)
		{
			string name = column.optString("_name");
			// An "id" column ignores its metadata and is always written as int identity (1, 1) not
			// null.
			if (name == "id") return "	[" + name + "] [int] identity (1, 1) not null";
			string defaultVal = GetDefaultScripts(column);
			return string.Format("	[{0}] {1} {2} {3}",
				name,
				GetCreationScripts(column),
				column.optBoolean("nullable", isnull) ? "null" : "not null",
				string.IsNullOrEmpty(defaultVal) ? string.Empty : string.Format("default ({0})", defaultVal));
		}

		/// <summary>
		/// Adds a size suffix only for the listed types, for example nvarchar with no length gives
		/// [nvarchar](50) and decimal with no precision gives [decimal](18,2).
		/// </summary>
		private string GetCreationScripts(JSONObject type)
		{
			string sql = string.Format("[{0}]", type.optString("dbType"));
			switch (type.optString("dbType").ToLower())
			{
				case "char":
				case "nchar":
				case "nvarchar":
				case "varchar":
				case "binary":
				case "float":
				case "varbinary":
					sql += string.Format("({0})", type.optInt("length", 50)); break;
				case "decimal":
				case "numeric":
					sql += string.Format("({0},{1})", type.optInt("prec", 18), type.optInt("scale", 2)); break;
				default: break;
			}
			return sql;
		}

		/// <summary>
		/// newid() and getdate() are passed through as function calls; any other default, including
		/// an empty one, goes through ParseValue, so an empty default on an int column becomes 0
		/// and yields default (0).
		/// </summary>
		private string GetDefaultScripts(JSONObject type)
		{
			string value = type.optString("def", string.Empty);
			string d = value.ToLower();

			switch (d)
			{
				case "newid()":
				case "getdate()":
					break;
				default:
					string dbType = type.optString("dbType").ToLower();
					value = ParseValue(dbType, value);
					break;
			}
			return value;
		}

		/// <summary>
		/// Switches on the trimmed, lowercased type name; unknown types and the binary family
		/// return the value unchanged.
		/// </summary>
		private string ParseValue(string dbType, string val)
		{
			string value = val;

			switch (dbType.Trim().ToLower())
			{
				case "uniqueidentifier":
					// A braced value or one longer than 12 characters is quoted as is; shorter
					// values are zero-padded into the last group, so "5" becomes
					// '{00000000-0000-0000-0000-000000000005}'.
					if ((val.StartsWith("{") && val.EndsWith("}")) || val.Length > 12)
						value = "'" + val + "'";
					else
						value = "'{00000000-0000-0000-0000-" + "000000000000".Remove("000000000000".Length - val.Length, val.Length) + val.ToString() + "}'";
					break;
				case "bit":
					// Only "false" in any case or "0" map to 0; every other value, including
					// empty, maps to 1.
					value = (val.ToLower() == "false" || val == "0" ? "0" : "1"); break;
				case "char":
				case "nchar":
				case "ntext":
				case "nvarchar":
				case "text":
				case "varchar":
					// Single quotes are doubled and the result is a Unicode literal, so O'Neil
					// becomes N'O''Neil'.
					value = string.Format("N'{0}'", val.Replace("'", "''")); break;
				case "datetime":
				case "smalldatetime":
					value = "'" + val.Replace("'", "''") + "'"; break;
				case "bigint":
				case "decimal":
				case "float":
				case "int":
				case "money":
				case "numeric":
				case "smallint":
				case "smallmoney":
				case "tinyint":
					// An empty numeric value is written as 0.
					value = string.IsNullOrEmpty(val) ? "0" : val; break;
				case "binary":
				case "image":
				case "timestamp":
				default:
					value = val;
					break;
			}
			return value;
		}

		/// <summary>
		/// format scripts for drop one given constraints
		/// </summary>
		/// <param name="table">table name</param>
		/// <param name="name">constraint name</param>
		/// <returns>script</returns>
		public string DeleteConstraint(string table, string name)
		{
			var scripts = new StringBuilder();

			// The drop only runs when an object of that name exists and is a foreign key.
			scripts.AppendFormat("IF EXISTS (SELECT * FROM dbo.sysobjects where id = object_id(N'[{0}]') and OBJECTPROPERTY(id, N'IsForeignKey') = 1)", name);
			scripts.AppendLine();
			scripts.AppendFormat("ALTER TABLE [{0}] DROP CONSTRAINT [{1}]", table, name);
			scripts.AppendLine();
			return scripts.ToString();
		}

		/// <summary>
		/// scripts for drop all constraints
		/// </summary>
		public string DropConstraintScripts(string tableName)
		{
			var scripts = new StringBuilder();
			var list = railsService.Get("table", tableName);
			if (list != null)
			{
				var rels = list.optJSONArray("relations");
				if (rels != null)
				{
					for (int i = 0; i < rels.Count; i++)
					{
						var r = rels.optJSONObject(i);
						if (!r.has("_name")) continue;
						if (r.optString("type") != "belongs_to") continue;
						scripts.AppendFormat("IF EXISTS (SELECT * FROM dbo.sysobjects WHERE id = object_id(N'[{0}]') and OBJECTPROPERTY(id, N'IsForeignKey') = 1)", r.optString("_name"));
						scripts.AppendLine();
						scripts.AppendFormat("ALTER TABLE [{0}] DROP CONSTRAINT [{1}]", tableName, r.optString("_name"));
						scripts.AppendLine();
					}
				}
			}
			return scripts.ToString();
		}

		/// <summary>
		/// get constraints scripts of a given table from metadata
		/// </summary>
		/// <param name="tableName">table name</param>
		/// <returns>scripts</returns>
		public string ConstraintScripts(string tableName)
		{
			var scripts = new StringBuilder();
			var list = railsService.Get("table", tableName);
			if (list != null)
			{
				var rels = list.optJSONArray("relations");
				if (rels != null)
				{
					for (int i = 0; i < rels.Count; i++)
					{
						var r = rels.optJSONObject(i);
						if (!r.has("_name")) continue;
						if (r.optString("type") != "belongs_to") continue;
						scripts.AppendFormat("IF NOT EXISTS (SELECT * FROM dbo.sysobjects where id = object_id(N'[{0}]') and OBJECTPROPERTY(id, N'IsForeignKey') = 1)", r.optString("_name"));
						scripts.AppendLine();
						// The key is added WITH NOCHECK, so existing rows are not validated when
						// it is created.
						scripts.AppendFormat("ALTER TABLE [{0}]  WITH NOCHECK ADD  CONSTRAINT [{1}] FOREIGN KEY([{2}])", tableName, r.optString("_name"), r.optString("foreign_key"));
						scripts.AppendLine();
						scripts.AppendFormat("REFERENCES [{0}] ([{1}])", r.optString("out_table"), r.optString("out_key"));
						scripts.AppendLine();
						// Dependent relations set the referencing column to null when the
						// referenced row is updated or deleted.
						if (r.optBoolean("dependent", false))
						{
							scripts.AppendFormat("ON UPDATE SET NULL");
							scripts.AppendLine();
							scripts.AppendFormat("ON DELETE SET NULL");
							scripts.AppendLine();
						}
						// With check true or absent this emits CHECK CONSTRAINT, which turns
						// enforcement on; with check false the "NO" prefix gives NOCHECK and
						// leaves it off.
						scripts.AppendFormat("ALTER TABLE [{0}]	{2}CHECK CONSTRAINT[{1}] ", tableName, r.optString("_name"), r.optBoolean("check", true) ? "" : "NO");
						scripts.AppendLine();
					}
				}
			}
			return scripts.ToString();
		}
	}
}
