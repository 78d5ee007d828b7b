using System;
using UnityEngine;

// Loads the menu scene, runs its frames and takes the player's commands from standard input:
// "<handler> [n]" clicks a button, "wait <seconds>", "show", "video" (the shown video watched to the end).
GameObject menu = menu_scene.build();
ui_message button = new GameObject("button").AddComponent<ui_message>();
button.target = menu;
Time.Advance(Time.deltaTime);
string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    if (words[0] == "wait") Time.Advance(double.Parse(words[1]));
    else if (words[0] == "show") menu_scene.show();
    else if (words[0] == "video") AdVedioCallBack.Instance.VideoFinished();
    else
    {
        button.func = words[0];
        button.values = words.Length > 1 ? int.Parse(words[1]) : 0;
        button.OnClick();
        if (words[0] == "ui_quit") break;
        Time.Advance(Time.deltaTime);
    }
}
