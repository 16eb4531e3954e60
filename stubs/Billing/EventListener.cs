// Stand-in for the billing SDK's callback holder (EventListener.Callback).
public class EventListener
{
    public delegate void Callback(object argument);
}
