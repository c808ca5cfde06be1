/*
 * Handler signature for events that pass a sender and a Params object.
 */
namespace ParkingMania2.Events
{
    public delegate void ParamEventHandler(object sender, Params e);
}
