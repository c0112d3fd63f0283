/*
 * Replays the stage from scripted input. Each line holds its keys for a rounded number of 1/60 s
 * frames, and each frame steps the engine and then the Director, which answers the animators'
 * triggers. A status line prints every 60 frames and once more at the end.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The start: plays the stage from standard input, one line a step: seconds, then the keys held
// for them (LeftArrow, RightArrow, Z jump, X attack, C spell). Frames are 1/60 s.
const float frame = 1f / 60f;

TempData.SetCheckPoint(0, 2, 0.5f);
TempData.SetStageBGM("stage0");
StageScene.Load();
Director director = new Director();
LevelManager level = StageScene.Current.levelManager;
int frames = 0;
string shown = "";

string line;
while ((line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // Hold replaces the whole held set, so a line with no key names releases every key.
    Input.Hold(words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
    // Rounds to whole frames: 0.25 s gives 15 frames, and 0.01 s gives 1.
    int steps = (int)Math.Round(float.Parse(words[0], CultureInfo.InvariantCulture) / frame);
    for (int i = 0; i < steps; i++)
    {
        Engine.Step(frame);
        director.Step();
        if (++frames % 60 == 0) Print();
    }
}
// Prints the final state unless the last frame fell on a whole second and was already printed.
if (frames % 60 != 0) Print();

void Print()
{
    string text = $"{Time.time,5:0.0}s";
    if (level.player)
    {
        PlayerControl player = level.player.GetComponent<PlayerControl>();
        text += $"  player {player.transform.position} health {player.CurrentHealth} energy {player.playerWeapon.value}";
    }
    AIAvdol boss = UnityEngine.Object.FindObjectOfType<AIAvdol>();
    if (boss) text += $"  boss {boss.transform.position} health {boss.CurrentHealth}";
    Console.WriteLine(text);

    string screen = level.animWinUI.triggers.Contains("on") ? "WIN" : level.animLoseUI.triggers.Contains("on") ? "LOSE" : "";
    // Keeps the last screen in shown, so the message prints only when the screen changes.
    if (screen != shown) Console.WriteLine($"  {screen} screen shows");
    shown = screen;
}
