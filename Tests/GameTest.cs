using System;
using System.IO;
using Enums;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the start program builds, with its own PlayerPrefs file.
public abstract class GameTest : IDisposable
{
    protected Scene scene;
    readonly string prefs = Path.GetTempFileName();

    protected GameTest()
    {
        File.Delete(prefs);
        PlayerPrefs.path = prefs;
        StandInStore.testApprovesPurchases = false;
        Restart();
    }

    public void Dispose()
    {
        StandInStore.testApprovesPurchases = false;
        File.Delete(prefs);
    }

    // Quits the app (PlayerPrefs are written) and starts it again.
    protected void Restart()
    {
        if (scene != null) PlayerPrefs.Save();
        EngineStandIn.Reset();
        UnityEngine.Random.InitState(7);
        scene = Scene.Build();
        EngineStandIn.Step();
    }

    protected string Run(string command)
    {
        return Program.Execute(scene, command);
    }

    protected Node Cell(int x, int y)
    {
        return scene.generator.mapNodes[x, y];
    }

    // Fills the whole board but the given cells.
    protected void FillBut(params (int x, int y)[] free)
    {
        for (int y = 0; y < 14; y++)
        {
            for (int x = 0; x < 10; x++)
            {
                bool busy = Array.IndexOf(free, (x, y)) < 0;
                Cell(x, y).isBusy = busy;
                Cell(x, y).ChangeColor(busy ? ColorNode.RED : ColorNode.NONE);
            }
        }
    }

    // Puts these pieces in the tray; NONE leaves a slot empty.
    protected void Offer(params FigureForm[] forms)
    {
        for (int i = 0; i < 3; i++)
        {
            scene.groups[i].ClearForm(true);
            if (forms[i] != FigureForm.NONE) scene.groups[i].InitFigure(forms[i]);
        }
        EngineStandIn.Wait(1f);
    }
}
