/*
 * Wraps the tool bar's search combo box. When the owner is assigned, it takes the inner ComboBox,
 * fills it from the pattern history and refills it whenever the FindPatterns setting changes.
 * Typed text goes to SearcherService.InputFindPattern for the search button, and Enter searches
 * directly with the box text.
 */
using System;
using System.Windows.Forms;
using Framework.Kernel;
using Suite.BravoTec.Services;

namespace Suite.BravoTec.Gui
{
	public class SearchComboBox : AbstractComboBoxCommand
	{
		private ComboBox comboBox;
	
		public SearchComboBox()
		{	
		}
		
		protected override void OnOwnerChanged(EventArgs e)
		{
			base.OnOwnerChanged(e);
			// The owner must be a ToolBarComboBox; any other owner makes this cast throw.
			ToolBarComboBox comboBoxHolder = (ToolBarComboBox)this.Owner;
			comboBox = comboBoxHolder.ComboBox;
			comboBox.Width = 300;
            comboBox.DropDownStyle = ComboBoxStyle.DropDown;
			// SearcherService.FindPattern writes FindPatterns for each new pattern, so the
			// drop-down list follows every search.
			SearcherService.Properties.PropertyChanged += new PropertyChangedEventHandler(SearchOptionsChanged);

			RefreshComboBox();
		}
		
		void SearchOptionsChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.Key == "FindPatterns") {
				RefreshComboBox();
			}
		}
		
		void RefreshComboBox()
		{
			this.comboBox.BeginUpdate();
			comboBox.Items.Clear();
            foreach (string findPattern in SearcherService.FindPatterns())
			{
				comboBox.Items.Add(findPattern);
			}
			comboBox.EndUpdate();
			// After the refill, the box text is set back to the pattern last searched.
			comboBox.Text = SearcherService.FindPattern;
			// This method runs on every history change, so the handlers are removed before being
			// added. Without that, each refresh would add one more subscription and Enter would
			// start several searches.
			comboBox.KeyDown -= new KeyEventHandler(ComboBoxKeyDown);
            comboBox.GotFocus -= new EventHandler(comboBox_GotFocus);
            comboBox.TextChanged -= new EventHandler(comboBox_TextChanged);
			comboBox.KeyDown += new KeyEventHandler(ComboBoxKeyDown);
            comboBox.GotFocus += new EventHandler(comboBox_GotFocus);
            comboBox.TextChanged += new EventHandler(comboBox_TextChanged);
		}

        /// <summary>
        /// The toolbar search button reads InputFindPattern, so the text is captured as it is typed or
        /// picked (the tool-bar button takes no focus from the box).
        /// </summary>
        void comboBox_TextChanged(object sender, EventArgs e)
        {
            SearcherService.InputFindPattern = comboBox.Text;

        }

        void comboBox_GotFocus(object sender, EventArgs e)
        {
            ToolStrip toolStrip = ((sender as Control).Parent as ToolStrip);
            // While the tool strip's first item has no text, it gets the current type's caption
            // and image. Once it has text, focusing the box saves the type's _name as LastType,
            // which SearchTypesMenuBuilder uses to pick the starting type next time.
            if (toolStrip != null && string.IsNullOrEmpty(toolStrip.Items[0].Text) && SearcherService.SearchInfo != null)
            {

                toolStrip.Items[0].Text = SearcherService.SearchInfo.optString("caption");
                toolStrip.Items[0].Image = ResourceService.GetBitmap(SearcherService.SearchInfo.optString("image"));
            }
            else
            {
                if (SearcherService.SearchInfo != null)
                {
                    SearcherService.Properties.Set<string>("LastType", SearcherService.SearchInfo.optString("_name"));
                }
            }
        }

		void ComboBoxKeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return) {
				PerformSearch();
			}
		}
		void PerformSearch()
		{
			// An empty box shows a warning instead of searching.
			if (comboBox.Text.Length > 0) {
				SearcherService.FindPattern = comboBox.Text;
				SearcherService.Search();
				comboBox.Focus();
			}else{
				StatusBarService.SetMessage("${res:Suite.BravoTec.SearchComboBox.SearchKeyWordMessage}", MessageType.Warning);
			}
		}
	}
}
