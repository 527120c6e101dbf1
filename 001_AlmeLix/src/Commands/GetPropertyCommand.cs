using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    /// <summary>
    /// GET_PROPERTY: [9, 0, 2, idHi, idLo, cs]. The reply is the property class registered for the
    /// id.
    /// </summary>
    internal class GetPropertyCommand : AlmeLixCommand
    {
        private PropertyIdentifier _property;

        public GetPropertyCommand(PropertyIdentifier property)
            : base(AlmeLixPacket.CreateUShortPacket(CommandIdentifier.GET_PROPERTY, (ushort)property))
        {
            _property = property;
        }

        /// <summary>
        /// The property a reply names: a property read, a set reply, or the id in a NACK's info.
        /// </summary>
        internal static PropertyIdentifier PropertyOf(AlmeLixResponse response)
        {
            NackResponse nack = response as NackResponse;
            if (nack != null)
                return AlmeLixProperty.GetPropertyIdentifier(nack);
            SetPropertyResponse set = response as SetPropertyResponse;
            if (set != null)
                return set.Property;
            AlmeLixProperty property = response as AlmeLixProperty;
            return property != null ? property.Property : PropertyIdentifier.Undefined;
        }

        /// <summary>
        /// A reply answers this command only when it names the same property.
        /// </summary>
        public override bool IsValidResponse(AlmeLixResponse response)
        {
            return base.IsValidResponse(response) && PropertyOf(response) == _property;
        }

        /// <summary>
        /// The property asked about hands the reply, or the NACK, to its Get callbacks.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            AlmeLixProperty property = factory.GetProperty(_property);
            if (property == null)
                return false;
            return property.NotifySynchronousGetResponse(this, Response, handler);
        }
    }
}
