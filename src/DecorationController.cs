/*
 * Singleton that spawns decoration sprites under per-slot parents at small random offsets and
 * clears them all on request. index picks both the prefab and the parent, so the two arrays must
 * line up. A running counter gives each new decoration a higher sorting order, so later ones draw
 * on top, except slot 3, which always sorts at 0. ClearDecoration destroys every child and resets
 * the counter to 1.
 */
using System;
using UnityEngine;

public class DecorationController : MonoBehaviour
{
    public static DecorationController Instance;

    private int counter = 1;

    public GameObject[] DecorationPrefabs;

    public Transform[] ParentTrans;

    private void Awake()
    {
        Instance = this;
    }

    public void SpawnDecoration(int index, Sprite sprite)
    {
        GameObject target = Instantiate(DecorationPrefabs[index], ParentTrans[index], false);

        target.transform.localPosition = SpawnRandomPos();

        target.GetComponent<SpriteRenderer>().sprite = sprite;
        if (index == 3)
        {
            target.GetComponent<SpriteRenderer>().sortingOrder = 0;
        }
        else
        {
            target.GetComponent<SpriteRenderer>().sortingOrder = counter;
            counter++;
        }
    }

    public void ClearDecoration()
    {
        foreach (Transform parent in ParentTrans)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Destroy(parent.GetChild(i).gameObject);
            }
        }

        counter = 1;
    }

    private Vector3 SpawnRandomPos()
    {
        // Each axis gets a local offset from 0 to 0.5.
        float x = UnityEngine.Random.Range(0f, 0.5f);
        float y = UnityEngine.Random.Range(0f, 0.5f);

        return new Vector3(x, y, 0);
    }
}
