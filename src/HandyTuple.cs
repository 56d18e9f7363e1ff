/*
 * A plain pair of two values.
 */
public class HandyTuple<T1, T2>
{
    public T1 Item1;
    public T2 Item2;

    public HandyTuple(T1 item1, T2 item2)
    {
        Item1 = item1;
        Item2 = item2;
    }
}
