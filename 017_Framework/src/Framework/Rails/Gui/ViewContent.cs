/*
 * Wraps a DefaultView so the workbench can host it as view content. The constructor restores the
 * view's saved layout, uses its caption as the title and listens for dirty changes. Each change
 * re-renders the title with a trailing asterisk while the view is dirty. Dispose saves the layout
 * and detaches before the base dispose runs.
 */
using System;
using System.Windows.Forms;
using Framework.Rails.Gui;
using Framework.Base.Gui;
using Framework.Kernel;

namespace Framework.Rails.Gui
{
    /// <summary>
    /// 所有视图继承的统一视图实现类
    /// </summary>
    public class ViewContent : AbstractViewContent
    {
        DefaultView _rootView;
        /// <summary>
        /// 提供扩展视图有效的模式
        /// 推荐使用这种方法，它使用了DefaultView基类来实现大量的包装方法
        /// 除了让实例接管生命周期服务外，并实现PropertyGrid的API服务，以在程序中使用统一的方式
        /// 来设置属性，此外，它还实现了通过OnAttachModel事件与设计器集成，使用户可以在设计时期进行属性
        /// 编辑
        /// 但是，如果用户有更复杂的编辑需求的话，可以继承此类来实现。在一个视图或框架工程中，我们所有的扩展部分
        /// 都可以被集中管理
        /// </summary>
        /// <param name="view"></param>
        public ViewContent(DefaultView view)
        {
            if (view != null)
            {
                // 将通用视图包错在程序框架里面，已便用户可以采用统一的方式将视图与工作台集成
                _rootView = view;
                //通知默认视图加载布局状态
                _rootView.OnLoadMemento();
                // Captions may contain ${res:...} tags, so they are parsed before display.
                TitleName = StringParser.Parse(_rootView.Caption);
                _rootView.DirtyChanged += new EventHandler(rootView_DirtyChanged);
            }
        }

        public override System.Windows.Forms.Control Control
        {
            get { return _rootView; }
        }

        public string ViewName
        {
            get
            {
                // Requires that a view was passed to the constructor; with null, this dereference
                // throws.
                return _rootView.ViewName;
            }
        }

        private void rootView_DirtyChanged(object sender, EventArgs e)
        {
            this.OnDirtyChanged(e);
        }

        protected override void OnDirtyChanged(EventArgs e)
        {
            base.OnDirtyChanged(e);

            // For a caption "Orders", the title becomes "Orders*" while dirty and "Orders" once
            // clean.
            if (_rootView != null)
                TitleName = string.Format("{0}{1}",
                    StringParser.Parse(_rootView.Caption),
                    _rootView.IsDirty ? "*" : "");
        }

        #region IDisposable Members

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        public sealed override void Dispose()
        {
            // The finally block runs base.Dispose even if saving the layout throws.
            try
            {
                if (_rootView != null)
                {
                    //保存布局状态
                    _rootView.OnSaveMemento();
                    _rootView.DirtyChanged -= new EventHandler(rootView_DirtyChanged);
                    // Cleared so that a second Dispose skips saving and unsubscribing.
                    _rootView = null;
                }
            }
            finally
            {
                // 释放当前视图的根视图，确保显示的资源得到释放
                base.Dispose();
            }
        }

        #endregion
    }
}
