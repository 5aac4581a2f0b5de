/*
 * Supplies the styling, items and drawing helpers of a list bar. ViewStyle holds colours and an
 * item style and raises StyleChanged on every assignment. ItemCollection stamps each inserted item
 * with its position before announcing it. Painter fills a button rectangle or draws an icon in
 * whatever state the caller passes in.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Framework.WinControls.OutlookControl
{
    public enum ItemsStyle { UseDefault, SmallIcon, IconSelect }

    public enum ItemType { UseDefault }

    public enum HittedObject { None, UpScrollButton, DownScrollButton, Item }

    public delegate void ViewStyleChangedEventHandler(object sender, ViewStyleEventArgs e);

    public class ViewStyleEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Colours and item style of a ListBar; every change raises StyleChanged. staticViewStyle holds the
    /// defaults (used for the scroll buttons).
    /// </summary>
    public class ViewStyle
    {
        /// <summary>
        /// Shared and mutable: a change made here is seen by every user of the defaults, and only
        /// handlers attached to this one instance are told.
        /// </summary>
        public static ViewStyle staticViewStyle = new ViewStyle();

        Color clientArea = SystemColors.Control, text = SystemColors.ControlText, hotText = SystemColors.ControlText,
            selectedText = SystemColors.ControlText, hot = Color.FromArgb(182, 189, 210), pressed = Color.FromArgb(133, 146, 181),
            selected = Color.FromArgb(212, 213, 216), borderHot = Color.FromArgb(10, 36, 106);
        ItemsStyle itemsStyle = ItemsStyle.UseDefault;

        public event ViewStyleChangedEventHandler StyleChanged;

        public Color BarClientAreaColor { get { return clientArea; } set { Change(ref clientArea, value); } }
        public Color BarItemTextColor { get { return text; } set { Change(ref text, value); } }
        public Color BarItemHotTextColor { get { return hotText; } set { Change(ref hotText, value); } }
        public Color BarItemSelectedTextColor { get { return selectedText; } set { Change(ref selectedText, value); } }
        public Color BarItemHotColor { get { return hot; } set { Change(ref hot, value); } }
        public Color BarItemPressedColor { get { return pressed; } set { Change(ref pressed, value); } }
        public Color BarItemSelectedColor { get { return selected; } set { Change(ref selected, value); } }
        public Color BarItemBorderHotColor { get { return borderHot; } set { Change(ref borderHot, value); } }
        public ItemsStyle BarItemsStyle { get { return itemsStyle; } set { Change(ref itemsStyle, value); } }

        /// <summary>
        /// The field is written before the event fires, so handlers read the new value; the event
        /// fires even when the value is unchanged.
        /// </summary>
        void Change<T>(ref T field, T value)
        {
            field = value;
            if (StyleChanged != null) StyleChanged(this, new ViewStyleEventArgs());
        }
    }

    /// <summary>The items of a ListBar in order; each item's Index is its place, adding one raises ItemAdd.</summary>
    public class ItemCollection : CollectionBase
    {
        public event EventHandler ItemAdd;

        public Item this[int index] { get { return (Item)List[index]; } }

        public int Add(Item item) { return List.Add(item); }

        public bool Contains(Item item) { return List.Contains(item); }

        /// <summary>
        /// CollectionBase calls this once the item is in the list, so index is its final place: the
        /// third Add sets Index to 2. ItemAdd follows, so handlers see the Index already set.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((Item)value).Index = index;
            if (ItemAdd != null) ItemAdd(this, EventArgs.Empty);
        }
    }

    /// <summary>Draws the ListBar's scroll buttons.</summary>
    public static class Painter
    {
        public static void DrawButton(Graphics g, ViewStyle style, Rectangle rect, bool hot, bool border, bool pressed)
        {
            // Pressed takes precedence over hot, so a button that is both is filled with the
            // pressed colour; the client-area colour is used only when it is neither.
            using (Brush back = new SolidBrush(pressed ? style.BarItemPressedColor : hot ? style.BarItemHotColor : style.BarClientAreaColor))
                g.FillRectangle(back, rect);
            if (border)
                using (Pen pen = new Pen(style.BarItemBorderHotColor))
                    g.DrawRectangle(pen, rect);
        }

        public static void DrawIcon(Graphics g, Icon icon, Rectangle rect, bool grayed, bool pressed)
        {
            // A pressed icon shifts one pixel right and down for a sunken look; rect is a struct
            // copy, so the caller's rectangle is unchanged.
            if (pressed) rect.Offset(1, 1);
            // A grayed icon is converted to a bitmap and drawn disabled at the rectangle's corner
            // at its own size, while a normal icon is scaled into rect.
            if (grayed)
                ControlPaint.DrawImageDisabled(g, icon.ToBitmap(), rect.X, rect.Y, Color.Transparent);
            else
                g.DrawIcon(icon, rect);
        }
    }
}
