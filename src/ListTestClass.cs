/*
 * Fills a list with three new GameObjects, logs its count, destroys each one and nulls its slot,
 * then removes one slot and logs again.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListTestClass : MonoBehaviour
{

    private List<GameObject> go = new List<GameObject>();
    // Use this for initialization
    void Start()
    {

        go.Add(new GameObject());
        go.Add(new GameObject());
        go.Add(new GameObject());


        Debug.Log("count : " + go.Count);


        for (var i = 0; i < go.Count; i++)
        {
            Destroy(go[i].gameObject);
            go[i] = null;
        }

        // The list now holds three nulls, so RemoveAt only shortens it, giving a second count of
        // two.
        go.RemoveAt(2);
        Debug.Log("after count : " + go.Count);
    }

    // Update is called once per frame
    void Update()
    {

    }
}
