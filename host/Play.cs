// What the Unity player does around the game: boots the first scene, runs frames, prints the screen
// as text and turns a player's commands into clicks. Program.cs and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Play
{
    /// <summary>Boots the game with its prefs in the given folder and runs its first seconds.</summary>
    public static void Start(string dataPath)
    {
        if (dataPath != null)
            Application.persistentDataPath = dataPath;
        Scenes.Register();
        Engine.Boot("Boot");
        Wait(1f);
    }

    public static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    /// <summary>Clicks the active object of that name: its button or toggle, else its collider's
    /// mouse messages, as a tap does. Answers false when nothing there takes the click.</summary>
    public static bool Click(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null)
            return false;
        Button button = target.GetComponent<Button>();
        Toggle toggle = target.GetComponent<Toggle>();
        if (button != null || toggle != null)
        {
            Selectable control = (Selectable)button ?? toggle;
            if (!control.IsActive() || !control.IsInteractable())
                return false;
            // a left-button tap, as the event system hands it on
            PointerEventData tap = new PointerEventData(EventSystem.current);
            if (button != null)
                button.OnPointerClick(tap);
            else
                toggle.OnPointerClick(tap);
        }
        else if (target.GetComponent<Collider>() != null)
        {
            target.SendMessage("OnMouseDown");
            target.SendMessage("OnMouseUpAsButton");
        }
        else
        {
            return false;
        }
        Engine.Frame();
        return true;
    }

    /// <summary>Types into the active input field of that name, as a player's keys do: its change event follows.</summary>
    public static bool Type(string name, string text)
    {
        InputField field = Control<InputField>(name);
        if (field == null)
            return false;
        field.text = text;
        Engine.Frame();
        return true;
    }

    /// <summary>Moves the active slider of that name, as a player's drag does: its change event follows.</summary>
    public static bool Set(string name, float value)
    {
        Slider slider = Control<Slider>(name);
        if (slider == null)
            return false;
        slider.value = value;
        Engine.Frame();
        return true;
    }

    static T Control<T>(string name) where T : Selectable
    {
        T control = GameObject.Find(name)?.GetComponent<T>();
        return control != null && control.IsActive() && control.IsInteractable() ? control : null;
    }

    /// <summary>The screen as text: every active text and each card's shown sprite, in hierarchy order,
    /// then one line naming what can be tapped (the active, interactable buttons and toggles).</summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        List<string> taps = new List<string>();
        foreach (GameObject root in UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
            Print(root.transform, screen, taps);
        return screen.Append("Tap: ").AppendLine(string.Join(", ", taps)).ToString();
    }

    static void Print(Transform transform, StringBuilder screen, List<string> taps)
    {
        GameObject go = transform.gameObject;
        if (!go.activeInHierarchy)
            return;
        string text = null;
        TMP_Text tmp = go.GetComponent<TMP_Text>();
        TextMesh mesh = go.GetComponent<TextMesh>();
        Text uiText = go.GetComponent<Text>();
        Card card = go.GetComponent<Card>();
        if (tmp != null && tmp.enabled)
            text = tmp.text;
        else if (mesh != null)
            text = mesh.text;
        else if (uiText != null && uiText.enabled)
            text = uiText.text;
        else if (card != null)
            text = "[" + (go.GetComponent<SpriteRenderer>()?.sprite?.name ?? "no sprite") + "]";
        if (!string.IsNullOrWhiteSpace(text))
            screen.Append(go.name).Append(": ").AppendLine(text.Replace("\n", " / "));
        if (Array.Exists(go.GetComponents<Selectable>(), c => (c is Button || c is Toggle) && c.IsActive() && c.IsInteractable()))
            taps.Add(go.name);
        for (int i = 0; i < transform.childCount; i++)
            Print(transform.GetChild(i), screen, taps);
    }

    public static void Quit()
    {
        Engine.Quit();
    }
}
