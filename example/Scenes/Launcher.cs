// The launcher's scenes: scene 0 (LoadGameManager, which the Android host drives, with the main
// load's DownloadAssetBundle) and the scanner launcher "MainUI" (MainUIManager, not in the build
// list the code loads by index).
using UnityEngine;

public static partial class Scenes
{
    static partial void RegisterLauncher()
    {
        Host.RegisterScene(0, "Launcher", BuildLauncher);
        Host.RegisterScene(-1, "MainUI", BuildMainUI);
        // The asset the main load's "gameui" bundle holds in every game's list (a blank placeholder).
        Host.Prefab("gameui", go => { });
    }

    static void BuildLauncher()
    {
        MainCamera();
        var root = Obj("UI Root");
        // Game n's panel (shown when it opens) and its picture, filled as its scene loads.
        var panels = new UIPanel[8];
        var fills = new UITexture[8];
        var logos = new Texture2D[8];
        for (int i = 0; i < 8; i++)
        {
            panels[i] = Child<UIPanel>(root, "Panel" + (i + 1), p => p.alpha = 0);
            logos[i] = Blank("logo" + (i + 1));
            int n = i;
            fills[i] = Child<UITexture>(panels[i].gameObject, "Fill" + (i + 1), u => u.mainTexture = logos[n]);
        }
        // The download bars DownloadAssetBundle1 finds for games 1 (space) and 2 (monster hunt).
        Child<UISlider>(root, "tkBar", s => s.value = 0);
        Child<UISlider>(root, "msBar", s => s.value = 0);
        var loadUI = Obj("LoadUI", root, active: false);
        var loadFill = Child<UITexture>(loadUI, "LoadFill", u => u.fillAmount = 0);
        Obj("LoadGameManager").Add<LoadGameManager>(m =>
        {
            m.uiPanel = panels;
            m.usList = fills;
            m.allLogo = logos;
            m.loadUI = loadUI;
            m.us = loadFill;
        });
        // The main load: a DownloadAssetBundle1 (a prefab the launcher instantiates) per game.
        var main = Host.Prefab("MainLoad", go => go.Add<DownloadAssetBundle1>(d =>
        {
            d.loadType = DownloadAssetBundle1.LOADTYPE.主加载;
            d.serverAddress = Player.ServerAddress;
        }));
        var download = Obj("DownloadAssetBundle");
        download.Add<AudioSource>();
        download.Add<DownloadAssetBundle>(d =>
        {
            d.downloadID_type = 1;
            d.creatBundle = main.GetComponent<DownloadAssetBundle1>();
            d.serverAddress = Player.ServerAddress;
        });
    }

    static void BuildMainUI()
    {
        MainCamera();
        var root = Obj("UI Root");
        Child<UILabel>(root, "ab");
        var loadUI = Obj("LoadUI", root, active: false);
        var slider = Child<UISlider>(loadUI, "Slider", s => s.value = 0);
        Obj("MainUIManager").Add<MainUIManager>(m => { m.loadUI = loadUI; m.us = slider; });
    }
}
