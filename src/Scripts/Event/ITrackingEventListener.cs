/*
 * Declares one generic callback that receives a tracking event's argument of any type.
 */
namespace Percent.Event {
    public interface ITrackingEventListener {
        void onTriggerTrackingEvent<T>(T arg);
    }
}
