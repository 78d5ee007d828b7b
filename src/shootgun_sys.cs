/*
 * Empty component that menu_scene adds only when a plane is built with shootgun set.
 */
using System;
using UnityEngine;

[Serializable]
public class shootgun_sys : MonoBehaviour
{
}
