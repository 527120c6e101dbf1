using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;
using AlmeLix.Utilities;

namespace AlmeLix.Properties
{
	// Base class for all AlmeLix Properties
		// Specific property classes may override
		// a custom .Value property

	public class AlmeLixProperty : AlmeLixResponse
	{
		private PropertyIdentifier _property = PropertyIdentifier.Undefined;

		public PropertyIdentifier Property { get { return _property; } set { _property = value; } }

		public AlmeLixProperty ()
		{
		}

		public AlmeLixProperty (PropertyIdentifier property)
		{
			Property = property;
		}

		/// <summary>
		/// Derived classes return the size of a set request for their value type.
		/// </summary>
		public virtual int GetPacketSize (object val)
		{
			return 6; // This is the packet size of a get request -
			// Even for unrecognized properties
		}

		public virtual object GetValue()
		{
			return null;
		}

		/// <summary>
		/// Gets the property a failed get or set was about, from the first two bytes of the NACK
		/// info. Returns Undefined when there is no NACK, the failed command is something else, or
		/// the info is under 2 bytes.
		/// </summary>
		public static PropertyIdentifier GetPropertyIdentifier (NackResponse nack)
		{
			if (nack == null)
				return PropertyIdentifier.Undefined;

			CommandIdentifier failedCommand = nack.FailedCommand;

			if (failedCommand != CommandIdentifier.SET_PROPERTY &&
				failedCommand != CommandIdentifier.GET_PROPERTY)
					return PropertyIdentifier.Undefined;

			CByteArray nackInfo = nack.Info;

			if (nackInfo == null || nackInfo.Length < 2)
				return PropertyIdentifier.Undefined;

			return (PropertyIdentifier)AlmeLixPacket.MakeWord (nackInfo.Data, 0);
		}

		internal override bool Initialize (AlmeLixPacket packet, bool async)
		{
			// The base result is ignored, and a null packet throws on the next line.
			base.Initialize(packet, async);
			
			if (packet.PayloadSize < 2)
				return false;
			// The property ID is the word at data index 4.
			_property = (PropertyIdentifier)AlmeLixPacket.MakeWord (packet.Data, 4);

			return true;
		}

		internal virtual SetPropertyCommand BuildSetRequest(object args)
		{
			return null; // Overriden by most derived classes
		}
	
		internal virtual bool NotifySynchronousGetResponse (AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			return false; // Overriden by most derived classes
		}

		internal virtual bool NotifySynchronousSetResponse (AlmeLixCommand command, AlmeLixResponse response, IResponseHandler handler)
		{
			return false; // Overriden by most derived classes
		}

	}
}
