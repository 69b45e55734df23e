using System;
using UnityEngine;

/// <summary>
/// Starts the game as the engine would: lays out the scene, then runs frames and lets the game
/// print its log to standard output.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        EngineHost.Reset();
        GameScene.Load();
        EngineHost.Frames(30);
        Debug.Log("Example: GameApp ran " + Time.frameCount + " frames");
        return EngineHost.Exceptions.Count == 0 ? 0 : 1;
    }
}
