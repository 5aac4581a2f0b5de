/*
 * Builds a tool strip of drawing-tool buttons by reflection and tracks which tool is selected.
 * AddButton scans the assembly that defines ToolBase for types carrying ToolAttribute. It makes
 * one check-on-click button per type, keeps the type in the button's Tag, orders the buttons by
 * the attribute's Order and picks the first as the default tool. After that, a button click or the
 * SelectTool setter updates selectTool and the buttons' check states. Only the default-tool path
 * and clicks raise ToolChanged, after which listeners read SelectTool.
 */
using System ;
using System.Collections.Generic ;

using System.Windows.Forms ;
using System.Reflection ;
using Ixmetor.Hk.Print ;
using Ixmetor.Hk.Print.ToolBox ;

namespace Ixmetor.Hk.Print.Control
{
    public class DrawToolBox : ToolStrip
    {
        /// <summary>
        /// Current tool instance: AddButton and clicks create a fresh one through Activator, while
        /// the SelectTool setter stores the caller's object as given.
        /// </summary>
        private ToolBase selectTool ;

        /// <summary>
        /// 绘制工具条
        /// </summary>
        public DrawToolBox()
        {
        }

        //绘图工具按钮按下事件
        private EventHandler _toolChanged ;
        /// <summary>
        /// Raised by AddButton when it picks a default tool and by button clicks; assigning
        /// SelectTool does not raise it.
        /// </summary>
        public event EventHandler ToolChanged
        {
            add
            {
                _toolChanged += value ;
            }
            remove
            {
                _toolChanged -= value ;
            }
        }

        /// <summary>
        /// 设置工具条选中状态
        /// </summary>
        [System.ComponentModel.Browsable( false )]
        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        public ToolBase SelectTool
        {
            get { return this.selectTool ; }
            set
            {
                // A null value is ignored, so the previous tool and the check states stay as they
                // were.
                if (value != null)
                {
                    this.selectTool = value ;

                    // Every item is cast to ToolStripButton and its Tag to Type, so the strip may
                    // hold only buttons built by AddButton; anything else throws
                    // InvalidCastException.
                    foreach (ToolStripButton tsb in this.Items)
                    {
                        tsb.CheckState = CheckState.Unchecked ;
                        // Matching is by simple type name only, and the matching button is marked
                        // Indeterminate, which this class uses as its "selected" look instead of
                        // Checked.
                        if (((Type)tsb.Tag).Name == value.GetType().Name)
                        {
                            tsb.CheckState = CheckState.Indeterminate ;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        public void AddButton()
        {
            //自动搜索本程序集里的所有图形类并添加到工具箱
            this.Items.Clear();

            //搜寻本模块程序集并与 接口关联，动态创建出工具条
            Assembly _ass = Assembly.GetAssembly( typeof( ToolBase ) ) ;

            Type[] _allTypes = _ass.GetTypes() ;

            // Keyed by ToolAttribute.Order so the buttons come out in ascending Order;
            // SortedList.Add throws ArgumentException if two tools share one Order value.
            SortedList<int , ToolStripButton> _buttons = new SortedList<int , ToolStripButton>() ;

            foreach (Type _type in _allTypes)
            {
                // With inherit set to true, a type also matches when a base class carries the
                // attribute; only the first attribute returned is used.
                object[] _attrs = _type.GetCustomAttributes( typeof( ToolAttribute ) , true ) ;
                if (_attrs.Length > 0)
                {
                    ToolAttribute _toolAttr = _attrs[0] as ToolAttribute ;

                    ToolStripButton _button = new ToolStripButton() ;

                    _button.ToolTipText = _toolAttr.Description ;
                    if (_toolAttr.TooBoxImage != null)
                    {
                        _button.Image = _toolAttr.TooBoxImage ;
                        if (_toolAttr.ImageTransparentColorName != null)
                            _button.ImageTransparentColor = System.Drawing.Color.FromName( _toolAttr.ImageTransparentColorName ) ;
                    }
                    _button.CheckOnClick = true ;
                    // Clicks read the tool Type back from Tag to create an instance, and the
                    // SelectTool setter reads it to find the button to mark.
                    _button.Tag = _type ;
                    _button.Click += new EventHandler( tsb_Click ) ;

                    _buttons.Add( _toolAttr.Order , _button ) ;
                }
            }

            foreach (ToolStripButton _tsb in _buttons.Values)
            {
                this.Items.Add( _tsb ) ;
            }

            //初始化设置的默认工具－选定条工具
            if (this.SelectTool == null && this.Items != null && this.Items.Count > 0)
            {
                // The default is the lowest-Order tool and is set only while no tool is selected
                // yet; Activator.CreateInstance needs a public parameterless constructor.
                this.selectTool = Activator.CreateInstance( ( (ToolStripButton)this.Items[ 0 ] ).Tag as Type ) as ToolBase ;
                ( (ToolStripButton)this.Items[ 0 ] ).CheckState = CheckState.Indeterminate ;

                //选中变化事件
                if (_toolChanged != null)
                {
                    // Passes null as the EventArgs, so handlers must not rely on e.
                    _toolChanged( this , null ) ;
                }
            }
        }

        /// <summary>
        /// Every button other than the sender is unchecked, and for each one the clicked tool is
        /// re-created and ToolChanged raised, so with 4 buttons one click fires the event 3 times.
        /// The sender itself is set to Indeterminate, which replaces the CheckOnClick toggle.
        /// </summary>
        private void tsb_Click(object sender , EventArgs e)
        {
            foreach (ToolStripButton _tsb in this.Items)
            {
                if (_tsb != sender)
                {
                    _tsb.Checked = false ;
                    //设定选中工具类型
                    this.selectTool = Activator.CreateInstance( (Type)( (ToolStripButton)sender ).Tag ) as ToolBase ;

                    //选中变化事件
                    if (_toolChanged != null)
                    {
                        _toolChanged( this , e ) ;
                    }
                }
                else
                {
                    _tsb.CheckState = CheckState.Indeterminate ;
                }
            }
        }
    }
}
