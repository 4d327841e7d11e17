/*
 * Render turns the active scene into lines of text. A header gives frame, time and scene name.
 * Then each active root that isn't a canvas gets a line with its world position and the last
 * trigger of the first Animator under it. After that come canvas texts and icons, the fader color,
 * and the dialog when it is open. Click walks the active scene's roots for the first active button
 * matching a name and hands it to EventSystem.Click.
 */
using System.Collections.Generic;
using System.Text;
using Bralerix;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The screen as text, one item a line, and the pointer: clicks a button by name or label.
/// </summary>
public static class Screen
{
    public static string Render()
    {
        var screen = new StringBuilder();
        Scene scene = SceneManager.GetActiveScene();
        // The header line carries time with two decimals.
        screen.AppendLine($"frame {Time.frameCount} time {Time.time:F2} scene {scene.name}");

        var canvases = new List<GameObject>();
        foreach (GameObject root in scene.GetRootGameObjects())
        {
            // Roots switched off with activeSelf are left out; canvases are listed after the other
            // roots.
            if (!root.activeSelf)
            {
                continue;
            }
            if (root.GetComponent<Canvas>())
            {
                canvases.Add(root);
                continue;
            }
            screen.Append($"  {root.name} {Format(root.transform.position)}");
            Animator animator = root.GetComponentInChildren<Animator>();
            if (animator && !string.IsNullOrEmpty(animator.LastTrigger))
            {
                screen.Append(" anim " + animator.LastTrigger);
            }
            screen.AppendLine();
        }

        foreach (GameObject canvas in canvases)
        {
            foreach (Text text in canvas.GetComponentsInChildren<Text>())
            {
                // The dialog's texts show on its own line below.
                if (text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text) && !text.GetComponentInParent<PopupDialog>())
                {
                    // Text under a button prints as "button LABEL", and any other text prints as
                    // "text NAME: TEXT". Empty texts never print, so blank labels stay off the
                    // screen.
                    string item = text.GetComponentInParent<Button>() ? "button" : "text " + text.gameObject.name + ":";
                    screen.AppendLine($"  {item} {Escape(text.text)}");
                }
            }
            foreach (Image image in canvas.GetComponentsInChildren<Image>())
            {
                if (image.isActiveAndEnabled && !image.GetComponent<CanvasFader>())
                {
                    screen.AppendLine("  icon " + image.gameObject.name);
                }
            }
        }

        if (CanvasFader.Instance)
        {
            Color color = CanvasFader.Instance._image.color;
            screen.AppendLine($"  fader ({color.r:F2}, {color.g:F2}, {color.b:F2}, {color.a:F2})");
        }

        PopupDialog dialog = Scenes.Dialog;
        // The dialog is printed only while its panel is active, and each option is added in
        // brackets only when that button is active.
        if (dialog && dialog._panel.activeInHierarchy)
        {
            screen.Append($"  dialog \"{Escape(dialog._title.text)}\" \"{Escape(dialog._message.text)}\"");
            if (dialog._option1.gameObject.activeInHierarchy)
            {
                screen.Append($" [{dialog._option1Label.text}]");
            }
            if (dialog._option2.gameObject.activeInHierarchy)
            {
                screen.Append($" [{dialog._option2Label.text}]");
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }

    /// <summary>
    /// Clicks the active button whose object name or label text is name.
    /// </summary>
    public static bool Click(string name)
    {
        foreach (GameObject root in SceneManager.GetActiveScene().GetRootGameObjects())
        {
            foreach (Button button in root.GetComponentsInChildren<Button>())
            {
                Text label = button.GetComponentInChildren<Text>();
                // The label is the first Text under the button. Inactive buttons never match, and
                // the first match in root order wins.
                if (button.gameObject.activeInHierarchy && (button.gameObject.name == name || (label && label.text == name)))
                {
                    return EventSystem.Click(button.gameObject);
                }
            }
        }
        // No active button matched; Program then prints "no button".
        return false;
    }

    private static string Format(Vector3 v)
    {
        return $"({v.x:F2}, {v.y:F2}, {v.z:F2})";
    }

    private static string Escape(string text)
    {
        // Newlines become a literal \n, so every item stays on one line.
        return text.Replace("\n", "\\n");
    }
}
