using System;
using UnityEngine;

[Serializable]
public class machinegun_sys : MonoBehaviour
{
    // One fire point a gun.
    public GameObject[] weapon_fire;
}
