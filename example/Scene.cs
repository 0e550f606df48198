using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene as the editor would have: one object per script, named after its class (the
/// tab buttons of FB_menu_buttons_cs after their tabs), and every public reference field wired as
/// the inspector would, to one shared object per field name.
/// </summary>
public static class Scene
{
    static readonly string[] tab_buttons = { "Button_invite", "Button_send", "Button_request", "Button_highscores", "Button_like" };

    public static void Build()
    {
        new GameObject("MusicPlayer").AddComponent<AudioSource>();
        new GameObject("Tapjoy_Listener_INIT").AddComponent<TapjoySample_ES>();

        // Load_File_Array restores the save before the other scripts start.
        var scripts = new List<MonoBehaviour>();
        foreach (Type type in typeof(Stuff).Assembly.GetTypes()
            .Where(t => t.IsSubclassOf(typeof(MonoBehaviour)) && t != typeof(UILabel) && t != typeof(TapjoySample_ES))
            .OrderBy(t => t != typeof(Load_File_Array)).ThenBy(t => t.Name, StringComparer.Ordinal))
        {
            foreach (string name in type == typeof(FB_menu_buttons_cs) ? tab_buttons : new[] { type.Name })
            {
                scripts.Add((MonoBehaviour)new GameObject(name).AddComponent(type));
            }
        }
        GameObject.Find("ChaChing").AddComponent<AudioSource>();

        var shared = new Dictionary<string, GameObject>();
        GameObject Shared(string name)
        {
            if (!shared.ContainsKey(name)) { shared[name] = new GameObject(name); }
            return shared[name];
        }
        UILabel Label(string name)
        {
            return Shared(name).GetComponent<UILabel>() ?? Shared(name).AddComponent<UILabel>();
        }

        foreach (MonoBehaviour script in scripts)
        {
            foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                Type type = field.FieldType;
                if (type == typeof(GameObject)) { field.SetValue(script, Shared(field.Name)); }
                else if (type == typeof(UILabel)) { field.SetValue(script, Label(field.Name)); }
                else if (type == typeof(Texture2D)) { field.SetValue(script, new Texture2D()); }
                else if (type.IsSubclassOf(typeof(MonoBehaviour))) { field.SetValue(script, scripts.First(type.IsInstanceOfType)); }
                else if (type == typeof(UILabel[]))
                {
                    var labels = (UILabel[])field.GetValue(script);
                    for (int i = 0; i < labels.Length; i++) { labels[i] = Label(field.Name + "[" + i + "]"); }
                }
            }
        }
    }
}
