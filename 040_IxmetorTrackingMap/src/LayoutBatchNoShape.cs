/*
 * Arranges the BatchNoShape nodes of a shape collection into rows and columns, then turns that
 * grid into pixel rectangles. ExecuteLayout resets every node and walks the graph from the start
 * shape, putting parents one row above and children one row below. It then shifts all rows so the
 * topmost becomes row 1, moves nodes sideways row by row so each sits under its parents, and
 * finally scales grid positions into rectangles. The dictionaries are scratch tables shared by
 * these steps and are cleared or rebuilt during each run.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Ixmetor.DrawShapeLib.ShapeItem;

namespace Ixmetor.TrackingMap
{
    public class LayoutBatchNoShape
    {
        private ShapeCollection _shapes;

        private BatchNoShape _StartShape;

        /// <summary>
        /// Next free column for each row during the walk, keyed by the truncated row number.
        /// </summary>
        private Dictionary<int, float> xposdic = new Dictionary<int, float>();

        /// <summary>
        /// Nodes grouped by rounded row number, each list sorted left to right.
        /// </summary>
        private Dictionary<int, List<BatchNoShape>> lines = new Dictionary<int, List<BatchNoShape>>();

        /// <summary>
        /// For one MoveToRight call, the leftmost shape to shift in each affected row.
        /// </summary>
        private Dictionary<int, BatchNoShape> minXDic = new Dictionary<int, BatchNoShape>();


        /// <summary>
        /// Pixel step for one grid cell: 60 per column and 20 per row.
        /// </summary>
        private SizeF _PlaceHolderSize = new SizeF(60, 20);

        /// <summary>
        /// Lowest row reached while placing parents; starts at 1, the start shape's row.
        /// </summary>
        private float _minCoordinate;

        public LayoutBatchNoShape(ShapeCollection shapes, BatchNoShape startShape)
        {
            this._shapes = shapes;
            this._StartShape = startShape;
        }

        public void ExecuteLayout()
        {
            BatchNoShape shape = null;
            foreach (BaseShape item in _shapes)
            {
                if (item is BatchNoShape)
                {
                    shape = item as BatchNoShape;
                    // Nodes the walk never reaches keep X 0.2 and only receive the row shift.
                    shape.Position = new PointF(.2f, 1f);
                    shape.Done = false;
                }
            }

            xposdic.Clear();
            _minCoordinate = 1f;
            _StartShape.Position = new PointF(.2f, 1f);
            this.CalculateLevelForShape(_StartShape);
            // A grandparent at row -1 gives an offset of 2, so rows -1, 0 and 1 become 1, 2 and 3.
            AdjustYPosition(1f - _minCoordinate);
            // Alignment looks up rows from 2 upward, so it must run after the Y shift.
            AdjustXPosition();

            CalculateCoordinateForAllNode();
        }

        /// <summary>
        /// Depth-first walk that puts unvisited parents one row above the node and unvisited
        /// children one row below, each in the next free column of that row, then recurses into
        /// them. A parent that has its own parents is skipped when its FLevel is not below this
        /// node's, and a child that has its own children is skipped when its FLevel is not above
        /// it.
        /// </summary>
        private void CalculateLevelForShape(BatchNoShape beginshape)
        {
            // Set before recursing, so cycles stop at shapes that are already placed.
            beginshape.Done = true;
            BatchNoShape _shape = null;
            ArrowLine _line = null;
            foreach (BaseShape _baseshape in beginshape.Parents)
            {
                _line = _baseshape as ArrowLine;
                _shape = _line.BeginShape as BatchNoShape;

                if (_shape != null)
                {
                    if (_shape.Done || _shape.Parents.Count != 0 && _shape.FLevel >= beginshape.FLevel)
                    { }
                    else
                    {
                        if (_minCoordinate > beginshape.Position.Y - 1f)
                            _minCoordinate = beginshape.Position.Y - 1f;
                        _shape.Position = new PointF(GetNewXPosition(beginshape.Position.Y - 1f), beginshape.Position.Y - 1f);
                        this.CalculateLevelForShape(_shape);
                    }
                }

            }

            foreach (BaseShape _baseshape in beginshape.Childs)
            {
                _line = _baseshape as ArrowLine;
                _shape = _line.EndShape as BatchNoShape;

                if (_shape != null)
                {
                    if (_shape.Done || _shape.Childs.Count != 0 && _shape.FLevel <= beginshape.FLevel)
                    { }
                    else
                    {
                        _shape.Position = new PointF(GetNewXPosition(beginshape.Position.Y + 1f), beginshape.Position.Y + 1f);
                        this.CalculateLevelForShape(_shape);
                
                    }
                }
            }
        }

        /// <summary>
        /// The first call for a row returns 1 and later calls return 2, 3 and so on, so nodes in
        /// one row get distinct columns in visit order.
        /// </summary>
        private float GetNewXPosition(float y)
        {
            if (xposdic.ContainsKey((int)y))
            {
                xposdic[(int)y] = xposdic[(int)y] + 1f;
                return xposdic[(int)y];
            }
            else
            {
                xposdic.Add((int)y, 1f);
                return 1f;
            }
        }

        private void AdjustYPosition(float offset)
        {
            BatchNoShape shape = null;
            foreach (BaseShape item in _shapes)
            {
                shape = item as BatchNoShape;
                if (shape != null)
                {
                    shape.Position = new PointF(shape.Position.X, shape.Position.Y + offset);
                }
            }
        }

        /// <summary>
        /// Row numbers are rounded from Y here, and each row is then sorted by X.
        /// </summary>
        private void RefreshLineTable()
        {
            lines.Clear();
            BatchNoShape shape = null;
            foreach (var item in _shapes)
            {
                if (item is BatchNoShape)
                {
                    shape = item as BatchNoShape;
                    if (!lines.ContainsKey(Convert.ToInt32(shape.Position.Y)))
                    {
                        lines.Add(Convert.ToInt32(shape.Position.Y), new List<BatchNoShape>());
                    }
                    lines[Convert.ToInt32(shape.Position.Y)].Add(shape);
                }
            }

            foreach (List<BatchNoShape> templist in lines.Values)
            {
                templist.Sort(BatchNoShape.Comparer);
            }
        }

        /// <summary>
        /// Goes top-down from row 2, because row 1 has no parents above it, so each row's parents
        /// are settled before the row itself. The loop treats rows as numbered 1 through
        /// lines.Count.
        /// </summary>
        private void AdjustXPosition()
        {
            RefreshLineTable();
            int maxYpos = lines.Count;
            List<BatchNoShape> list = null;

            for (int i = 2; i <= maxYpos; i++)
            {
                list = lines[i];
                float offset = 0f;
                foreach (BatchNoShape shape in list)
                {
                    offset = GetXPositionForNode(shape);
                    // When the target is to the right, this node and every node right of it in the
                    // row move by the gap, which keeps the row order and spacing.
                    if (offset > shape.Position.X)
                    {
                        offset = offset - shape.Position.X;
                        foreach (var othershape in list)
                        {
                            if (othershape.Position.X > shape.Position.X)
                            {
                                othershape.Position = new PointF(othershape.Position.X + offset, othershape.Position.Y);
                            }
                        }
                        shape.Position = new PointF(shape.Position.X + offset, shape.Position.Y);
                    }
                    else if (offset < shape.Position.X)
                    {
                        // When the target is to the left, the node stays put and its ancestors
                        // move right by the same gap.
                        offset = shape.Position.X - offset;
                        minXDic.Clear();
                        MoveToRight(shape, offset);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the leftmost shape to move in each row above the node, then shifts that shape
        /// and everything to its right in the row by xoffset; only rows recorded in minXDic move.
        /// </summary>
        private void MoveToRight(BatchNoShape shape, float xoffset)
        {
            FindMinXOfParentShapes(shape);
            if (Convert.ToInt32(shape.Position.Y) >= 2)
            {
                FindMinXShape(Convert.ToInt32(shape.Position.Y - 1));
            }

            List<BatchNoShape> list = null;
            int index = 0;
            foreach (int key in minXDic.Keys)
            {
                list = lines[key];
                // The row is sorted by X, so every shape from this index on lies at or right of
                // the recorded shape.
                index = list.IndexOf(minXDic[key]);
                while (index < list.Count)
                {
                    list[index].Position = new PointF(list[index].Position.X + xoffset, list[index].Position.Y);
                    index++;
                }
            }
        }

        /// <summary>
        /// Records, for each row, the leftmost parent whose FLevel is below this node's. Nodes in
        /// row 1 have no rows above them and add nothing.
        /// </summary>
        private void FindMinXOfParentShapes(BatchNoShape shape)
        {
            BatchNoShape _shape = null;
            if (shape.Position.Y <= 1)
                return;
            BatchNoShape tempShape = null;
            foreach (ArrowLine line in shape.Parents)
            {
                _shape = line.BeginShape as BatchNoShape;
                if (_shape == null || shape.FLevel <= _shape.FLevel)
                    continue;
                if (minXDic.ContainsKey(Convert.ToInt32(_shape.Position.Y)))
                {
                    tempShape = minXDic[Convert.ToInt32(_shape.Position.Y)];
                    if (tempShape.Position.X > _shape.Position.X)
                        minXDic[Convert.ToInt32(_shape.Position.Y)] = _shape;
                }
                else
                {
                    minXDic.Add(Convert.ToInt32(_shape.Position.Y), _shape);
                }
            }
        }

        /// <summary>
        /// Moves upward from row y to row 1, adding the parents of the recorded shape and of every
        /// shape right of it, so the shift grows to cover whole branches above.
        /// </summary>
        private void FindMinXShape(int y)
        {
            if (minXDic.ContainsKey(y))
            {
                List<BatchNoShape> list = lines[y];
                int index = list.IndexOf(minXDic[y]);
                while (index < list.Count)
                {
                    FindMinXOfParentShapes(list[index]);
                    index++;
                }
            }
            if (y >= 2)
                FindMinXShape(y - 1);
        }

        /// <summary>
        /// Target column taken from parents in rows above the node: with none the node keeps its X,
        /// with several it takes their average, and a single parent spreads its lower children
        /// around its own X.
        /// </summary>
        private float GetXPositionForNode(BatchNoShape shape)
        {
            List<BatchNoShape> parents = new List<BatchNoShape>();
            float result = 0f;
            int count = 0;
            BatchNoShape tempshape = null;
            foreach (ArrowLine line in shape.Parents)
            {
                tempshape = line.BeginShape as BatchNoShape;
                if (tempshape != null)
                {
                    if (tempshape.Position.Y < shape.Position.Y)
                    {
                        parents.Add(tempshape);
                        count++;
                        result += tempshape.Position.X;
                    }
                }
            }

            if (count == 0)
                return shape.Position.X;
            if (count > 1)
                return result / (float)count;
            else
            {
                tempshape = parents[0];
                BatchNoShape tempshape2 = null;
                List<BatchNoShape> childs = new List<BatchNoShape>();
                foreach (ArrowLine line in tempshape.Childs)
                {
                    tempshape2 = line.EndShape as BatchNoShape;
                    if (tempshape2 != null)
                    {
                        if (tempshape2.Position.Y > tempshape.Position.Y)
                        {
                            childs.Add(tempshape2);
                        }
                    }
                }
                childs.Sort(BatchNoShape.Comparer);
                // An only child sits directly under its parent.
                if (childs.Count == 1)
                    return tempshape.Position.X;
                if (childs.Count > 1)
                {
                    // A parent at X 3 with three children gives (6 - 1 - 3) / 2 = 1, so the
                    // children take 2, 3 and 4 in X order; with two children the base is 1.5,
                    // giving 2.5 and 3.5.
                    result = (2f * tempshape.Position.X - 1f - (float)childs.Count) / 2f;
                    return result + (childs.IndexOf(shape) + 1);
                }
                return 0f;
            }
        }

        /// <summary>
        /// The smallest X and Y among nodes map to a 2-pixel margin, and each grid step is scaled
        /// by the placeholder size while width and height stay as they are. Position (2.5, 3) with
        /// minimum (1, 1) lands at (92, 42).
        /// </summary>
        private void CalculateCoordinateForAllNode()
        {
            BatchNoShape shape = null;
            PointF minpos = new PointF(1e8f, 1e8f);
            foreach (var item in _shapes)
            {
                shape = item as BatchNoShape;
                if (shape != null)
                {
                    minpos.X = Math.Min(minpos.X, shape.Position.X);
                    minpos.Y = Math.Min(minpos.Y, shape.Position.Y);
                }
            }

            foreach (var item in _shapes)
            {
                shape = item as BatchNoShape;
                if (shape != null)
                {
                    shape.Rectangle = new RectangleF(
                        _PlaceHolderSize.Width * (shape.Position.X - minpos.X) + 2f,
                        _PlaceHolderSize.Height * (shape.Position.Y - minpos.Y) + 2f,
                        shape.Rectangle.Width,
                        shape.Rectangle.Height
                        );
                }
            }
        }


        /// <summary>
        /// Rightmost and bottom-most edges of the node rectangles, measured from 0; the result is
        /// (0, 0) when there are no nodes.
        /// </summary>
        public SizeF MaxSize
        {
            get
            {
                float x = 0f;
                float y = 0f;
                BatchNoShape shape = null;
                foreach (BaseShape item in _shapes)
                {
                    shape = item as BatchNoShape;
                    if (shape != null)
                    {
                        x = Math.Max(x, shape.Rectangle.Right);
                        y = Math.Max(y, shape.Rectangle.Bottom);
                    }
                }
                return new SizeF(x, y);
            }
        }

        /// <summary>
        /// Leftmost and topmost edges of the node rectangles; both stay at 1e8 when there are no
        /// nodes.
        /// </summary>
        public PointF LeftTopPoint
        {
            get
            {
                float x = 1e8f;
                float y = 1e8f;
                BatchNoShape shape = null;
                foreach (BaseShape item in _shapes)
                {
                    shape = item as BatchNoShape;
                    if (shape != null)
                    {
                        x = Math.Min(x, shape.Rectangle.Left);
                        y = Math.Min(y, shape.Rectangle.Top);
                    }
                }
                return new PointF(x, y);
            }
        }
    }
}
