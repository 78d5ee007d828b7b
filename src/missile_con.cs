/*
 * Empty component that menu_scene adds only to planes built with missiles.
 */
using System;
using UnityEngine;

[Serializable]
public class missile_con : MonoBehaviour
{
}
