/*
 * Kind of a sign-in reward: coins or a prop.
 */
public enum ESignItemCategory
{
    Money,
    Prop
}
