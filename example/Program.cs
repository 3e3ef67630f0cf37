/*
 * Runs the level from text input: it builds and populates the level once, then turns each input
 * line into held keys, a mouse position and a step count. It presses every held KeyCode and
 * releases all others, advances the engine and prints a status line, until input ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds the level, then plays it on standard input, one line a turn: key names to hold
/// (e.g. "D Mouse0"), "mouse=X,Y" to move the mouse, "xN" for N steps of 0.02 s. After each line it
/// prints a status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var level = new Level();
        level.Populate();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A fresh set each line, so any key not named on this line is released below.
            var held = new HashSet<KeyCode>();
            // Without an xN word the line advances one step of 0.02 s.
            int steps = 1;
            foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                if (word.StartsWith("mouse="))
                {
                    // Parsed with the invariant culture, so mouse=320.5,200 uses a dot as the
                    // decimal point; the position stays until another mouse word.
                    float[] xy = word.Substring(6).Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                }
                else if (word.StartsWith("x") && int.TryParse(word.Substring(1), out int count))
                    steps = count;
                else if (Enum.TryParse(word, out KeyCode key))
                    held.Add(key);
                else
                    Console.WriteLine("unknown: " + word);
            }
            // Every KeyCode is pressed or released on each line, so the held state matches exactly
            // the words given.
            foreach (KeyCode key in Enum.GetValues<KeyCode>())
            {
                if (held.Contains(key))
                    Input.Press(key);
                else
                    Input.Release(key);
            }
            Level.Steps(steps);
            Console.WriteLine(Status(level));
        }
    }

    static string Status(Level _level)
    {
        string status = $"t={Time.time:0.00}";
        // Unity's bool conversion also treats a destroyed player as missing.
        GameObject character = _level.player ? _level.Holdings.currentCharacter : null;
        if (character)
        {
            PlayerBehaviour behaviour = character.GetComponent<PlayerBehaviour>();
            status += $" {character.name} at {(Vector2)character.transform.position} health {behaviour.health} mana {behaviour.mana} money {_level.Holdings.money}";
        }
        if (_level.waveText)
            status += " | " + _level.waveText.text;
        // Counts Enemy and EnemyBoss objects with health above 0; templates under Prefabs are not
        // found, since FindGameObjectsWithTag returns only active objects.
        int alive = GameObject.FindGameObjectsWithTag("Enemy").Concat(GameObject.FindGameObjectsWithTag("EnemyBoss")).Count(e => e.GetComponent<Actor>().health > 0);
        return status + $" | enemies alive {alive} | scene {SceneManager.GetActiveScene().name}";
    }
}
