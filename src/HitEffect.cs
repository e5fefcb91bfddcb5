/*
 * Data for hit effects: named effect prefabs, and where a hit landed.
 */
using UnityEngine;

[System.Serializable]
public class HitEffect
{
    public string hitName;
    public GameObject hitPrefab;
}

public class HitEffectInfo
{
    public string hitName;
    public Vector3 position;
    public Quaternion rotation;
}
