/*
 * Stores plain objects in one file per name. OpenDatabase hands out one cached ObjectDatabase per
 * name, which keeps the file's objects in a list, reads the file again on Load when another writer
 * has changed it, and rewrites the whole file on each Save or Delete. The list is serialized as
 * one array, so objects that shared a reference share it again after reading. Types without
 * [Serializable] go through FieldSurrogate, which stores each field that Fields yields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Framework
{
    /// <summary>
    /// 对象数据库：每个库是一组对象，整体序列化到 &lt;服务器目录&gt;/db/&lt;name&gt;.yap；
    /// 同一库的对象之间的引用在读回后仍指向同一实例。
    /// </summary>
    public class ObjectDatabaseService : IObjectDatabaseService
    {
        /// <summary>
        /// There is one instance per name in the process, and the dictionary also serves as the
        /// lock for opening one.
        /// </summary>
        private readonly Dictionary<string, IObjectDatabase> databases = new Dictionary<string, IObjectDatabase>();

        public IObjectDatabase OpenDatabase(string name)
        {
            lock (databases)
            {
                IObjectDatabase db;
                if (!databases.TryGetValue(name, out db))
                {
                    string folder = Path.Combine(Framework.CommunicationContext.DefaultHttpApplication.ServerPath, "db");
                    Directory.CreateDirectory(folder);
                    // The name goes straight into the file name; for example, "orders" gives
                    // db/orders.yap.
                    db = new ObjectDatabase(Path.Combine(folder, name + ".yap"));
                    databases.Add(name, db);
                }
                return db;
            }
        }

        private class ObjectDatabase : IObjectDatabase
        {
            private readonly string file;
            private readonly List<object> items;
            /// <summary>
            /// These hold the file's write time and length as last read or written here; Read
            /// compares against them to tell an outside change from this instance's own write.
            /// </summary>
            private DateTime written;
            private long length;

            public ObjectDatabase(string file)
            {
                this.file = file;
                items = new List<object>();
                Read();
            }

            /// <summary>另一个程序（同一服务器目录）改写了文件时重新读入。</summary>
            private void Read()
            {
                FileInfo info = new FileInfo(file);
                // A missing file means an empty database, and an unchanged time and length mean
                // the list is current. A reload replaces every instance, so objects loaded earlier
                // are no longer the ones held in items.
                if (!info.Exists || (info.LastWriteTimeUtc == written && info.Length == length)) return;
                using (FileStream stream = File.OpenRead(file))
                {
                    object[] read = (object[])Formatter().Deserialize(stream);
                    items.Clear();
                    items.AddRange(read);
                }
                written = info.LastWriteTimeUtc;
                length = info.Length;
            }

            public T[] Load<T>()
            {
                lock (items)
                {
                    Read();
                    return items.OfType<T>().ToArray();
                }
            }

            public T[] Load<T>(Predicate<T> match)
            {
                return Array.FindAll(Load<T>(), match);
            }

            /// <summary>
            /// For example, a template with Name "A" and Count 0 returns every item of its type
            /// named "A", because fields left null or at zero are ignored.
            /// </summary>
            public T[] Load<T>(T template)
            {
                return Load<T>(item => Matches(template, item));
            }

            public void Save(object obj)
            {
                lock (items)
                {
                    // Identity is by reference, not by Equals: saving the same instance twice
                    // keeps one entry, and every save rewrites the whole file.
                    if (!items.Any(item => ReferenceEquals(item, obj))) items.Add(obj);
                    Write();
                }
            }

            public void Delete(object obj)
            {
                lock (items)
                {
                    items.RemoveAll(item => ReferenceEquals(item, obj));
                    Write();
                }
            }

            private void Write()
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    Formatter().Serialize(stream, items.ToArray());
                    // The bytes go to a uniquely named temp file first, which keeps a partly
                    // written stream out of the .yap file. File.Replace needs an existing target,
                    // so the first write uses Move instead.
                    string temp = file + "." + Guid.NewGuid().ToString("N");
                    File.WriteAllBytes(temp, stream.ToArray());
                    if (File.Exists(file)) File.Replace(temp, file, null); else File.Move(temp, file);
                }
                // Recording this write's time and length keeps the next Read from loading the file
                // again.
                FileInfo info = new FileInfo(file);
                written = info.LastWriteTimeUtc;
                length = info.Length;
            }

            private static bool Matches(object template, object item)
            {
                // A null template matches everything; otherwise the item must be of the template's
                // type or a type derived from it.
                if (template == null) return true;
                if (!template.GetType().IsInstanceOfType(item)) return false;
                foreach (FieldInfo field in Fields(template.GetType()))
                {
                    object value = field.GetValue(template);
                    // Fields that are null or at their type's default (0, false and so on) are
                    // skipped, so only the fields that were set act as filters.
                    if (value == null || (field.FieldType.IsValueType && value.Equals(Activator.CreateInstance(field.FieldType)))) continue;
                    if (!value.Equals(field.GetValue(item))) return false;
                }
                return true;
            }

            private static BinaryFormatter Formatter()
            {
                return new BinaryFormatter { SurrogateSelector = new FieldSurrogate() };
            }
        }

        private static IEnumerable<FieldInfo> Fields(Type type)
        {
            // Reading DeclaredOnly at each level up the base chain collects private base fields
            // once each, stopping at object; [NonSerialized] fields are left out.
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!field.IsNotSerialized) yield return field;
        }

        /// <summary>
        /// 未标记 [Serializable] 的类按字段逐个序列化。
        /// </summary>
        private class FieldSurrogate : ISurrogateSelector, ISerializationSurrogate
        {
            private ISurrogateSelector next;

            public void ChainSelector(ISurrogateSelector selector) { next = selector; }

            public ISurrogateSelector GetNextSelector() { return next; }

            public ISerializationSurrogate GetSurrogate(Type type, StreamingContext context, out ISurrogateSelector selector)
            {
                // Serializable types get no surrogate and keep their normal serialization.
                selector = type.IsSerializable ? null : this;
                return type.IsSerializable ? null : this;
            }

            public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
            {
                // Each key joins the declaring type's full name with the field name, so a base
                // field and a derived field with the same name stay apart.
                foreach (FieldInfo field in Fields(obj.GetType()))
                    info.AddValue(field.DeclaringType.FullName + "." + field.Name, field.GetValue(obj), field.FieldType);
            }

            public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
            {
                // The fields are set on the instance the formatter passes in, and that same
                // instance is returned.
                foreach (FieldInfo field in Fields(obj.GetType()))
                    field.SetValue(obj, info.GetValue(field.DeclaringType.FullName + "." + field.Name, field.FieldType));
                return obj;
            }
        }
    }
}
