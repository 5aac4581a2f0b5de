using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Framework.Kernel;
using Nii.JSON;

namespace Framework.Filter
{
    /// <summary>
    /// Asks for the conditions of a view whose model sets "filter": the panel under
    /// /Framework/Filters/{filter} ("default" when the view names none) gets the fields of the view's
    /// dataset and the conditions last entered for the view in this session. OK (when the panel
    /// accepts it) turns the panel's result into SqlWhere, SqlOrderBy and Procedure.
    /// </summary>
    public class FilterDialog : Form
    {
        static readonly Dictionary<string, JSONObject> lastResults = new Dictionary<string, JSONObject>();
        readonly AbstractFilterPanel panel;
        readonly string viewName;

        public FilterDialog(string viewName)
        {
            this.viewName = viewName;
            JSONObject source = new ViewParser(viewName).Parse();
            panel = (AbstractFilterPanel)AddInTree.BuildItem("/Framework/Filters/" + source.optString("filter", "default"), this);
            panel.Owner = this;
            panel.Dock = DockStyle.Fill;
            panel.Source = source;
            JSONObject last;
            lastResults.TryGetValue(viewName, out last);
            panel.Result = last;

            Text = StringParser.Parse("${res:Framework.Filter.FilterDialog.Title}");
            Button ok = new Button { Text = StringParser.Parse("${res:Global.OKButtonText}") };
            Button cancel = new Button { Text = StringParser.Parse("${res:Global.CancelButtonText}"), DialogResult = DialogResult.Cancel };
            ok.Click += delegate { Accept(); };
            AcceptButton = ok;
            CancelButton = cancel;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            ClientSize = new Size(panel.Width, panel.Height + buttons.Height);
            Controls.AddRange(new Control[] { panel, buttons });
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = ShowInTaskbar = false;
        }

        public string SqlWhere { get; private set; }

        public string SqlOrderBy { get; private set; }

        public JSONObject Procedure { get; private set; }

        void Accept()
        {
            if (!panel.ReceiveDialogMessage(DialogMessage.OK) || !panel.ReceiveDialogMessage(DialogMessage.Close)) return;
            JSONObject result = panel.Result;
            lastResults[viewName] = result;
            SqlWhere = SqlFactory.GenerateWhere(result.optJSONArray("filter"));
            SqlOrderBy = SqlFactory.GenerateOrderBy(result.optJSONArray("order"));
            Procedure = SqlFactory.GenerateProcedure(result.optJSONArray("filter"));
            DialogResult = DialogResult.OK;
        }
    }
}
