/*
 * Pairs a numeric command identifier with a response type and turns packets into responses of that
 * type. It creates each instance by reflection through the type's parameterless constructor.
 * GetResponse creates the instance, lets it initialize itself from the packet, then records
 * whether the packet arrived asynchronously.
 */
using System;
using System.Reflection;

using AlmeLix.Core;
using AlmeLix.Responses;

namespace AlmeLix.Utilities
{
    class CommandIdentifierClassInfo
    {
        private int _commandIdentifier;
        public int CommandIdentifier
        {
            get { return _commandIdentifier; }
            set { _commandIdentifier = value; }
        }

        private Type _classInfo;
        public Type ClassInfo
        {
            get { return _classInfo; }
            set { _classInfo = value; }
        }

        /// <summary>
        /// The class must derive from AlmeLixResponse, or response is null and the next call throws.
        /// </summary>
        public virtual AlmeLixResponse GetResponse(AlmeLixPacket packet, bool async)
        {
            AlmeLixResponse response = CreateInstance() as AlmeLixResponse;
            // The Initialize result is discarded, so a response whose parse failed is still
            // returned.
            response.Initialize(packet, async);
            response.Async = async;
            return response;
        }

        public CommandIdentifierClassInfo(int commandIdentifier, Type responseType)
        {
            CommandIdentifier = commandIdentifier;
            ClassInfo = responseType;
        }

        public object CreateInstance()
        {
            if (_classInfo == null)
            {
                // No type set means no instance is created.
                return null;
            }
            // The type must have a public parameterless constructor, the only kind this
            // GetConstructor call finds.
            ConstructorInfo info = _classInfo.GetConstructor(new Type[0]);
            return info.Invoke(null);


        }
    }
}
