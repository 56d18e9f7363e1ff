/*
 * How an ObscurInteractor goes away when tapped: hidden or destroyed.
 */
public enum EFadeType
{
    Inactive,
    Destory
}
