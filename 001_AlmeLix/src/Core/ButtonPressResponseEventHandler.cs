/*
 * Callback signature taking a sender and ButtonPressResponseEventArgs.
 */
using AlmeLix.Responses;

namespace AlmeLix.Core
{
    public delegate void ButtonPressResponseEventHandler(object sender, ButtonPressResponseEventArgs e);
}
