/*
 * The gacha charge bar. Each Charging call adds to the fill of the Fill image; once it reaches 1
 * ChargeFull is set, and the prize popup turns that into an extra draw. ResetChargeBar empties it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChargeBar : MonoBehaviour
{
    public Image Fill;

    [HideInInspector]
    public bool ChargeFull;

    public void Charging(float amount)
    {
        Fill.fillAmount += amount;
        if (Fill.fillAmount >= 1)
        {
            ChargeFull = true;
        }
    }

    public void ResetChargeBar()
    {
        Fill.fillAmount = 0;
    }
}
