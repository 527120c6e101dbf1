/*
 * A GenericObjectCollection of IDataHandler items, with no members of its own.
 */
using AlmeLix.Core;

namespace AlmeLix.Collections
{
	internal class DataHandlerCollection : GenericObjectCollection<IDataHandler>
	{
	}
}
