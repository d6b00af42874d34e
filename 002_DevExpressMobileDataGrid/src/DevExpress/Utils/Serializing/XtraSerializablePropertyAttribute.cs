using System;

namespace DevExpress.Utils.Serializing {
	/// <summary>
	/// Marks a property as part of an object's saved layout.
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class XtraSerializablePropertyAttribute : Attribute {
	}
}
