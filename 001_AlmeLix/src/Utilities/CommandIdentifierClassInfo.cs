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
        /// The class must derive from AlmeLixResponse, or r is null and the next call throws.
        /// </summary>
        public virtual AlmeLixResponse GetResponse(AlmeLixPacket packet, bool async)
        {
            object o = CreateInstance();
            AlmeLixResponse r = o as AlmeLixResponse;
            r.Initialize(packet, async);
            // Async is set after Initialize, so it is overwritten whatever Initialize did with it.
            r.Async = async;
            return r;
        }

        public CommandIdentifierClassInfo(int commandIdentifier, Type classInfo)
        {
            CommandIdentifier = commandIdentifier;
            ClassInfo = classInfo;
        }

        public object CreateInstance()
        {
            if (_classInfo == null)
            {
                return null;
            }
            // The class needs a public constructor with no parameters, or info is null and Invoke
            // throws.
            ConstructorInfo info = _classInfo.GetConstructor(new Type[0]);
            object o = info.Invoke(null);
            return o;


        }
    }
}
