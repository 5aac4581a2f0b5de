/*
 * Provides a font picker listing the installed font families that support regular, bold and italic
 * styles. Items are FontDescriptor objects holding the family name and a monospace flag, which is
 * measured once per family while the box is built. The box is owner-drawn at a fixed item height.
 * Each item is painted with its family name, in a bold copy of the box's font when that family
 * measured as monospaced. SelectedFontName reads and writes Text, and falls back to the control's
 * font name when Text is empty.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Suite.Business.Gui 
{
        internal class FontComboBox : ComboBox 
        {
                private Font boldComboBoxFont;
				/// <summary>
				/// A null or empty Text returns the name of the control's own font, so the getter
				/// has a value before anything is chosen.
				/// </summary>
				public string SelectedFontName {
					get {
						return string.IsNullOrEmpty(Text) ? this.Font.Name : Text;
					}
					set {
						Text = value;
					}
				}
			/// <summary>
			/// NoWrap keeps each font name on a single line inside the item bounds.
			/// </summary>
			private StringFormat drawStringFormat = new StringFormat(StringFormatFlags.NoWrap);
                    public FontComboBox() 
                       {
						InstalledFontCollection fontCollection = new InstalledFontCollection();
						foreach (FontFamily fontFamily in fontCollection.Families) {
							// Families lacking any one of the three styles are left out of the
							// list.
							if (fontFamily.IsStyleAvailable(FontStyle.Regular) && fontFamily.IsStyleAvailable(FontStyle.Bold) && fontFamily.IsStyleAvailable(FontStyle.Italic)) {
								Items.Add(new FontDescriptor(fontFamily.Name, IsMonospaced(fontFamily)));
							}
						}
						// The bold font is built from the font the control has at construction. A
						// later change to Font does not update it.
						boldComboBoxFont = new Font(this.Font, FontStyle.Bold);
						// With a fixed owner-draw mode, OnDrawItem paints every item at one common
						// height.
						DrawMode = DrawMode.OwnerDrawFixed;
					}
					private class FontDescriptor 
                       {
                                    private string name;
                                    public string Name 
                                       {
                                        get { return name; }
                                        set { name = value; }
                                    }
                                    private bool isMonospaced;

                                    public bool IsMonospaced 
                                       {
                                        get { return isMonospaced; }
                                        set { isMonospaced = value; }
                                    }

                                    public FontDescriptor(string name, bool isMonospaced) 
                                        {
                                        this.name = name;
                                        this.isMonospaced = isMonospaced;
                                    }

                                    public override string ToString() 
                                       {
                                        return name;
                                    }
                    }
                    private static bool IsMonospaced(FontFamily fontFamily) 
                    {
                        // The 1x1 bitmap only supplies a Graphics to measure with. The bitmap,
                        // graphics and font are all disposed by the using blocks.
                        using (Bitmap bitmap = new Bitmap(1, 1)) 
                        {
                            using (Graphics g = Graphics.FromImage(bitmap)) 
                            {
                                using (Font font = new Font(fontFamily, 10)) 
                                {
									// Compares a narrow-glyph string with a wide-glyph string at
									// 10 points, truncated to whole pixels. Widths of 12.3 and
									// 12.9 both become 12 and count as monospaced, while a
									// proportional font makes "i." clearly narrower than "mw".
									int oneWidth = (int)g.MeasureString("i.", font).Width;
									int w2Width = (int)g.MeasureString("mw", font).Width;
									return oneWidth == w2Width;
                                }
                            }
                        }
                    }

                    protected override void OnMeasureItem(MeasureItemEventArgs e) 
                    {
                                  base.OnMeasureItem(e);

                                  // A negative index means there is no item to measure, so the
                                  // base result is kept.
                                  if (e.Index < 0) return;

                                  FontDescriptor fontDescriptor = (FontDescriptor)Items[e.Index];
                                  // Width comes from the name drawn in the control's regular font,
                                  // and height is that font's height.
                                  SizeF size = e.Graphics.MeasureString(fontDescriptor.Name, Font);
                                  e.ItemWidth = (int)size.Width;
                                  e.ItemHeight = Font.Height;
                    }

                    protected override void OnDrawItem(DrawItemEventArgs e) 
                    {
                        base.OnDrawItem(e);

                        // Draw the background
                        e.DrawBackground();

                        // The background and focus rectangle are drawn even for a negative index,
                        // so the edit area is still repainted with no item.
                        if (e.Index >= 0) 
                        {
                            FontDescriptor fontDescriptor = (FontDescriptor)Items[e.Index];

                            Rectangle bounds = new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, e.Bounds.Height);
                            Brush foreBrush = SystemBrushes.WindowText;

                            // Selected items use the highlight text brush so the name stays
                            // readable on the highlighted background that DrawBackground painted.
                            if ((e.State & DrawItemState.Selected) == DrawItemState.Selected) 
                            {
                                foreBrush = SystemBrushes.HighlightText;
                            }

                            // Monospaced families are shown in bold and all others in the
                            // control's regular font, not in their own typeface.
                            e.Graphics.DrawString(fontDescriptor.Name, fontDescriptor.IsMonospaced ? boldComboBoxFont : Font, foreBrush, bounds, drawStringFormat);
                        }

                        // Draw the focus rectangle if appropriate
                        e.DrawFocusRectangle();
                    }

            
        }
}
