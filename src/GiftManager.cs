/*
 * Spawns a coin gift when its timer fires. OnTimerElapsed runs on a System.Timers thread and only
 * sets timeOut. Update picks the flag up on the main thread, stops the timer and, if
 * CanDisplayGift allows it, instantiates GiftPrefab under a random spawn point.
 */
using System;
using System.Timers;
using UnityEngine;

public class GiftManager : Singleton<GiftManager>
{
    public Transform[] SpawnPos;
    public GameObject GiftPrefab;
    public Timer SpawnTimer;

    bool timeOut;

    void Start()
    {
        SpawnTimer = new Timer(60000);
        SpawnTimer.Elapsed += OnTimerElapsed;
        SpawnTimer.Start();
    }

    void Update()
    {
        if (timeOut)
        {
            timeOut = false;
            SpawnTimer.Stop();
            if (GameManager.Instance.CanDisplayGift)
            {
                SpawnCoinGift();
            }
        }
    }

    void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
        timeOut = true;
    }

    void SpawnCoinGift()
    {
        var pos = SpawnPos[UnityEngine.Random.Range(0, SpawnPos.Length)];
        Instantiate(GiftPrefab, pos);
    }
}
