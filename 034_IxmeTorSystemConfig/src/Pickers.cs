/*
 * Each class here wraps one standard design-time UITypeEditor (color, file name, image, font, dock
 * or anchor) in a control through UITypeEditorControl and adds nothing of its own.
 */
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

namespace IxmeTor.SystemConfig
{
	public class ColorPicker : UITypeEditorControl
	{
		public ColorPicker():base(new System.Drawing.Design.ColorEditor(), true)
		{			
		}
	}

	public class FileNamePicker : UITypeEditorControl 
	{
		public FileNamePicker():base(new System.Windows.Forms.Design.FileNameEditor(), true){}
	}

	public class ImagePicker : UITypeEditorControl	
	{
		/// <summary>
		/// Passes false to the base constructor, where every other picker here passes true.
		/// </summary>
		public ImagePicker():base(new System.Drawing.Design.ImageEditor(), false){}
	}

	public class FontPicker : UITypeEditorControl
	{
		public FontPicker():base(new System.Drawing.Design.FontEditor(), true){}
	}

	public class DockPicker : UITypeEditorControl 
	{
		public DockPicker():base(new System.Windows.Forms.Design.DockEditor(), true){}
	}

	public class AnchorPicker : UITypeEditorControl 
	{
		public AnchorPicker():base(new System.Windows.Forms.Design.AnchorEditor(), true){}
	}
}
