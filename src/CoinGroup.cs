/*
 * Lives on the Canvas. SpawnFlyingCoin spawns CoinCount coins around the middle of the Canvas and
 * flies them to CoinBox, destroying each one as it arrives. When the last coin of that batch has
 * arrived, the OnGetAllCoin set before the call runs once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class CoinGroup : MonoBehaviour
{
    public Transform CoinBox;
    public GameObject CoinPrefab;
    public int CoinCount = 5;
    public float FlySpeed = 2000;

    public UnityAction OnGetAllCoin;

    public void SpawnFlyingCoin()
    {
        StartCoroutine(FlyToCoinBox(OnGetAllCoin));
    }

    private IEnumerator FlyToCoinBox(UnityAction onGetAllCoin)
    {
        List<Transform> coins = new List<Transform>();
        for (int i = 0; i < CoinCount; i++)
        {
            Transform coin = Instantiate(CoinPrefab, transform, false).transform;
            coin.localPosition = new Vector3(Random.Range(-100f, 100f), Random.Range(-100f, 100f), 0);
            coins.Add(coin);
        }

        while (coins.Count > 0)
        {
            yield return null;
            for (int i = coins.Count - 1; i >= 0; i--)
            {
                coins[i].position = Vector3.MoveTowards(coins[i].position, CoinBox.position, FlySpeed * Time.deltaTime);
                if (coins[i].position == CoinBox.position)
                {
                    Destroy(coins[i].gameObject);
                    coins.RemoveAt(i);
                }
            }
        }

        onGetAllCoin();
    }
}
