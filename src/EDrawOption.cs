/*
 * How a gacha draw is paid for: with coins, by the free timer, or as the extra reward of a full
 * charge bar.
 */
public enum EDrawOption
{
    Consumption,
    TimerFree,
    ExtraReward
}
