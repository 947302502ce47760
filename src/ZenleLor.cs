/*
 * Exposes the app channel read from the framework manager, plus a quit routine. Quit hands
 * quitting to an IQuit component on the kit's game object when one exists, and otherwise calls
 * QuitGame.
 */
using UnityEngine;
using VELMENEX.DevKit;
using VELMENEX.DevKit.APP;
using BelviNia.TJAndroid.Tools;

public static class ZenleLor
{
    public interface IQuit
    {
        void Quit();
    }

    public static string channel
    {
        get
        {
            return KBI<VELMENEX.DevKit.APP.Manager>.instance.channel;
        }
    }

    public static void Quit()
    {
        ZenleLor.IQuit iq = TJDK.GO.GetComponent<ZenleLor.IQuit>();
        if (iq != null)
        {
            iq.Quit();
            return;
        }
        TJTools.Instance.QuitGame();
    }
}
