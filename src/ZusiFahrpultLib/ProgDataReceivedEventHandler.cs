/*
 * Handler signature for events that deliver decoded program data.
 */
namespace ZusiFahrpultLib
{
    public delegate void ProgDataReceivedEventHandler(object sender, ProgDataReceivedEventArgs e);
}
