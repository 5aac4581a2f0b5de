/*
 * A self-painted vertical list control. ListBar keeps an ItemCollection of Item objects, stacks
 * them from FirstVisibleIndex downward and paints them in ViewStyle colors. Mouse input is
 * hit-tested through HitInfo: moves repaint only the previously and newly hovered objects, and a
 * left-button release on an item can make it the stuck (selected) item and raises ItemClicked. The
 * scroll buttons or the wheel shift FirstVisibleIndex by one. UpdateAll is the shared refresh path
 * (layout, new cached hit result, invalidate) and is skipped between BeginUpdate and EndUpdate.
 * Item holds caption, image and sizes, and derives its image and text rectangles from the Bounds
 * that ListBar assigns.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
namespace Framework.WinControls.OutlookControl
{
    #region ListBar

    /// <summary>
    /// Makes ItemClicked the event the forms designer wires up when the control is double-clicked.
    /// </summary>
    [DefaultEvent("ItemClicked")]
    public class ListBar : System.Windows.Forms.UserControl
    {
        #region 字段 

        /// <summary>
        /// Besides the constructor and OnSizeChanged, it can also be replaced through the internal
        /// BarClientRect setter.
        /// </summary>
        private Rectangle m_BarClientRect;
        /// <summary>
        /// Backing delegate for ItemClicked; OnItemClicked reads it once into a local before
        /// invoking.
        /// </summary>
        private System.EventHandler m_ItemClicked;

        private ImageList m_ImageList = null;    //显示的图象集合
        /// <summary>
        /// When false, clicks never change m_StuckenItem; every item click raises ItemClicked and
        /// invalidates the whole control.
        /// </summary>
        private bool m_AllowItemsStuck = true;   //允许选择了一个Item后，Item状态被保持		
        private Icon m_UpButtonIcon = null;      //向上滚动按钮的外观
        private Icon m_DownButtonIcon = null;    //向下滚动按钮的外观		
        //外观样式
        ViewStyle m_ViewStyle = null;
        /// <summary>
        /// Compared with each new hit result in OnMouseMove so only changes cause repainting; set
        /// to null on mouse leave and rebuilt in UpdateAll.
        /// </summary>
        HitInfo m_LastHitInfo = null;  //系统消息hittest的结果		

        /// <summary>
        /// Drawn with the selected colors; clicking it again while sticking is allowed raises no
        /// ItemClicked.
        /// </summary>
        private Item m_StuckenItem = null;  //被选择的项目		
        //参数
        private bool m_BeginUpdate = false;  //是否暂停更新显示
        private HorizontalAlignment m_ItemsTextAlign = HorizontalAlignment.Left;  //Items显示文本的格式
        //数据成员
        private ItemCollection m_pItems = null;    //明细集合
        private Color m_ItemsTextColor = Color.Black;  //Item的文本颜色
        private Font m_ItemsFont = null;           //ItemsFont
        private ItemsStyle m_ItemsStyle = ItemsStyle.SmallIcon;  //Items的风格：大/小
        /// <summary>
        /// Items before this index get no new bounds in CalculateBarInfo and are not drawn;
        /// scrolling moves it by exactly one.
        /// </summary>
        private int m_FirstVisibleItem = 0;        //显示区域内第一个可见的Item的索引
        //显示常量
        private int BAR_HEAD = 1;
        private int BAR_LEFT_SPACE = 2;
        private int BAR_RIGHT_SPACE = 1;
        #endregion

        #region 事件

        //Bar的Items被单击后发生事件
        public event System.EventHandler ItemClicked
        {
            // Synchronized locks on the instance, so concurrent add and remove cannot lose a
            // combined handler.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                m_ItemClicked = (EventHandler)Delegate.Combine(m_ItemClicked, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                m_ItemClicked = (EventHandler)Delegate.Remove(m_ItemClicked, value);
            }
        }
        //向Bar添加Item时发生
        private void OnItemAdd(object sender, EventArgs e)
        {
            UpdateAll();
        }
        #endregion

        #region 构造和析构
        /// <summary>
        /// InitializeComponent runs first and sets Size, which fires OnSizeChanged while m_pItems
        /// is still null; that is why OnSizeChanged checks Items for null.
        /// </summary>
        public ListBar()
        {
            InitializeComponent();
            //设置绘图属性
            this.SetStyle(ControlStyles.ResizeRedraw, true);   //控件大小改变时重绘
            // With UserPaint and AllPaintingInWmPaint all drawing happens in OnPaint, and
            // OptimizedDoubleBuffer renders it off-screen to avoid flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);   //自绘

            // A copy of the control font at construction; later changes to Font do not reach
            // ItemsFont.
            m_ItemsFont = (Font)this.Font.Clone();
            m_pItems = new ItemCollection();
            m_pItems.ItemAdd += new EventHandler(OnItemAdd);
            m_ViewStyle = new ViewStyle();
            // Any ViewStyle change raises StyleChanged, which relays out and repaints through
            // OnViewStyleChanged.
            m_ViewStyle.StyleChanged += new ViewStyleChangedEventHandler(OnViewStyleChanged);
            m_ViewStyle.BarClientAreaColor = this.BackColor;
            // Loads the icons as manifest resources named relative to this type's namespace.
            m_UpButtonIcon = new Icon(this.GetType(), "up.ico");
            m_DownButtonIcon = new Icon(this.GetType(), "down.ico");
            // Taken from the client size at construction and refreshed on size changes.
            // ItemFullyVisible, IsLastVisible and both scroll button rects read it.
            m_BarClientRect = new Rectangle(new Point(0, 0), this.ClientSize);
        }

        /// <summary>
        /// True only if the whole item rectangle lies inside the client area; an item clipped at
        /// the bottom returns false.
        /// </summary>
        internal bool ItemFullyVisible(Item item)
        {
            return m_BarClientRect.Contains(item.Bounds);
        }
        /// <summary>
        /// Checks only that the item's index is at or after the first visible one, not whether it
        /// lies above the bottom edge; items not in the collection return false.
        /// </summary>
        public bool IsItemVisible(Item item)
        {
            if (Items.Contains(item))
                return item.Index >= FirstVisibleIndex;
            else
                return false;
        }

        /// <summary>
        /// Like ItemsStyle and ItemsFont, the setter does not repaint or relay out; changes appear
        /// on the next paint or UpdateAll.
        /// </summary>
        public HorizontalAlignment ItemsTextAlign
        {
            get
            {
                return m_ItemsTextAlign;
            }
            set
            {
                m_ItemsTextAlign = value;
            }
        }

        public ItemsStyle ItemsStyle
        {
            get
            {
                return m_ItemsStyle;
            }
            set
            {
                m_ItemsStyle = value;
            }
        }
        public Font ItemsFont
        {
            get
            {
                return m_ItemsFont;
            }
            set
            {
                m_ItemsFont = value;
            }
        }
        /// <summary>
        /// Resolves UseDefault in two steps: the control's own style, then ViewStyle.BarItemsStyle,
        /// then IconSelect. With both set to UseDefault the result is IconSelect.
        /// </summary>
        internal ItemsStyle ItemsStyleCurrent
        {
            get
            {
                ItemsStyle itemstyle = this.ItemsStyle;
                if (this.ItemsStyle == ItemsStyle.UseDefault)
                    itemstyle = this.ViewStyle.BarItemsStyle;
                if (itemstyle == ItemsStyle.UseDefault)
                    itemstyle = ItemsStyle.IconSelect;
                return itemstyle;
            }
        }

        internal Rectangle BarClientRect
        {
            get
            {
                return m_BarClientRect;
            }
            set
            {
                m_BarClientRect = value;
            }

        }
        internal int FirstVisibleIndex
        {
            get
            {
                return m_FirstVisibleItem;
            }
            set
            {
                m_FirstVisibleItem = value;
            }
        }
        /// <summary>
        /// True when there are no items or the last item ends above the client bottom. With a
        /// 344-pixel client, a last item ending at 350 gives false, so the down button shows;
        /// ending exactly at 344 also counts as not visible.
        /// </summary>
        internal bool IsLastVisible
        {
            get
            {
                if (Items.Count < 1 || Items[Items.Count - 1].Bounds.Bottom < BarClientRect.Bottom)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Builds a new StringFormat on each call. SmallIcon always aligns text left whatever
        /// ItemsTextAlign says; other styles map Center, Left and Right to Center, Near and Far.
        /// </summary>
        internal StringFormat ItemsStringFormat
        {
            get
            {
                StringFormat stringFormat = new StringFormat();
                stringFormat.LineAlignment = StringAlignment.Near;
                if (ItemsStyleCurrent == ItemsStyle.SmallIcon)
                {
                    stringFormat.Alignment = StringAlignment.Near;
                    return stringFormat;
                }
                if (ItemsTextAlign == HorizontalAlignment.Center)
                {
                    stringFormat.Alignment = StringAlignment.Center;
                }
                if (ItemsTextAlign == HorizontalAlignment.Left)
                {
                    stringFormat.Alignment = StringAlignment.Near;
                }
                if (ItemsTextAlign == HorizontalAlignment.Right)
                {
                    stringFormat.Alignment = StringAlignment.Far;
                }
                return stringFormat;
            }
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private System.ComponentModel.Container components = null;

        #region 方法

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.Name = "ListBar";
            this.Size = new System.Drawing.Size(160, 344);
        }

        private void OnViewStyleChanged(object sender, ViewStyleEventArgs e)
        {
            UpdateAll();
        }

        /// <summary>
        /// Clears to the ViewStyle background first, so with no items only the background is
        /// painted.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            //暂停更新时不绘制
            if (m_BeginUpdate) return;
            //清除绘图区域   
            e.Graphics.Clear(m_ViewStyle.BarClientAreaColor);
            if (Items.Count > 0)
            {
                DrawVisibleBarItems(e.Graphics);
                DrawScrollButtons(e.Graphics);
            }
        }
        /// <summary>
        /// Draws from FirstVisibleIndex to the end of the list; items past the bottom edge are
        /// clipped by the control.
        /// </summary>
        private void DrawVisibleBarItems(Graphics g)
        {
            for (int i = FirstVisibleIndex; i < Items.Count; ++i)
            {
                Item item = Items[i];
                Point mousePoint = this.PointToClient(Control.MousePosition);
                //绘制Item
                bool hot = item.Bounds.Contains(mousePoint) && IsItemVisible(item) && !UpScrollBtnRect.Contains(mousePoint) && !DownScrollBtnRect.Contains(mousePoint);
                DrawItem(g, item, hot, Control.MouseButtons == MouseButtons.Left);
            }
        }
        /// <summary>
        /// Three cases: the stuck item gets selected fill and text colors; a hot item gets the
        /// pressed or hot fill; any other item is erased with the background color.
        /// </summary>
        private void DrawItem(Graphics g, Item item, bool hot, bool pressed)
        {
            SolidBrush textBrush = new SolidBrush(hot ? m_ViewStyle.BarItemHotTextColor : m_ViewStyle.BarItemTextColor);
            ItemsStyle itemsStyle = ItemsStyleCurrent;
            //绘制Item
            if (hot || item.Equals(m_StuckenItem))
            {
                Rectangle itemRect = new Rectangle(item.Bounds.Location, item.Bounds.Size);
                if (itemsStyle == ItemsStyle.IconSelect)
                {
                    // In IconSelect only a 34 by 34 square around a 32-pixel icon is highlighted.
                    // With Width 160 it starts at x = (160 - 32) / 2 - 1 = 63 and spans to 97,
                    // centered on 80.
                    itemRect = new Rectangle((Width - 32) / 2 - 1, item.Bounds.Y + 2, 34, 34);
                }
                if (!(item.Equals(m_StuckenItem))) //绘制HotBack
                {
                    g.FillRectangle(new SolidBrush(pressed ? m_ViewStyle.BarItemPressedColor : m_ViewStyle.BarItemHotColor), itemRect);
                }
                else  //绘制选择状态
                {
                    g.FillRectangle(new SolidBrush(m_ViewStyle.BarItemSelectedColor), itemRect);
                    textBrush = new SolidBrush(m_ViewStyle.BarItemSelectedTextColor);
                }
                //绘制Item边框
                g.DrawRectangle(new Pen(m_ViewStyle.BarItemBorderHotColor), itemRect);
            }
            else
            {
                // One pixel wider and taller than the bounds because DrawRectangle's outline
                // reaches x + width and y + height, so this also erases an earlier hot border.
                g.FillRectangle(new SolidBrush(m_ViewStyle.BarClientAreaColor), item.Bounds.X, item.Bounds.Y, item.Bounds.Width + 1, item.Bounds.Height + 1);
            }
            //绘制image
            if (item.Image != null)
            {
                g.DrawImage(item.Image, item.ImageRect);
            }
            g.DrawString(item.Caption, ItemsFont, textBrush, item.TextRect, ItemsStringFormat);
        }
        /// <summary>
        /// Returns an ImageList image only in SmallIcon style and for an index from 0 to Count - 1;
        /// otherwise it returns null.
        /// </summary>
        private Image GetImage(int imageIndex)
        {
            if (imageIndex > -1)
            {
                if (ItemsStyleCurrent == ItemsStyle.SmallIcon)
                {
                    if ((ImageList != null) && (imageIndex < ImageList.Images.Count))
                        return ImageList.Images[imageIndex];
                }
            }
            return null;
        }
        /// <summary>
        /// Each button is drawn only while it is visible. It is hot while the mouse is over it and
        /// pressed while the left button is also down. Colors come from ViewStyle.staticViewStyle
        /// rather than m_ViewStyle.
        /// </summary>
        private void DrawScrollButtons(Graphics g)
        {
            Point mousePoint = this.PointToClient(Control.MousePosition);
            if (IsUpScrollBtnVisible)
            {
                //画上滚动按钮
                Rectangle upScrollBtnRect = UpScrollBtnRect;
                bool hot = upScrollBtnRect.Contains(mousePoint);
                Painter.DrawButton(g, Framework.WinControls.OutlookControl.ViewStyle.staticViewStyle, upScrollBtnRect, hot, hot, (Control.MouseButtons == MouseButtons.Left) && hot);
                //绘制上滚动按钮的图标
                Rectangle iconRect = new Rectangle(upScrollBtnRect.X, upScrollBtnRect.Y, 13, 15);
                Painter.DrawIcon(g, m_UpButtonIcon, iconRect, false, false);
            }
            if (IsDownScrollBtnVisible)
            {
                //画下滚动按钮
                Rectangle downScrollBtnRect = DownScrollBtnRect;
                bool hot = downScrollBtnRect.Contains(mousePoint);
                Painter.DrawButton(g, Framework.WinControls.OutlookControl.ViewStyle.staticViewStyle, downScrollBtnRect, hot, hot, (Control.MouseButtons == MouseButtons.Left) && hot);
                Rectangle iconRect = new Rectangle(downScrollBtnRect.X, downScrollBtnRect.Y, 13, 15);
                Painter.DrawIcon(g, m_DownButtonIcon, iconRect, false, false);
            }
        }
        /// <summary>
        /// Paints directly through CreateGraphics outside the paint cycle for quick hover feedback.
        /// The old item is restored first and the new one drawn hot, then the scroll buttons are
        /// redrawn last so they stay on top of the items.
        /// </summary>
        private void DrawObject(HitInfo hitInfo, bool unDrawOld)
        {
            using (Graphics g = this.CreateGraphics())
            {
                //重绘上一次鼠标所在对象
                if (unDrawOld)
                {
                    if (m_LastHitInfo != null)
                    {
                        if (m_LastHitInfo.HittedObject == HittedObject.Item)
                        {
                            DrawItem(g, m_LastHitInfo.HittedItem, false, false);
                        }
                    }
                }
                //重绘鼠标当前所在对象
                if (hitInfo.HittedObject == HittedObject.Item)
                {
                    DrawItem(g, hitInfo.HittedItem, true, Control.MouseButtons == MouseButtons.Left);
                }
                DrawScrollButtons(g);
            }
        }
        /// <summary>
        /// Stacks items from BAR_HEAD with a one-pixel gap: heights 20 and 24 place the first at y
        /// 1 and the second at y 22.
        /// </summary>
        private void CalculateBarInfo()
        {
            using (Graphics g = this.CreateGraphics())
            {
                //计算每个Item的Bounds
                int itemTop = BAR_HEAD;
                for (int i = FirstVisibleIndex; i < Items.Count; ++i)
                {
                    Item item = Items[i];
                    item.BarLeftSpace = BAR_LEFT_SPACE;
                    int itemWidth = this.Width - BAR_LEFT_SPACE - BAR_RIGHT_SPACE;
                    int itemHeight = CalculateItemHeight(g, item);
                    item.Bounds = new Rectangle(BAR_LEFT_SPACE, itemTop, itemWidth, itemHeight);
                    itemTop += itemHeight + 1;
                }
            }
        }
        /// <summary>
        /// Measures the caption wrapped to the width left after margins, image area and 2 pixels,
        /// and stores it in CaptionAreaSize for TextRect. Height is the larger of caption + 8 and
        /// the image height: a 13-pixel caption with a 32-pixel image area gives 32.
        /// </summary>
        private int CalculateItemHeight(Graphics g, Item item)
        {
            item.CaptionAreaSize = g.MeasureString(item.Caption, ItemsFont, (Width - BAR_LEFT_SPACE - item.ImageAreaSize.Width - BAR_RIGHT_SPACE - 2)).ToSize();
            float itemHeight = item.CaptionAreaSize.Height + 8 > item.ImageAreaSize.Height ? item.CaptionAreaSize.Height + 8 : item.ImageAreaSize.Height;
            return (int)Math.Ceiling(itemHeight);
        }
        //系统消息
        ///////////////////////////////////////////////////
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Only left-button releases are handled; other buttons only run the base handler.
            base.OnMouseUp(e);
            //只对左键进行处理
            if (e.Button != MouseButtons.Left) return;
            //判断鼠标按下的对象
            HitInfo hitInfo = new HitInfo(new Point(e.X, e.Y), this);
            //Item的单击
            if (hitInfo.HittedObject == HittedObject.Item)
            {
                // A newly stuck item repaints the old one as normal and raises ItemClicked. The
                // new item is then drawn by the DrawObject call at the end, where hot plus stuck
                // yields the selected look.
                if (hitInfo.HittedItem.AllowStuck && m_AllowItemsStuck)
                {
                    if (!(hitInfo.HittedItem.Equals(m_StuckenItem)))
                    {
                        Item oldStuckItem = m_StuckenItem;
                        m_StuckenItem = hitInfo.HittedItem;
                        //重绘Stuck状态改变的Item
                        if (oldStuckItem != null)
                        {
                            using (Graphics g = this.CreateGraphics())
                            {
                                DrawItem(g, oldStuckItem, false, false);
                            }
                        }
                        //发生ItemClicked事件
                        OnItemClicked(hitInfo.HittedItem);
                    }
                }
                else  //发生ItemClicked事件
                {
                    // Items that cannot stick raise ItemClicked on every click and repaint the
                    // whole control.
                    OnItemClicked(hitInfo.HittedItem);
                    this.Invalidate();

                }
            }
            //上滚动按钮的单击
            if (hitInfo.HittedObject == HittedObject.UpScrollButton)
            {
                // Both scroll branches go through UpdateAll, so the new first index is laid out
                // before the next paint.
                FirstVisibleIndex--;
                UpdateAll();
            }
            //下一滚动按钮的单击
            else if (hitInfo.HittedObject == HittedObject.DownScrollButton)
            {
                FirstVisibleIndex++;
                UpdateAll();
            }
            else
                //鼠标弹起，画上滚动按钮和下滚动按钮，因为他们可能有画压下的状态
                DrawObject(hitInfo, false);
        }
        /// <summary>
        /// Redraws the last hovered object now that the left button is down, so it shows the
        /// pressed color.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            //重画最后所在对象
            if (m_LastHitInfo != null)
            {
                DrawObject(m_LastHitInfo, false);
            }

        }
        /// <summary>
        /// Repaints only when HitInfo.Compare reports a different result than the cached one, then
        /// caches the new result.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            //鼠标点击测试
            HitInfo hitInfo = new HitInfo(new Point(e.X, e.Y), this);
            if (!hitInfo.Compare(m_LastHitInfo))
            {
                DrawObject(hitInfo, true);
                m_LastHitInfo = hitInfo;
            }
        }
        /// <summary>
        /// A positive delta scrolls up one item only if not already at the top; a negative delta
        /// scrolls down one item only while the last item is still cut off. Each event moves one
        /// item whatever the delta's size.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if ((e.Delta > 0) && (FirstVisibleIndex > 0))
            {
                FirstVisibleIndex--;
                UpdateAll();
            }
            if ((e.Delta < 0) && (!IsLastVisible))
            {
                FirstVisibleIndex++;
                UpdateAll();
            }
        }
        /// <summary>
        /// A full invalidate removes any hot highlight, and the null cache makes the next move
        /// repaint.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.Invalidate();
            m_LastHitInfo = null;
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The client rectangle is refreshed before UpdateAll so layout, visibility and button
            // positions use the new size.
            m_BarClientRect = new Rectangle(new Point(0, 0), this.ClientSize);
            if (Items != null)
                UpdateAll();
        }

        /// <summary>
        /// Refreshing m_LastHitInfo after layout keeps the hover comparison in OnMouseMove in step
        /// with the new item positions.
        /// </summary>
        internal void UpdateAll()
        {
            if (!m_BeginUpdate)
            {
                CalculateBarInfo();
                Point pt = this.PointToClient(Control.MousePosition);
                m_LastHitInfo = new HitInfo(new Point(pt.X, pt.Y), this);
                this.Invalidate();
            }
        }

        //在批量绘制bar上的items时，可暂时关闭绘制功能;显着提高效率
        public void BeginUpdate()
        {
            m_BeginUpdate = true;
        }
        /// <summary>
        /// Always relays out and repaints, even if BeginUpdate was never called.
        /// </summary>
        public void EndUpdate()
        {
            m_BeginUpdate = false;
            UpdateAll();
        }
        /// <summary>
        /// Hit-tests the current cursor position, converted to client coordinates.
        /// </summary>
        public HitInfo GetHittedObject()
        {
            return new HitInfo(this.PointToClient(Control.MousePosition), this);
        }


        #endregion

        #region 属性

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ViewStyle ViewStyle
        {
            get
            {
                return m_ViewStyle;
            }
        }
        /// <summary>
        /// Repaints only when there are items; GetImage reads this list.
        /// </summary>
        public ImageList ImageList
        {
            get
            {
                return m_ImageList;
            }
            set
            {
                m_ImageList = value;
                if (Items.Count > 0)
                {
                    this.Invalidate();
                }
            }
        }
        public bool AllowItemsStuck
        {
            get
            {
                return m_AllowItemsStuck;
            }
            set
            {
                m_AllowItemsStuck = value;
            }
        }
        /// <summary>
        /// Hidden from the designer. Setting an item that allows sticking raises ItemClicked even
        /// if it is already stuck; setting null clears the selection without an event.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Item StuckenItem
        {
            get
            {
                return m_StuckenItem;
            }
            set
            {
                m_StuckenItem = value;
                if (m_StuckenItem != null && m_StuckenItem.AllowStuck)
                {
                    OnItemClicked(m_StuckenItem);
                }
                this.Invalidate(false);
            }
        }

        /// <summary>
        /// Serialized by content, so the designer writes out the collection's items rather than a
        /// new collection.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public ItemCollection Items
        {
            get
            {
                return m_pItems;
            }
            set
            {
                m_pItems = value;
            }
        }
        /// <summary>
        /// A 14 by 14 square 19 pixels from the right and 6 from the top: a 160-wide bar puts it at
        /// x 141. When hidden it is an empty rectangle, so hover checks against it fail.
        /// </summary>
        internal Rectangle UpScrollBtnRect
        {
            get
            {
                if (IsUpScrollBtnVisible)
                {
                    Rectangle rect = new Rectangle(BarClientRect.Right - 19, BarClientRect.Top + 6, 14, 14);
                    return rect;
                }
                else
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Placed 19 pixels above the bottom: a 344-pixel-high client puts it at y 325.
        /// </summary>
        internal Rectangle DownScrollBtnRect
        {
            get
            {
                if (IsDownScrollBtnVisible)
                {
                    Rectangle rect = new Rectangle(BarClientRect.Right - 19, BarClientRect.Bottom - 19, 14, 14);
                    return rect;
                }
                else
                    return new Rectangle(0, 0, 0, 0);
            }
        }
        /// <summary>
        /// Shown whenever the list is scrolled past its first item.
        /// </summary>
        internal bool IsUpScrollBtnVisible
        {
            get
            {
                if (FirstVisibleIndex > 0)
                    return true;
                else
                    return false;
            }
        }
        /// <summary>
        /// Shown while the last item still ends at or below the client bottom.
        /// </summary>
        internal bool IsDownScrollBtnVisible
        {
            get
            {
                return !IsLastVisible;
            }
        }
        #endregion

        /// <summary>
        /// The sender passed to handlers is the clicked Item, not the ListBar, with empty event
        /// arguments. The local copy keeps a handler removed on another thread from leaving a null
        /// delegate between the check and the call.
        /// </summary>
        protected void OnItemClicked(Item item)
        {
            EventHandler handler = m_ItemClicked;
            if (handler != null)
            {
                handler(item, new EventArgs());
            }
        }
    }
    #endregion


    #region Item
    /// <summary>
    /// A data holder whose layout values (Bounds, BarLeftSpace, CaptionAreaSize) are written by
    /// ListBar during layout and read back when painting.
    /// </summary>
    public class Item
    {
        #region 字段
        //外部可访问的数据成员
        private ItemType m_ItemType = ItemType.UseDefault;
        private string m_Caption = "";              //按钮文本
        private object m_Tag = null;                //与按钮相关的数据
        private bool m_Enabled = true;              //是否可用
        private bool m_Visible = true;              //是否可见
        private bool m_AllowStuck = true;           //是否允许stuck
        private Rectangle m_Bounds = new Rectangle(0, 0, 0, 0); //item的位置和大小
        /// <summary>
        /// -1 means no index assigned; IsItemVisible compares this against the first visible index.
        /// </summary>
        private int m_Index = -1;                   //Item的索引
        private Image m_Image = null;               //按钮的图片
        /// <summary>
        /// Starts at 3 but is overwritten with the bar's left margin on every layout.
        /// </summary>
        private int m_BarLeftSpace = 3;				//Image显示区域的X轴偏移
        private Size m_ImageAreaSize = new Size(0, 0); //ImageRect的Size
        private Size m_CaptionAreaSize = new Size(0, 0);  //TextRect的Size
        //显示常量
        private const int LEFT_SPACE = 4;      //Item的左边边界
        #endregion

        #region 构造
        public Item()
        {

        }
        #endregion

        #region  属性
        //公共属性
        public ItemType ItemType
        {
            get
            {
                return m_ItemType;
            }
            set
            {
                m_ItemType = value;
            }
        }

        public string Caption
        {
            get
            {
                return m_Caption;
            }
            set
            {
                m_Caption = value;
            }
        }

        public object Tag
        {
            get
            {
                return m_Tag;
            }
            set
            {
                m_Tag = value;
            }
        }
        public bool AllowStuck
        {
            get
            {
                return m_AllowStuck;
            }
            set
            {
                m_AllowStuck = value;
            }
        }
        public bool Enabled
        {
            get
            {
                return m_Enabled;
            }
            set
            {
                m_Enabled = value;
            }
        }
        public bool Visible
        {
            get
            {
                return m_Visible;
            }
            set
            {
                m_Visible = value;
            }
        }
        internal int Index
        {
            get
            {
                return m_Index;
            }
            set
            {
                m_Index = value;
            }
        }
        internal Size ImageAreaSize
        {
            get
            {
                return m_ImageAreaSize;
            }
            set
            {
                m_ImageAreaSize = value;
            }
        }
        internal Size CaptionAreaSize
        {
            get
            {
                return m_CaptionAreaSize;
            }
            set
            {
                m_CaptionAreaSize = value;
            }
        }

        /// <summary>
        /// Write-only; it is read only inside ImageRect and TextRect.
        /// </summary>
        internal int BarLeftSpace
        {
            set
            {
                m_BarLeftSpace = value;
            }
        }
        public Image Image
        {
            get
            {
                return m_Image;
            }
            set
            {
                m_Image = value;
            }
        }

        internal Rectangle Bounds
        {
            get
            {
                return m_Bounds;
            }
            set
            {

                m_Bounds = value;
            }
        }
        /// <summary>
        /// The image sits 4 pixels below the item top when its area is taller than the caption,
        /// otherwise it is centered vertically. With Y 22, height 40 and image area 16 the top is
        /// 22 + 4 + 12 = 38. Without an image a 16 by 16 square at x 3 is returned.
        /// </summary>
        internal Rectangle ImageRect
        {
            get
            {
                if (m_Image != null)
                {
                    if (m_ImageAreaSize.Height > m_CaptionAreaSize.Height)
                        return new Rectangle(m_BarLeftSpace + LEFT_SPACE, m_Bounds.Y + LEFT_SPACE, m_Image.Width, m_Image.Height);
                    else
                        return new Rectangle(m_BarLeftSpace + LEFT_SPACE, m_Bounds.Y + LEFT_SPACE + (m_Bounds.Height - m_ImageAreaSize.Height) / 2, m_Image.Width, m_Image.Height);

                }
                else
                    return new Rectangle(3, m_Bounds.Y + 4, 16, 16);
            }

        }
        /// <summary>
        /// Text starts right of the image area. When the image is taller, the text is centered plus
        /// 3 pixels: top 1, height 32 and caption 13 give 1 + 3 + 19 / 2 = 13 with integer
        /// division. Otherwise it starts 4 pixels below the top.
        /// </summary>
        internal Rectangle TextRect
        {
            get
            {
                if (m_ImageAreaSize.Height > m_CaptionAreaSize.Height)
                    return new Rectangle(m_Bounds.X + m_BarLeftSpace + m_ImageAreaSize.Width, m_Bounds.Top + 3 + (m_Bounds.Height - m_CaptionAreaSize.Height) / 2, m_CaptionAreaSize.Width, m_CaptionAreaSize.Height);
                else
                    return new Rectangle(m_Bounds.X + m_BarLeftSpace + m_ImageAreaSize.Width, m_Bounds.Top + LEFT_SPACE, m_CaptionAreaSize.Width, m_CaptionAreaSize.Height);
            }
        }
        #endregion
    }
    #endregion
}
