/*
 * Restores the slider range from the stored search settings. On each change, and once at
 * construction, it writes the range back and sets SearcherService.DateCondition from ToSqlString,
 * so a date condition exists before the user moves the slider.
 */
using System;
using System.Windows.Forms;
using Suite.BravoTec.Services;
using Framework.WinControls.SliderControl;
using Framework.Kernel;

namespace Suite.BravoTec.Gui
{
    public class DateSlider : DateSliderBar
    {
        public DateSlider()
        {
            this.ValueChanged += new EventHandler(DateSlider_ValueChanged);
            this.ValueMin = SearcherService.Properties.Get<int>("lastValueMin", 0);
            this.ValueMax = SearcherService.Properties.Get<int>("lastValueMax", 13); ;
            DateSlider_ValueChanged(this, EventArgs.Empty);
        }

        void DateSlider_ValueChanged(object sender, EventArgs e)
        {
            SearcherService.LastValueMax = this.ValueMax;
            SearcherService.LastValueMin = this.ValueMin;
            SearcherService.DateCondition = this.ToSqlString();
        }
    }
}
