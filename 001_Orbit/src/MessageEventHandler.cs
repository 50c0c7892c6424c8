/*
 * Handler signature for events that carry a MessageEventArgs, such as Error.
 */
namespace Orbit
{
    public delegate void MessageEventHandler(object sender, MessageEventArgs e);
}
