/*
 * Builds a display address for a user, group or other contact, and matches search keywords against
 * that address case-insensitively.
 */
using System;
using Framework.Kernel;

namespace IxmeTor.Message
{
	class Item
	{
		const string invalidChars = "\"@ <>";

		private int id;
		private string address;
		private ItemType type;

		public int Id
		{
			get { return id; }
		}

		public string Address
		{
			get { return address; }
		}

		public ItemType Type
		{
			get { return type; }
		}

		public Item(int id, string number, string name, ItemType type)
		{
			this.id = id;
			string format = "{0} \"{1}\"";
			if (type == ItemType.User)
				format = "\"{0}\" <{1}@user.com>";
			else if (type == ItemType.Group)
				format = "\"{0}(组)\" <{1}@group.com>";
			this.address = string.Format(format, name, number);
			this.type = type;
		}

		public override string ToString()
		{
			// Groups get a "+" prefix and all other types a "-".
			return string.Format("{0}{1}", type == ItemType.Group ? "+" : "-", address);
		}

		public bool Contains(string keyword)
		{
			// An empty keyword, or one that appears within invalidChars such as "@", never
			// matches.
			return address.ToLower().Contains(keyword.ToLower()) && !invalidChars.Contains(keyword);
		}
	}
}
