/*
 * Holds a plane's damage, speed, energy and missile values and references to its weapon
 * components, all set by menu_scene.plane when it builds each plane.
 */
using System;
using UnityEngine;

[Serializable]
public class plane_sys : MonoBehaviour
{
    public float machinegun_damage;
    public float shootgun_damage;
    public float sniper_damage;
    public float plane_speed;
    public float plane_enegy_max;
    public float missile_damage;
    public int missile_count;
    // A weapon the plane lacks is left empty.
    public machinegun_sys machinegun_sys;
    public shootgun_sys shootgun_sys;
    public sniper_sys sniper_sys;
    public missile_con missile_con;
}
