/*
 * Empty component that menu_scene adds only when a plane is built with sniper set.
 */
using System;
using UnityEngine;

[Serializable]
public class sniper_sys : MonoBehaviour
{
}
