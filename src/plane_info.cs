/*
 * Holds a plane's maximum hit points, which menu_scene sets from its gun count.
 */
using System;
using UnityEngine;

[Serializable]
public class plane_info : MonoBehaviour
{
    public float max_hp;
}
