/*
 * Builds and caches a table of permission points from the "point" items that the rails service
 * returns, and combines permission bitsets held as byte arrays. The first read of DataTable calls
 * InitializeDataTable. While it loops over the items, that method walks the workbench menu and
 * toolbar strips and appends one new point to the same JSON array for each strip item whose codon
 * has a "point" property. Later reads return copies of the cached table. Or, And, Xor and Not work
 * on the byte-array bitsets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Windows.Forms;
using Framework;
using Framework.Base.Gui;
using Framework.ClientComponents;
using Framework.Kernel;
using Nii.JSON;

namespace IxmeTor.Authorization
{
    internal sealed class AuthorizationHelper
    {
        /// <summary>
        /// Static cache shared by all callers and filled on the first DataTable read; it is never
        /// rebuilt afterwards.
        /// </summary>
        private static DataTable _dataTable;

        private static DataTable InitializeDataTable()
        {
            var railsService = ServiceRepository.Instance.GetService<IRailsService>();
            var opt = railsService.Get("point", "point");
            var arr = opt.optJSONArray("items");
            var table = new DataTable("point");
            table.Locale = System.Globalization.CultureInfo.InvariantCulture;
            table.Columns.Add("id", typeof(Int32));
            table.Columns.Add("parent_id", typeof(Int32));
            table.Columns.Add("name", typeof(String));
            table.Columns.Add("note", typeof(String));
            table.Columns.Add("check", typeof(String));
            // arr.Count is read again on every pass, so entries that InitToolStripItem appends
            // also become rows; they carry no "type", so the switch skips them.
            for (var i = 0; i < arr.Count; i++)
            {
                var obj = arr.optJSONObject(i);
                switch (obj.optString("type", string.Empty))
                {
                    case "menubar":
                        InitToolStripItem(arr, obj, WorkbenchSingleton.Workbench.TopMenu.Items);
                        break;
                    case "toolbar":
                        // Every toolbar is scanned with the same item, so points found on any
                        // toolbar get that item's id as parent_id.
                        foreach (ToolStrip toolstrip in WorkbenchSingleton.Workbench.ToolBars)
                        {
                            InitToolStripItem(arr, obj, toolstrip.Items);
                        }
                        break;
                }
                var row = table.NewRow();
                row["id"] = obj.optInt("id");
                row["parent_id"] = obj.optInt("parent_id");
                // Trailing dots are stripped after parsing, so a parsed "Open..." is stored as
                // "Open".
                row["name"] = StringParser.Parse(obj.optString("name")).TrimEnd(new[] { '.' });
                row["note"] = StringParser.Parse(obj.optString("note"));
                row["check"] = "check";
                table.Rows.Add(row);
            }
            return table;
        }

        public static void InitToolStripItem(JSONArray obj, JSONObject item, IList items)
        {
            foreach (ToolStripItem toolstripitem in items)
            {
                // The codon is read by reflection from a non-public instance field; items without
                // that field still have their drop-down children visited below.
                var info = toolstripitem.GetType().GetField("codon", BindingFlags.NonPublic | BindingFlags.Instance);
                if (info != null)
                {
                    var val = info.GetValue(toolstripitem);
                    if (val != null)
                    {
                        var codon = val as Codon;
                        if (codon != null)
                        {
                            if (codon.Properties.Contains("point"))
                            {
                                // The id is the array length before appending. With 10 entries the
                                // new point gets id 11, and the next one gets 12. The codon's
                                // "point" property is overwritten with this id.
                                var id = obj.Count + 1;
                                codon.Properties["point"] = id.ToString();
                                // When the item text is null or empty, the tooltip text is used as
                                // the name.
                                var o = new JSONObject().put("id", id).put("parent_id", item.optInt("id")).put("name", string.IsNullOrEmpty(toolstripitem.Text) ? toolstripitem.ToolTipText : toolstripitem.Text);
                                obj.put(o);
                            }
                        }
                    }
                }
                IList list = null;
                // Only menu items are descended into. The recursion keeps the same parent item, so
                // nested menu entries are flattened under it.
                if (toolstripitem is ToolStripMenuItem)
                {
                    list = ((ToolStripMenuItem)toolstripitem).DropDownItems;
                }
                if (list != null)
                {
                    InitToolStripItem(obj, item, list);
                }
            }
        }

        /// <summary>
        /// 取得权限表。
        /// </summary>
        public static DataTable DataTable
        {
            get
            {
                if (_dataTable == null)
                    _dataTable = InitializeDataTable();
                // Copy duplicates both schema and rows, so callers can edit the result without
                // changing the cache.
                return _dataTable.Copy();
            }
        }

        /// <summary>
        /// 对两个位集合执行 OR 运算，较短的集合以零补齐。
        /// </summary>
        public static byte[] Or(byte[] a, byte[] b)
        {
            BitArray bitArray;
            byte[] bytes;
            // The result length is that of the longer input. The shorter input is copied into a
            // zero-filled buffer, so its missing high bytes count as zero. Example: a={0x0F},
            // b={0xF0,0x01} gives {0x0F,0x00} OR {0xF0,0x01} = {0xFF,0x01}.
            if (a.Length >= b.Length)
            {
                bitArray = new BitArray(a);
                bytes = new byte[a.Length];
                b.CopyTo(bytes, 0);
                bitArray = bitArray.Or(new BitArray(bytes));
            }
            else
            {
                bitArray = new BitArray(b);
                bytes = new byte[b.Length];
                a.CopyTo(bytes, 0);
                bitArray = bitArray.Or(new BitArray(bytes));
            }
            // The padding buffer is reused and overwritten with the result.
            bitArray.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// 对两个位集合执行 AND 运算，较短的集合以零补齐。
        /// </summary>
        public static byte[] And(byte[] a, byte[] b)
        {
            BitArray bitArray;
            byte[] bytes;
            // Padding works the same way as in Or. Example: a={0xFF}, b={0x0F,0xFF} pads a to
            // {0xFF,0x00}, giving {0x0F,0x00}.
            if (a.Length >= b.Length)
            {
                bitArray = new BitArray(a);
                bytes = new byte[a.Length];
                b.CopyTo(bytes, 0);
                bitArray = bitArray.And(new BitArray(bytes));
            }
            else
            {
                bitArray = new BitArray(b);
                bytes = new byte[b.Length];
                a.CopyTo(bytes, 0);
                bitArray = bitArray.And(new BitArray(bytes));
            }
            bitArray.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// 对两个位集合执行 XOR 运算，较短的集合以零补齐。
        /// </summary>
        public static byte[] Xor(byte[] a, byte[] b)
        {
            BitArray bitArray;
            byte[] bytes;
            // Example: a={0xFF,0x01}, b={0x0F} pads b to {0x0F,0x00}, giving {0xF0,0x01}.
            if (a.Length >= b.Length)
            {
                bitArray = new BitArray(a);
                bytes = new byte[a.Length];
                b.CopyTo(bytes, 0);
                bitArray = bitArray.Xor(new BitArray(bytes));
            }
            else
            {
                bitArray = new BitArray(b);
                bytes = new byte[b.Length];
                a.CopyTo(bytes, 0);
                bitArray = bitArray.Xor(new BitArray(bytes));
            }
            bitArray.CopyTo(bytes, 0);
            return bytes;
        }

        /// <summary>
        /// 获取a的反集。
        /// </summary>
        public static byte[] Not(byte[] a)
        {
            BitArray bitArray = new BitArray(a);
            bitArray = bitArray.Not();
            // The result has the same length as a, with every bit flipped, so {0x0F} becomes
            // {0xF0}.
            byte[] result = new byte[a.Length];
            bitArray.CopyTo(result, 0);
            return result;
        }
    }
}
