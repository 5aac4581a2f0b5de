/*
 * Provides a DevExpress spin-edit repository item with its buttons removed, so the value is typed
 * rather than stepped. It owns a designer component container, which Dispose releases before
 * disposing the base.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;

namespace Framework.Rails.Gui.Controls
{
    public class XRepositoryItemSpinEdit : RepositoryItemSpinEdit
    {
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// The owned container is disposed only on an explicit Dispose(true), and only if
        /// InitializeComponent has created it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Buttons.Clear();
        }

        #endregion

        public XRepositoryItemSpinEdit()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding the item to the given container ties its lifetime to that container, which
        /// disposes it when the container is disposed.
        /// </summary>
        public XRepositoryItemSpinEdit(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
                InitializeComponent();
            }
        }

    }
}
