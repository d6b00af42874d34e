using System;
using System.Collections.Generic;

namespace DevExpress.Mobile.DataGrid.Internal {
	/// <summary>
	/// One accessor per object type and field name, made on first use. A missing member is
	/// remembered as null.
	/// </summary>
	public class PropertyAccessorCache {
		readonly Dictionary<Type, Dictionary<string, PropertyAccessor>> accessors = new Dictionary<Type, Dictionary<string, PropertyAccessor>>();
		public PropertyAccessor GetAccessor(Type objectType, string fieldName) {
			if(fieldName == null)
				return null;
			lock(accessors) {
				Dictionary<string, PropertyAccessor> typeAccessors;
				if(!accessors.TryGetValue(objectType, out typeAccessors)) {
					typeAccessors = new Dictionary<string, PropertyAccessor>();
					accessors[objectType] = typeAccessors;
				}
				PropertyAccessor accessor;
				if(!typeAccessors.TryGetValue(fieldName, out accessor)) {
					accessor = PropertyAccessor.Create(objectType, fieldName);
					typeAccessors[fieldName] = accessor;
				}
				return accessor;
			}
		}
	}
}
