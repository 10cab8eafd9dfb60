// The start: does the engine host's part. It loads "menu", then reads lines "N[, name[=value]]...",
// holds those inputs for N frames, and prints what the screen would show.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static void Main()
    {
        Scenes.Register();
        Application.LoadLevel("menu");
        Host.Step();
        Print();
        string line;
        while (!Host.quit && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(',');
            int frames;
            if (!int.TryParse(parts[0], out frames))
            {
                Console.WriteLine("usage: N[, name[=value]]...   e.g. 25, Horizontal=1, Jump");
                continue;
            }
            Host.input.Clear();
            for (int i = 1; i < parts.Length; i++)
            {
                string[] pair = parts[i].Split('=');
                Host.input[pair[0].Trim()] = pair.Length > 1 ? float.Parse(pair[1], CultureInfo.InvariantCulture) : 1;
            }
            for (int i = 0; i < frames && !Host.quit; i++)
            {
                Host.Step();
            }
            Print();
        }
    }

    /// <summary>
    /// Each active root object: name, position, children, renderer colour, and the shown texts.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("== " + Application.loadedLevelName);
        foreach (GameObject go in Host.objects)
        {
            if (go.transform.parent != null || !go.activeSelf) continue;
            int children = 0;
            foreach (Transform child in go.transform)
            {
                children++;
            }
            string row = go.name + " " + go.transform.position + " children " + children;
            if (go.renderer != null && go.renderer.enabled) row += " " + go.renderer.material.color;
            foreach (Text text in go.GetComponentsInChildren<Text>())
            {
                if (text.enabled && Shown(text.transform)) row += " \"" + text.text + "\"";
            }
            Console.WriteLine(row);
        }
    }

    static bool Shown(Transform transform)
    {
        Canvas canvas = transform.GetComponent<Canvas>();
        return canvas != null ? canvas.enabled : transform.parent != null && Shown(transform.parent);
    }
}
