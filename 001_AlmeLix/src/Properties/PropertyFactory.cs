using AlmeLix.Commands;
using AlmeLix.Core;
using AlmeLix.Utilities;

namespace AlmeLix.Properties
{
	/// <summary>
	/// Builds the property classes registered in the shared property map, so properties registered
	/// after the factory was made are found too.
	/// </summary>
	internal class PropertyFactory
	{
		private GetPropertyClassInfo _properties;

		public PropertyFactory(GetPropertyClassInfo properties)
		{
			_properties = properties;
		}

		/// <summary>
		/// A new instance of the class registered for the id, or null for an id nobody registered.
		/// </summary>
		public AlmeLixProperty GetProperty(PropertyIdentifier property)
		{
			CommandIdentifierClassInfo classInfo = _properties.GetClassInfo((ushort)property);
			if (classInfo == null)
				return null;
			return classInfo.CreateInstance() as AlmeLixProperty;
		}

		/// <summary>
		/// The set request the registered property class builds from args, or null.
		/// </summary>
		public SetPropertyCommand BuildSetRequest(PropertyIdentifier property, object args)
		{
			AlmeLixProperty instance = GetProperty(property);
			if (instance == null)
				return null;
			return instance.BuildSetRequest(args);
		}
	}
}
