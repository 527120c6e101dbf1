/*
 * A GenericObjectCollection specialised to hold items of any object type.
 */
namespace AlmeLix.Collections
{
	internal class ObjectCollection : GenericObjectCollection<object>
	{
	};
}
