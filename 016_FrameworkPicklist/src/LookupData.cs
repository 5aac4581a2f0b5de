/*
 * Holds the search results for one named dataset and loads their rows in batches from the picklist
 * service. Query sends the keyword, combined filter and order to the service and keeps the
 * returned DataSet. Its "ids" table lists every match, and its second table holds the rows loaded
 * so far. Visit is called with the grid's top row while scrolling; when the view nears the end of
 * the loaded rows, it fetches the next batch by id and merges it in.
 */
using System;
using System.Data;
using System.Collections.Generic;

using Framework.ClientComponents;

namespace Framework.Picklist
{
    public class LookupData : ILookupData
    {
        /// <summary>
        /// Lead distance: a batch is fetched once the top visible row comes within 50 rows of the
        /// end of the loaded rows.
        /// </summary>
        private readonly int RELOAD_SIZE = 50;

        private DataSet cache;

        private IPicklistService picklistService;

        private string _name;
        private string _keyword;

        private bool hasChangedWhere;
        /// <summary>
        /// Number of data rows loaded so far; the next batch starts at this index in the ids table.
        /// </summary>
        private int _cursor;

        private string _where = string.Empty;

        private string _order = string.Empty;

        private string _viewCondition = string.Empty;
        private string _logicCondition = string.Empty;

        /// <summary>
        /// Batch size for each fetch made while scrolling.
        /// </summary>
        private int _cacheSize = 200;

        public LookupData(string name)
        {
            _name = name;

            // Placeholder with the expected tables, so DataSource and Count work before the first
            // query; Count is 0 then.
            cache = new DataSet(name);

            DataTable table = new DataTable("ids");
            table.Columns.Add("id", typeof(int));
            cache.Tables.Add(table);

            table = new DataTable("data");

            table.Columns.Add("id", typeof(System.Int32));
            table.Columns.Add("number", typeof(System.String));
            table.Columns.Add("name", typeof(System.String));

            cache.Tables.Add(table);
        }

        public bool HasChangedWhere
        {
            get { return hasChangedWhere; }
        }

        public int CacheSize
        {
            get { return _cacheSize; }
            set { _cacheSize = value; }
        }

        public DataTable DataSource
        {
            get
            {
                if (cache == null)
                {
                    return null;
                }

                // Takes the second table by position, since Query replaces the DataSet with
                // whatever the service returns.
                return cache.Tables[1];
            }
        }

        public int Count
        {
            get
            {
                if (cache == null)
                {
                    return 0;
                }

                // This is the total number of matches, not the number of rows loaded.
                return cache.Tables["ids"].Rows.Count;
            }
        }

        public string Where
        {
            get { return _where; }
            set
            {
                if (_where != value)
                {
                    _where = value;
                }
            }
        }

        public string ViewCondition
        {
            get { return _viewCondition; }
            set
            {
                if (_viewCondition != value)
                {
                    _viewCondition = value;
                    // Replaces Where outright and forgets the cached keyword; a logic condition
                    // already set marks Where changed, so Query rebuilds Where from both.
                    Where = _viewCondition;
                    _keyword = null;
                    if (!string.IsNullOrEmpty(_logicCondition))
                        hasChangedWhere = true;
                }
            }
        }

        public string LogicCondition
        {
            get { return _logicCondition; }
            set
            {
                if (_logicCondition != value)
                {
                    _logicCondition = value;
                    // A logic change marks the filter dirty; Query then rebuilds Where from
                    // both conditions.
                    hasChangedWhere = true;
                }
            }
        }

        public string Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public int Query(string keyword)
        {
            // The same keyword with no condition change returns the cached count without calling the
            // service.
            if (_keyword != keyword || HasChangedWhere)
            {
                // The service is looked up on first use and kept for later calls.
                if (picklistService == null)
                {
                    picklistService = ServiceRepository.Instance.GetService<IPicklistService>();
                }

                if (HasChangedWhere)
                {
                    // Example: view "a=1" and logic "b=2" give "(a=1) AND (b=2)"; with no view
                    // condition only the logic condition is used, and with no logic condition only
                    // the view condition is used.
                    _where = string.IsNullOrEmpty(_logicCondition) ? _viewCondition : (!string.IsNullOrEmpty(_viewCondition) ? string.Format("({0}) AND ({1})", _viewCondition, _logicCondition) : _logicCondition);
                }

                // Replaces the whole cache, so rows loaded by earlier Visit calls are dropped.
                cache = picklistService.Query(_name, keyword, _where, _order);

                // The cursor starts after whatever rows the service returned in the data table.
                _cursor = cache.Tables[1].Rows.Count;

                _keyword = keyword;
                 
                hasChangedWhere = false;
            }

            // Returns the total number of matching ids, which can exceed the rows loaded.
            return cache.Tables["ids"].Rows.Count;
        }

        public DataTable QueryByIds(int[] ids)
        {
            if (ids.Length > 0)
            {
                if (picklistService == null)
                {
                    picklistService = ServiceRepository.Instance.GetService<IPicklistService>();
                }

                return picklistService.QueryByIds(_name, ids);
            }

            // An empty id array returns null without calling the service; the cache is never
            // touched here.
            return null;
        }

        public void Visit(int cursor)
        {
            // Nothing is left to fetch. The placeholder cache has 0 ids and cursor 0, so Visit
            // does nothing before the first query, and picklistService is therefore set whenever
            // Synchronization runs.
            if (_cursor >= Count)
            {
                return;
            }

            // Example: with 1000 ids and 200 rows loaded, top row 160 gives 210 > 200 and loads a
            // batch. Top row 100 gives 150 and does not.
            if (cursor + RELOAD_SIZE > _cursor)
            {
                Synchronization();
            }
        }

        private void Synchronization()
        {
            DataRowCollection ids = cache.Tables["ids"].Rows;

            List<int> rowIdList = new List<int>();
            // Takes up to CacheSize ids from the cursor, cut at the end of the ids table. With
            // 1000 ids and cursor 900 only 100 are taken, the cursor becomes 1000, and later Visit
            // calls return early.
            for (int i = _cursor; i < (_cursor + _cacheSize); i++)
            {
                if (i < ids.Count)
                {
                    rowIdList.Add((int)ids[i]["id"]);
                }
            }

            if (rowIdList.Count > 0)
            {
                DataTable values = picklistService.QueryByIds(_name, rowIdList.ToArray());

                // Merges into the same table the grid is bound to after a query, so the grid is
                // not rebound.
                cache.Tables[1].Merge(values);
                _cursor += rowIdList.Count;
            }
        }

    }
}
