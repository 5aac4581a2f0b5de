using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.Serialization;

namespace Ixmetor.DrawShapeLib.ShapeItem
{
    [Serializable]
    public class RelationRectangle : DrawRectangle,ISerializable
    {
        public RelationRectangle() { }
        public RelationRectangle(float x, float y, float w, float h)
            : base(x, y, w, h) { }
        #region ISerializable 成员

        public new void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("Text", _text);
            info.AddValue("Tag", _Tag);
            info.AddValue("Parents", _parents);
            info.AddValue("Childs", _childs);
        }

        #endregion
        /// <summary>
        /// 序列化对象所必需的构造函数
        /// </summary>
        /// <param name="info">表示除序列化获取的数据</param>
        /// <param name="context">表示此序列化的目标</param>
        public RelationRectangle(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            _text = info.GetString("Text");
            _Tag = info.GetValue("Tag", typeof(object));
            _parents = (List<ArrowLine>)info.GetValue("Parents", typeof(List<ArrowLine>));
            _childs = (List<ArrowLine>)info.GetValue("Childs", typeof(List<ArrowLine>));
        }
        public override void OnDraw(Graphics g, RectangleF rect)
        {
            //如果默认的画法不好，可以通过重载DrawRectangle的OnDraw方法来自定义输出方法。
            using (Font f = new Font("宋体", 10))
            {
                // The text wraps within rect. The font is created and disposed on every draw.
                // libgdiplus places text in pixels whatever the page unit: the box is carried to pixels
                // through the page's transform and unit, and the text drawn there.
                float mm = g.PageUnit == GraphicsUnit.Millimeter ? g.DpiX / 25.4f : 1;
                PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Bottom) };
                using (System.Drawing.Drawing2D.Matrix m = g.Transform) { m.Scale(mm, mm, System.Drawing.Drawing2D.MatrixOrder.Append); m.TransformPoints(corners); }
                System.Drawing.Drawing2D.GraphicsState state = g.Save();
                g.ResetTransform();
                g.PageUnit = GraphicsUnit.Pixel;
                g.DrawString(this.Text, f, Brushes.Black, RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y));
                g.Restore(state);
            }
        }
        private string _text;
        public string Text
        {
            get
            {
                // Never returns null: a null or empty value reads as "".
                if (string.IsNullOrEmpty(_text)) return "";
                else return _text;
            }
            set { _text = value; }
        }

        private object _Tag;
        public object Tag
        {
            get { return _Tag; }
            set { _Tag = value; }
        }
        private List<ArrowLine> _parents;
        /// <summary>
        /// Created on first read, so the getter never returns null, even after null is assigned.
        /// Holds arrows whose EndShape is this box.
        /// </summary>
        public List<ArrowLine> Parents
        {
            get {
                if (_parents == null) _parents = new List<ArrowLine>();
                return _parents; 
            }
            set { _parents = value; }
        }
        private List<ArrowLine> _childs;
        /// <summary>
        /// Created on first read, like Parents. Holds arrows whose BeginShape is this box.
        /// </summary>
        public List<ArrowLine> Childs
        {
            get {
                if (_childs == null) _childs = new List<ArrowLine>();
                return _childs; 
            }
            set { _childs = value; }
        }
    }
}
