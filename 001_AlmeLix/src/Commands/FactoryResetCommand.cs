/*
 * Asks the reader for a factory reset; the command carries only its identifier.
 */
using AlmeLix.Core;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
    internal class FactoryResetCommand : SimpleCommand
    {
        // Initiate the Factory Reset of the Reader
        public FactoryResetCommand() : base(CommandIdentifier.FACTORY_RESET)
        {
        }

        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            // No handler is ever notified, whatever the reply.
            return false;
        }
    }
}
