// The host's part while the game runs: frames of 1/60 s, touches as a player makes them, and "look", the
// stand-in for the screen. The tests drive the game through the same calls.
using System.Collections.Generic;
using UnityEngine;

public static class Host
{
    public const float FrameTime = 1 / 60f;

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Mathf.CeilToInt(seconds / FrameTime - 0.001f) && !Engine.QuitRequested; i++)
            Engine.Frame(FrameTime);
    }

    /// <summary>A touch that begins and ends on the centre of the active object of that name.</summary>
    public static void Tap(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null)
            System.Console.WriteLine("nothing named " + name);
        else
            Tap(Camera.main.WorldToScreenPoint(go.transform.position));
    }

    /// <summary>A touch that begins and ends at a screen pixel: two frames.</summary>
    public static void Tap(Vector2 pixel)
    {
        Engine.Touch(pixel, TouchPhase.Began);
        Engine.Frame(FrameTime);
        Engine.Touch(pixel, TouchPhase.Ended);
        Engine.Frame(FrameTime);
    }

    /// <summary>A touch that begins at the centre of the screen and ends 20% of its height higher or lower.</summary>
    public static void Swipe(bool up)
    {
        Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Engine.Touch(start, TouchPhase.Began);
        Engine.Frame(FrameTime);
        Engine.Touch(new Vector2(start.x, start.y + (up ? .2f : -.2f) * Screen.height), TouchPhase.Ended);
        Engine.Frame(FrameTime);
    }

    /// <summary>One line an active object with an enabled renderer (only those whose name starts with the
    /// prefix): name, position, sprite or text, colour when not white, texture, animator values.</summary>
    public static List<string> Look(string prefix)
    {
        List<string> lines = new List<string>();
        foreach (GameObject go in Engine.Objects)
        {
            Renderer renderer = go.GetComponent<Renderer>();
            ParticleSystem particles = go.GetComponent<ParticleSystem>();
            if (!go.activeInHierarchy || renderer == null || !renderer.enabled || !go.name.StartsWith(prefix) || (particles != null && !particles.isPlaying))
                continue;
            string line = go.name + " " + go.transform.position;
            if (renderer is SpriteRenderer sr)
            {
                line += " " + (sr.sprite == null ? "(no sprite)" : sr.sprite.name);
                if (sr.color != Color.white) line += " " + sr.color;
            }
            if (go.GetComponent<TextMesh>() is TextMesh text) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
            MaterialPropertyBlock block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            if (block.GetTexture("_MainTex") is Texture texture) line += " " + texture.name;
            if (particles != null) line += " (playing)";
            if (go.GetComponent<Animator>() is Animator animator && animator.Describe() != "") line += " [" + animator.Describe() + "]";
            lines.Add(line);
        }
        return lines;
    }
}
