using AlmeLix.Core;
using AlmeLix.Properties;
using AlmeLix.Responses;

namespace AlmeLix.Commands
{
    /// <summary>
    /// SET_PROPERTY: [8, size, idHi, idLo, value..., cs]; the reader answers [8, 0, 2, idHi, idLo,
    /// cs].
    /// </summary>
    internal class SetPropertyCommand : AlmeLixCommand
    {
        private PropertyIdentifier _property;

        public SetPropertyCommand(PropertyIdentifier property, byte[] value)
            : base(CommandIdentifier.SET_PROPERTY, 6 + value.Length)
        {
            _property = property;
            GetWord((ushort)property, Data, PayloadIndex);
            System.Array.Copy(value, 0, Data, PayloadIndex + 2, value.Length);
            ComputePayloadSizeAndChecksum();
        }

        /// <summary>
        /// A reply answers this command only when it names the same property.
        /// </summary>
        public override bool IsValidResponse(AlmeLixResponse response)
        {
            return base.IsValidResponse(response) && GetPropertyCommand.PropertyOf(response) == _property;
        }

        /// <summary>
        /// The property being set hands the reply, or the NACK, to its Set callbacks.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            AlmeLixProperty property = factory.GetProperty(_property);
            if (property == null)
                return false;
            return property.NotifySynchronousSetResponse(this, Response, handler);
        }
    }
}
