namespace Framework.Rails.Gui
{
    partial class CatalogList
    {
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CatalogList
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Name = "CatalogList";
            this.Size = new System.Drawing.Size(31, 28);
            this.ResumeLayout(false);
        }
    }
}
