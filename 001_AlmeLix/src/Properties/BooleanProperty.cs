using System;
using AlmeLix.Core;
using AlmeLix.Commands;
using AlmeLix.Responses;

namespace AlmeLix.Properties
{
	// Base class for all property classes with
		// a boolean value representation

	// Derived from ByteProperty, as there is no
		// actual boolean property, but some properties
		// are binary, 0 / 1 representations

	public class BooleanProperty : ByteProperty
	{
		public BooleanProperty (PropertyIdentifier property)
			: base(property)
		{
		}

		/// <summary>
		/// Any nonzero byte reads as true.
		/// </summary>
		public bool BooleanValue
		{
			get
			{
				return System.Convert.ToBoolean(Value);
			}
		}

		public override object GetValue()
		{
			return BooleanValue;
		}

	
		internal override SetPropertyCommand BuildSetRequest (object args)
		{
			bool boolVal = Convert.ToBoolean (args);
			// Always sends 0 or 1.
			byte byteVal = System.Convert.ToByte (boolVal);
			
			return new SetPropertyCommand (Property, new byte[] {byteVal});
		}
	}
}
