/*
 * Routes GET_PROPERTY packets to a response class chosen by the property identifier in the
 * payload. Either AddResponseMap overload fills a map from property id to class info. GetResponse
 * then reads the first two payload bytes as that id, looks up the entry and delegates parsing to
 * it.
 */
namespace AlmeLix.Utilities
{
    using System.Collections.Generic;

    using AlmeLix.Core;
    using AlmeLix.Responses;

    internal class GetPropertyClassInfo : CommandIdentifierClassInfo
    {
        private Dictionary<int, CommandIdentifierClassInfo> _propertyMap;

        public GetPropertyClassInfo()
            :base((int)AlmeLix.Core.CommandIdentifier.GET_PROPERTY, null)
        {
            this._propertyMap = new Dictionary<int, CommandIdentifierClassInfo>();
        }

        public CommandIdentifierClassInfo GetClassInfo(ushort propertyIdentifier)
        {
            CommandIdentifierClassInfo classInfo;
            // When the id is not registered, TryGetValue leaves classInfo null, and that null is
            // returned.
            this._propertyMap.TryGetValue(propertyIdentifier, out classInfo);
            return classInfo;
        }

        public bool AddResponseMap(CommandIdentifierClassInfo classInfo)
        {
            if (classInfo == null)
                return false;
            // The first registration for an id wins; a duplicate returns false and leaves the
            // existing entry in place.
            if (this._propertyMap.ContainsKey(classInfo.CommandIdentifier))
                return false;

            // The entry's own CommandIdentifier serves as the property-id key.
            this._propertyMap[classInfo.CommandIdentifier] = classInfo;
            return true;
        }

        public bool AddResponseMap(int propertyIdentifier, System.Type responseType)
        {
            if (responseType == null)
                return false;
            if (this._propertyMap.ContainsKey(propertyIdentifier))
                return false;

            this._propertyMap[propertyIdentifier] = new CommandIdentifierClassInfo(propertyIdentifier, responseType);
            return true;
        }

        public override AlmeLixResponse GetResponse(AlmeLixPacket packet, bool async)
        {
            if (packet == null)
                return null;

            if (packet.Command != AlmeLix.Core.CommandIdentifier.GET_PROPERTY)
                return null;

            // Two payload bytes are needed to form the property id.
            if (packet.PayloadSize < 2)
                return null;

            ushort propertyIdentifier = AlmeLixPacket.MakeWord(packet.Data, packet.PayloadIndex);
            CommandIdentifierClassInfo classInfo = this.GetClassInfo(propertyIdentifier);
            if (classInfo == null)
                return null;

            // A wrong command, a short payload or an unknown id returns null before this point, so
            // only a mapped property reaches the delegated parse.
            return classInfo.GetResponse(packet, async);
        }
    }
}
