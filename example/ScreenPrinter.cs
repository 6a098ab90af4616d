using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Prints the screen once a second of game time: the time, state, shown score, heart icons,
/// progress, the player's position and the active panels.
/// </summary>
public class ScreenPrinter : MonoSingleton<ScreenPrinter>
{
    public UIManager uIManager;
    public GameObject[] panels;
    float _time;

    void Update()
    {
        var second = (int)_time;
        _time += Time.deltaTime;
        if ((int)_time > second)
        {
            Console.WriteLine(Line());
        }
    }

    public string Line()
    {
        var player = MonoSingleton<PlayerController>.Instance.transform.position;
        var active = string.Join("|", panels.Where(p => p.activeInHierarchy).Select(p => p.name));
        return FormattableString.Invariant($"{_time:0.0}s {MonoSingleton<GameManager>.Instance.state} score {uIManager.scoreNum.text} hearts {uIManager.health.transform.childCount} progress {uIManager.progress.value:0.00} player ({player.x:0.0}, {player.y:0.0}) {active}");
    }
}
