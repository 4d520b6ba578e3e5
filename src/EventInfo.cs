// A running event; Discount[i] scales what the event's i-th entry costs.
public class EventInfo
{
    public float[] Discount = new float[0];
}
