/*
 * Provides a text box whose drop-down is a lookup grid, held by a MultiGridEditor and its
 * GridControl. Down, Enter and Tab open the drop-down. Escape, and Enter or Tab while the list is
 * open, go to the key-down handling, and Backspace or Delete clear the whole text. Opening the
 * drop-down first reloads the grid from the typed text or from all rows, depending on whether rows
 * are loaded and whether a condition changed. Properties forward to the editor or its grid, so
 * View must be set before conditions or drop-downs are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Data;

using Framework.WinControls.C1;
using Nii.JSON;
using C1.Win.C1FlexGrid;


namespace Framework.Picklist
{
    /// <summary>
    /// Represents a multi column combo that picks its value from a lookup grid.
    /// </summary>
    public class MultiGrid : UITypeEditorControl
    {
        private MultiGridEditor editor;

        /// <summary>
        /// 创建MultiGrid新实例。
        /// </summary>
        public MultiGrid()
        {
            BackColor = Color.White;
            // The editor owns the grid; every grid property below goes through it.
            editor = new MultiGridEditor();
            Editor = editor;
            AllowTyping = true;
        }

        public override bool PreProcessMessage(ref Message msg)
        {
            switch (msg.Msg) 
            {
                case 256: //WM_KEYDOWN

                    // WParam carries only the virtual key code, so KeyCode ignores Shift, Ctrl and
                    // Alt; Shift+Tab is handled like Tab.
                    KeyEventArgs ke = new KeyEventArgs((Keys)(int)msg.WParam);

                    switch (ke.KeyCode)
                    {
                        case Keys.Down:
                            {
                                if (!this.Dropped)
                                {
                                    this.OnDropDown(new EventArgs());
                                }
                                // Returning true swallows the key, even when the list is already
                                // open.
                                return true;
                            }
                        case Keys.Escape:
                            {
                                this.OnKeyDown(ke);

                                return true;
                            }
                        case Keys.Enter:
                        case Keys.Tab:
                            {
                                if (!Dropped)
                                {
                                    OnDropDown(new EventArgs());
                                }
                                else
                                {
                                    // With the list open, Enter or Tab goes to the control's
                                    // key-down handling instead of moving focus.
                                    this.OnKeyDown(ke);
                                }

                                return true;
                            }
                        case Keys.Back:
                        case Keys.Delete:
                            if (editor != null)
                            {
                                // Backspace and Delete clear all of the text rather than one
                                // character, and the key itself is swallowed.
                                this.Text = string.Empty;
                            }
                            return true;
                        default:
                            break;
                    }

                    break;
                default:
                    break;
            }

            // All other keys and messages go through normal processing.
            return false;            
        }

        protected override void OnDropDown(EventArgs e)
        {
            // Reloads when the grid is empty or a condition changed. LookupData and a DataTable
            // source must already exist, from View.
            if (editor.Flex.DataSource == null || ((DataTable)editor.Flex.DataSource).Rows.Count < 1 || editor.Flex.LookupData.HasChangedWhere)
            {
                // A changed condition lists all rows even when text is typed, so the new filter
                // takes effect first.
                if (string.IsNullOrEmpty(this.Text) || editor.Flex.LookupData.HasChangedWhere)
                {
                    editor.Flex.Query("*");
                }
                else
                {
                    editor.Flex.Query(this.Text);
                }
            }
            else
            {
                // With rows present and no text, the loaded rows are kept. Typed text re-queries,
                // which returns the cached result when the keyword and conditions are unchanged.
                if (!string.IsNullOrEmpty(this.Text))
                {
                    editor.Flex.Query(this.Text);
                }
            }

            base.OnDropDown(e);
        }

        private bool ValidatingInput(string text)
        {
            // Empty text is rejected with false.
            if (!string.IsNullOrEmpty(text))
            {
                // The selected row already matches the text exactly, so the text is accepted and
                // the list is opened.
                if (editor.SelectRow != null && editor.SelectRow[KeyColumn] != null && editor.SelectRow[KeyColumn].ToString() == text)
                {
                    if (!Dropped)
                    {
                        // Opens through the base so the override above does not query the list
                        // again.
                        base.OnDropDown(new EventArgs());
                    }

                    return true;
                }

                // Without LookupData nothing can be checked, so the text is accepted.
                if (editor.Flex.LookupData == null)
                {
                    return true;
                }

                // Looks only at rows loaded so far, comparing the key column text exactly.
                foreach (DataRow dr in editor.Flex.LookupData.DataSource.Rows)
                {
                    if (dr[KeyColumn].ToString() == text)
                    {
                        Text = dr[KeyColumn].ToString();
                        
                        if (!Dropped)
                        {
                            base.OnDropDown(new EventArgs());
                        }

                        return true;
                    }
                }

                // Falls back to a service search. No match clears the grid and the text and
                // returns false.
                int count = editor.Flex.Query(this.Text);
                if (count <= 0)
                {
                    editor.Flex.DataSource = null;
                    this.Text = string.Empty;
                }
                else
                {
                    if (!Dropped)
                    {
                        base.OnDropDown(new EventArgs());
                    }
                }

                return count > 0;
            }

            return false;
        }

        #region Properties

        /// <summary>
        /// 获取或设置控件逻辑条件。
        /// </summary>
        public string LogicCondition
        {
            get { return editor.Flex.LogicCondition; }
            set { editor.Flex.LogicCondition = value; }
        }

        /// <summary>
        /// 获取当前选定行。
        /// </summary>
        public Row SelectRow
        {
            get { return editor.SelectRow; }
        }

        public DataRowView SelectDataRowView
        {
            get
            {
                // Throws when nothing is selected; returns null when the row is not bound to a
                // DataRowView.
                return editor.SelectRow.DataSource as DataRowView;
            }
        }

        /// <summary>
        /// 获取或设置是否自动调整列宽。
        /// </summary>
        public bool AutoResize
        {
            get { return editor.Flex.AutoResize; }
            set { editor.Flex.AutoResize = value; }
        }

        public AllowResizingEnum AllowResizing
        {
            get { return editor.Flex.AllowResizing; }
            set { editor.Flex.AllowResizing = value; }
        }

        public JSONObject View
        {
            get { return editor.Flex.View; }
            set { editor.Flex.View = value; }
        }

        public string KeyColumn
        {
            get { return editor.KeyColumn; }
            // The column that supplies the value and is matched against typed text; the editor
            // defaults it to number.
            set { editor.KeyColumn = value; }
        }

        public string StyleInfo
        {
            get { return editor.Flex.StyleInfo; }
            set { editor.Flex.StyleInfo = value; }
        }

        #endregion

    }
}
