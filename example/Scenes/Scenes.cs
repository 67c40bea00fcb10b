// Every scene the game loads by name, with the builder that makes what the scene would hold.
using UnityEngine;

public static class Scenes
{
    public static void RegisterAll()
    {
        Host.RegisterScene("Boot", BootScene.Build);
        Host.RegisterScene("Quality", QualityScene.Build);
        Host.RegisterScene("Game", GameScene.Build);
        Host.RegisterScene("UI_Camera", UICameraScene.Build);
        Host.RegisterScene("UI_MainMenu", MainMenuScene.Build);
        Host.RegisterScene("UI_GameBreak", GameBreakScene.Build);
        Host.RegisterScene("Select", SelectScene.Build);
        Host.RegisterScene("Ending", EndingScene.Build);
    }
}
