/*
 * Forwards a click to target as a SendMessage call of func with values, ignoring a missing
 * receiver.
 */
using System;
using UnityEngine;

[Serializable]
public class ui_message : MonoBehaviour
{
    public GameObject target;
    public int values;
    public String func;


    public void OnClick()
    {
        target.SendMessage(func, values, SendMessageOptions.DontRequireReceiver);
    }

    public void Main()
    {
    }
}
