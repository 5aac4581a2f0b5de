/*
 * Holds one entry of a value list: the raw value, display text, an optional image loaded from
 * resources, a status, and the type name used to convert the value when it is read. ToString
 * returns the text, so controls that show items through ToString display it.
 */
using System;
using Framework.Kernel;

namespace Framework.Rails.Gui
{   
    public class ValueListItem
    {

        public ValueListItem(string value, string text, string valueType) : this(value,text,string.Empty,valueType)
        {
            //empty
        }

        string valueType;

        object value;

        string text = string.Empty;

        System.Drawing.Image image;

        public ValueListItem(string value,string text,string image,string valueType)
        {
            this.value = value;
            this.text = text;
            this.valueType = valueType;
            // A null or empty image name leaves Image null instead of asking the resource service
            // for a bitmap.
            if (!string.IsNullOrEmpty(image))
                this.image = ResourceService.GetBitmap(image);
        }

        public object Value
        {
            get
            {  
                // Conversion runs on every read. For example, value "3" with type "System.Int32"
                // returns a boxed int 3. If Type.GetType cannot resolve the name it returns null,
                // and ChangeType then throws.
                return Convert.ChangeType(value, Type.GetType(valueType));
            }
            set
            {
                // The setter stores any object unchanged, and it is converted only when read.
                this.value = value;
            }
        }

        public string Text
        {
            get
            {
                return text;
            }
            set
            {
                text = value;
            }
        }

        public System.Drawing.Image Image
        {
            get
            {
                return this.image;
            }
            set
            {
                this.image = value;
            }
        }

        string status = string.Empty;

        public string Status
        {
            get {
                return status; 
            }
            set {
                this.status = value;
            }
        }


        public override string ToString()
        {
            return text;
        }
    }
}
