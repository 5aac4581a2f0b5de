/*
 * Menu pieces for the search tool bar. PerformSearchCommand takes the text last typed into the
 * search box as the pattern and starts a search. SearchTypesMenuBuilder makes one item per search
 * type from the server's search_info configuration. It tags each item with that config plus an
 * added "_name" and picks the starting SearcherService.SearchInfo. Clicking a type item makes its
 * config current. SearchResultMenuBuilder lists the cached results newest first, with their row
 * counts, and clicking one shows that result again without a new query.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using Framework.Kernel;
using Framework.Rails;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Rails.Gui;
using Suite.BravoTec.Services;
using Suite.BravoTec.Gui;
using Nii.JSON;
using Framework.WinControls;
using C1.Win.C1FlexGrid;
using Framework;

namespace Suite.BravoTec.Commands
{
    public class PerformSearchCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // FindPattern is set before Search because a new pattern goes into the history and
            // sets the service's Cando flag. An unchanged pattern leaves Cando as it was, so
            // Search may give the new-keyword warning instead of querying.
            SearcherService.FindPattern = SearcherService.InputFindPattern;
            SearcherService.Search();
        }
    }

    public class SearchTypesMenuBuilder : ISubmenuBuilder
    {
        #region ISubmenuBuilder Members

        public ToolStripItem[] BuildSubmenu(Codon codon, object owner)
        {
            IRailsService railsService = ServiceRepository.Instance.GetService<IRailsService>();

            List<ToolStripItem> list = new List<ToolStripItem>();
            // When the server gives no search_info object, the builder returns null rather than an
            // empty array.
            JSONObject searchInfo = railsService.Get("search", "search_info") as JSONObject;
            if(null != searchInfo){
                JSONObject searchs = searchInfo.optJSONObject("searchs");
                // The loop walks searchs by index, and the indexer yields each entry's key. That
                // key is the type name used as item Name, as Tag "_name" and as the result key.
                for (int i = 0; i < searchs.Count; i++)
                {
                    string sname = searchs[i] as string;
                    JSONObject searchItem = searchs.optJSONObject(sname);
                    // A caption of "-" becomes a separator. The continue also skips the i == 0
                    // default below, so a leading separator leaves SearchInfo to a LastType match.
                    if (searchItem.optString("caption") == "-")
                    {
                        ToolStripSeparator hr = new ToolStripSeparator();
                        list.Add(hr);
                        continue;
                    }
                    SearchMenuItem menuItem = new SearchMenuItem(searchItem.optString("caption"));
                    menuItem.Name = sname;
                    if(!string.IsNullOrEmpty(searchItem.optString("image")))menuItem.Image = ResourceService.GetBitmap(searchItem.optString("image"));
                    //记录名称
                    menuItem.Tag = (searchItem.put("_name", sname) as JSONObject);
                    menuItem.Description = searchItem.optString("caption");
                    list.Add(menuItem);
                    // The first type is the default, and the type saved as LastType overrides it.
                    // With entries a, b, c and LastType "b", SearchInfo is set to a and then to b.
                    // Each set raises SearchInfoChanged and sets Cando.
                    if (i == 0)
                        SearcherService.SearchInfo = menuItem.Tag as JSONObject;
                    if (sname == SearcherService.Properties.Get("LastType", string.Empty))
                    {
                        SearcherService.SearchInfo = menuItem.Tag as JSONObject;
                    }
                }
            }
            else
            {
                return null;
            }
            return list.ToArray();
        }

        class SearchMenuItem : MenuCommand
        {
            public SearchMenuItem(string text)
                : base(Framework.Kernel.StringParser.Parse(text))
            {
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                // OwnerItem is the drop-down that holds this item, so the chosen type's caption
                // and image show on the drop-down itself.
                this.OwnerItem.Text = this.Text;
                this.OwnerItem.Image = this.Image;

                if (Tag is JSONObject)
                {
                    SearcherService.SearchInfo = this.Tag as JSONObject;
                }
            }
        }

        #endregion
    }

    public class SearchResultMenuBuilder : ISubmenuBuilder
    {
        public ToolStripItem[] BuildSubmenu(Codon codon, object owner)
        {
            List<ToolStripItem> list = new List<ToolStripItem>();
            // With no cached results the builder returns null.
            if (SearcherService.Names.Count > 0)
            {
                foreach (string name in SearcherService.Names)
                {
                    Result r = SearcherService.GetResultByName(name);
                    ResultMenuItem menuItem = new ResultMenuItem(r.SearchInfo.optString("caption"));
                    // Labels read as caption plus row count, for example "Orders (12)", and the
                    // active result is checked.
                    menuItem.Text = string.Format("{0} ({1})",menuItem.Text,r.Count);
                    menuItem.Name = name;
                    if (!string.IsNullOrEmpty(r.SearchInfo.optString("image"))) menuItem.Image = ResourceService.GetBitmap(r.SearchInfo.optString("image"));
                    menuItem.Description = r.SearchInfo.optString("caption");
                    menuItem.Checked = (name == SearcherService.ActiveResule);
                    list.Add(menuItem);
                }
            }
            else
            {
                return null;
            }
            return list.ToArray();
        }

        class ResultMenuItem : MenuCommand
        {
            public ResultMenuItem(string text)
                : base(Framework.Kernel.StringParser.Parse(text))
            {
            }

            protected override void OnClick(EventArgs e)
            {
                base.OnClick(e);
                // Name holds the result key, so the cached Result is found directly. Active only
                // shows its existing view and count again, and no query runs.
                Result r = SearcherService.GetResultByName(this.Name);
                r.Active();
                this.OwnerItem.Text = this.Text;
                this.OwnerItem.Image = this.Image;
            }
        }
    }
}
