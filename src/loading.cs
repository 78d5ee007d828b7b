using System;
using UnityEngine;

[Serializable]
public class loading : MonoBehaviour
{
    // What the menu hands over to the loading scene, and what the loading scene hands back.
    public static int plane_id;
    public static bool gamestart;
    public static bool acefight;
    public static String levelname;
    public static int select_mission;
    public static int select_stage;
    public static int bosstype;
}
