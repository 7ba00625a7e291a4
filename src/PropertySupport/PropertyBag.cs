/*
 * Lets a property grid show rows that belong to no real class property. Each PropertySpec holds a
 * row's name, type and attributes; when a grid asks the PropertyBag for its properties, the bag
 * wraps every spec in a PropertySpecDescriptor. Reading a row goes from the descriptor back to the
 * bag, which raises GetValue and returns whatever the handlers left in the event arguments.
 * Writing a row raises SetValue, so the bag's owner keeps the actual values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Agilent.SignalStudio.PropertySupport
{
	/// <summary>
	/// Signature shared by the bag's GetValue and SetValue events; the handler learns which row is
	/// meant from e.Property.
	/// </summary>
	public delegate void PropertySpecEventHandler(object sender, PropertySpecEventArgs e);

	/// <summary>
	/// One row of a PropertyBag.
	/// </summary>
	public class PropertySpec
	{
		private string m_Name;
		private Type m_Type;
		private string m_Category;
		private string m_Description;
		private object m_DefaultValue;
		/// <summary>
		/// Null means the row carries only category, description and default value.
		/// </summary>
		private Attribute[] m_Attributes = null;

		public PropertySpec(string name, Type type, string category, string description, object defaultValue)
		{
			m_Name = name;
			m_Type = type;
			m_Category = category;
			m_Description = description;
			m_DefaultValue = defaultValue;
		}

		public string Name { get{ return m_Name;} }
		public Attribute[] Attributes { get{ return m_Attributes;} set{ m_Attributes = value;} }

		/// <summary>
		/// The attributes a grid reads: category, description, default value and Attributes.
		/// </summary>
		internal Attribute[] GetAllAttributes()
		{
			// Returned order is category, description, default value, then any extras: three
			// entries with no extras, or five with ReadOnlyAttribute.Yes and one other.
			List<Attribute> all = new List<Attribute>();
			all.Add(new CategoryAttribute(m_Category));
			all.Add(new DescriptionAttribute(m_Description));
			all.Add(new DefaultValueAttribute(m_DefaultValue));
			if(m_Attributes != null)
			{
				all.AddRange(m_Attributes);
			}
			return all.ToArray();
		}

		internal Type PropertyType { get{ return m_Type;} }
	}

	public class PropertySpecEventArgs : EventArgs
	{
		private PropertySpec m_Property;
		private object m_Value;

		public PropertySpecEventArgs(PropertySpec property, object value)
		{
			m_Property = property;
			m_Value = value;
		}

		public PropertySpec Property { get{ return m_Property;} }
		/// <summary>
		/// Settable so a GetValue handler can write its answer into the same object the bag reads
		/// after the event.
		/// </summary>
		public object Value { get{ return m_Value;} set{ m_Value = value;} }
	}

	/// <summary>
	/// An object whose properties are the specs added to it; their values are asked for and
	/// handed on through the GetValue and SetValue events.
	/// </summary>
	public class PropertyBag : ICustomTypeDescriptor
	{
		/// <summary>
		/// Callers add specs directly through Properties; a change shows the next time a grid asks
		/// for properties.
		/// </summary>
		private List<PropertySpec> m_Properties = new List<PropertySpec>();

		public event PropertySpecEventHandler GetValue;
		public event PropertySpecEventHandler SetValue;

		public List<PropertySpec> Properties { get{ return m_Properties;} }

		private object m_OnGetValue(PropertySpec spec)
		{
			// Value starts as null, so the row reads null when there is no handler or no handler
			// recognizes the spec; all handlers share this one object, and the last one to set
			// Value wins.
			PropertySpecEventArgs e = new PropertySpecEventArgs(spec, null);
			if(GetValue != null)
			{
				GetValue(this, e);
			}
			return e.Value;
		}

		private void m_OnSetValue(PropertySpec spec, object value)
		{
			// With no SetValue handler, a written value is dropped without error.
			if(SetValue != null)
			{
				SetValue(this, new PropertySpecEventArgs(spec, value));
			}
		}

		/// <summary>
		/// Describes one spec to a grid.
		/// </summary>
		private class PropertySpecDescriptor : PropertyDescriptor
		{
			private PropertyBag m_Bag;
			private PropertySpec m_Spec;

			public PropertySpecDescriptor(PropertySpec spec, PropertyBag bag)
				: base(spec.Name, spec.GetAllAttributes())
			{
				m_Bag = bag;
				m_Spec = spec;
			}

			public override Type ComponentType { get{ return typeof(PropertyBag);} }
			/// <summary>
			/// Reads the attributes passed to the base constructor, so only ReadOnlyAttribute.Yes
			/// in the spec's Attributes makes a row read-only.
			/// </summary>
			public override bool IsReadOnly { get{ return Attributes.Contains(ReadOnlyAttribute.Yes);} }
			public override Type PropertyType { get{ return m_Spec.PropertyType;} }
			public override bool CanResetValue(object component) { return false; }
			public override void ResetValue(object component) {}
			public override bool ShouldSerializeValue(object component) { return false; }
			public override object GetValue(object component) { return m_Bag.m_OnGetValue(m_Spec); }
			public override void SetValue(object component, object value) { m_Bag.m_OnSetValue(m_Spec, value); }
		}

		#region ICustomTypeDescriptor
		AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
		string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
		string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
		TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return null; }
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return ((ICustomTypeDescriptor)this).GetProperties(new Attribute[0]); }
		/// <summary>
		/// The bag itself is the component that every descriptor receives.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			List<PropertyDescriptor> descriptors = new List<PropertyDescriptor>();
			// New descriptors are built on every call, one per spec in list order; the attributes
			// argument does not filter them.
			foreach(PropertySpec spec in m_Properties)
			{
				descriptors.Add(new PropertySpecDescriptor(spec, this));
			}
			return new PropertyDescriptorCollection(descriptors.ToArray());
		}
		#endregion
	}
}
