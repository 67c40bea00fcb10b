/*
 * Builds the run's ModConfig from the launcher's saved options when it starts, and holds the turbo
 * state machine.
 */
using UnityEngine;

namespace Mod
{
    class ModManager : SingletonMonoBehaviour<ModManager>
    {
        public ModConfig config;

        public TurboStateMachine turboStateMachine { get; } = new TurboStateMachine(TurboConfig.DEFAULT);

        private LauncherSaveManager launcherSaveManager = LauncherSaveManager.Instance;

        private void Start()
        {
            // The options are copied into the config and any RANDOM choice is resolved there;
            // runInBackground is applied at once.
            config = new ModConfig(launcherSaveManager.saveData.rtaModOptions);
            Application.runInBackground = config.values.runInBackground;
        }
    }
}
