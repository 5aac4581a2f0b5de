using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Ixmetor.Hk.Print.IO
{
    /// <summary>Reads and writes *.PrintTemplate files (an ObjectSerializer2, binary serialized).</summary>
    public static class InOutPut
    {
        /// <summary>Loads the file into the designer; false when there is no such file.</summary>
        public static bool OpenFile(PrnFormatDesigner designer, string fileName)
        {
            if (!File.Exists(fileName)) return false;
            ObjectSerializer2 template = PreviewFile(fileName);
            template.ItemList.DataSource = designer.Items.DataSource;   // the opened shapes show the designer's data
            designer.Items = template.ItemList;
            designer.LandScape = template.LandScape;
            designer.PageSize = template.PageSize;
            designer.PrinterConfig = template.PrinterConfig;
            designer.ChangeFlage = false;
            designer.Refresh();
            return true;
        }

        public static void SaveFile(PrnFormatDesigner designer, string fileName)
        {
            using (FileStream stream = File.Create(fileName))
                new BinaryFormatter().Serialize(stream, new ObjectSerializer2(designer));
        }

        /// <summary>The template of the file, to print from.</summary>
        public static ObjectSerializer2 PreviewFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
                return (ObjectSerializer2)new BinaryFormatter().Deserialize(stream);
        }
    }
}
