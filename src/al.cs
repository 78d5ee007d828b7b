using System;
using UnityEngine;

[Serializable]
public class al : MonoBehaviour
{
    // The player's planes, each an object holding a plane_sys and a plane_info.
    public GameObject[] player_all;
}
