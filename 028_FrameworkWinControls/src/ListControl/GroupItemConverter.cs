/*
 * Lets the designer write GroupItem values into generated code. CanConvertTo reports
 * InstanceDescriptor as supported. ConvertTo then builds a descriptor that calls the
 * GroupItem(string, string) constructor with GroupTitle and RowFilter, in that order. Other
 * targets fall to ExpandableObjectConverter.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.ComponentModel.Design.Serialization;

namespace Framework.WinControls.ListControl
{
	/// <summary>
	/// Converter class to convert the Group class into persistable format
	/// </summary>
	public class GroupItemConverter : ExpandableObjectConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
				return true;

			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(InstanceDescriptor))
			{
				// value must be a GroupItem; anything else throws InvalidCastException here.
				GroupItem obj = (GroupItem)value;
				ConstructorInfo constructor = typeof(GroupItem).GetConstructor(new Type[] { typeof(string), typeof(string) });
				return new InstanceDescriptor(constructor, new object[] { obj.GroupTitle, obj.RowFilter });
			}

			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

}
