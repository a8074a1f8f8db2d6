using System;
using System.Globalization;
using System.Linq;
using MaterialUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tutorial's scene, as the scene file would hold it.
/// </summary>
public static class TutorialScene
{
    /// <summary>
    /// Builds the scene and activates it, so the panel gets Awake with its fields set.
    /// </summary>
    public static TutorialPanel Build()
    {
        var root = new GameObject("Tutorial");
        // The root stays inactive until the end of Build, so AddComponent sends the panel no Awake
        // before its fields are set; activating it wakes the root's behaviours and then its active
        // children, while the inactive screens are skipped.
        root.SetActive(false);
        var panel = root.AddComponent<TutorialPanel>();
        panel.screenManager = root.AddComponent<ScreenManager>();
        panel.screenManager.screens = Enumerable.Range(0, 4)
            .Select(i => Child(root, "Screen" + i, false).AddComponent<MaterialScreen>()).ToArray();
        panel.images = Enumerable.Range(1, 3).Select(i => Child(root, "Image" + i, true).AddComponent<Image>()).ToArray();
        panel.enSprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "en" + i }).ToArray();
        panel.jaSprites = Enumerable.Range(1, 3).Select(i => new Sprite { name = "ja" + i }).ToArray();
        panel.selectionBox = Child(root, "SelectionBox", true);
        root.SetActive(true);
        return panel;
    }

    static GameObject Child(GameObject parent, string name, bool active)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }
}

/// <summary>
/// Runs the tutorial in frames of 0.1 s, taps at the times given in seconds, and prints each change.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        var taps = args.Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToList();
        var panel = TutorialScene.Build();
        foreach (var image in panel.images)
            Console.WriteLine("{0}: {1}", image.gameObject.name, image.sprite.name);

        // The run lasts at least 10 s and one second past the last tap: taps at 3 and 12.5 give
        // 13.5. With no taps it gives 10, and DefaultIfEmpty keeps Max from throwing.
        var end = Math.Max(10, taps.DefaultIfEmpty(0).Max() + 1);
        string last = null;
        for (var frame = 1; frame * 0.1 <= end + 0.05; frame++)
        {
            Engine.Frame(0.1f);
            var time = frame * 0.1;
            // A tap counts in the one frame whose time lies in (time - 0.05, time + 0.05]: a tap
            // at 1.25 fires in frame 12 (1.2 s), and a tap at 0.05 s or earlier fires in none.
            foreach (var tap in taps.Where(t => t <= time + 0.05 && t > time - 0.05))
                panel.OnClick();
            var current = panel.screenManager.currentScreen;
            var state = string.Format("{0} {1}, selection box {2}", current.gameObject.name,
                current.gameObject.activeSelf ? "shown" : "hidden",
                panel.selectionBox.activeSelf ? "shown" : "hidden");
            if (state != last)
                Console.WriteLine("{0,4:0.0} s: {1}", time, state);
            last = state;
        }
    }
}
