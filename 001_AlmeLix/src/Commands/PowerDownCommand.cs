using AlmeLix.Core;
using AlmeLix.Properties;

namespace AlmeLix.Commands
{
    internal class PowerDownCommand : SimpleCommand
    {
        public PowerDownCommand()
            : base(CommandIdentifier.POWER_DOWN)
        {
        }

        /// <summary>
        /// IResponseHandler has no callback for a power down, so no handler method is called.
        /// </summary>
        internal override bool NotifyResponse(IResponseHandler handler, PropertyFactory factory)
        {
            return false;
        }
    }
}
