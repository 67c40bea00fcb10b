/*
 * Turns a held button into a stream of repeated presses. StartPress reports the button down at
 * once. Each Tick, given the frame time, first waits out delaySeconds and then reports down once
 * per secondsPerInput. EndPress stops the stream, and IsDown returns the result of the latest
 * call.
 */
namespace Mod
{

    struct TurboConfig
    {
        public float secondsPerInput;
        public float delaySeconds;

        public static TurboConfig DEFAULT = new TurboConfig
        {
            secondsPerInput = 0.0958f,
            delaySeconds = 0.15f,
        };
    }

    class TurboStateMachine
    {
        private TurboConfig config;

        private bool isButtonPressed = false;
        private bool isDelay = false;
        private bool isTurboInputDown = false;

        private float timeSincePress = 0;
        private float timeSinceInput = 0;

        public TurboStateMachine(TurboConfig config)
        {
            this.config = config;
        }

        public void StartPress()
        {
            isButtonPressed = true;

            isDelay = true;

            isTurboInputDown = true;

            timeSincePress = 0;
            timeSinceInput = 0;
        }

        public void EndPress()
        {
            isButtonPressed = false;

            isTurboInputDown = false;
        }

        public void Tick(float deltaTime)
        {
            if (!isButtonPressed)
                return;

            timeSincePress += deltaTime;
            if (!isDelay)
                timeSinceInput += deltaTime;

            isTurboInputDown = UpdateTurboInput();
        }

        private bool UpdateTurboInput()
        {
            if (isDelay)
            {
                // The first Tick past the delay reports down and clears isDelay, so the repeat
                // timer starts counting from 0 on the next Tick.
                bool res = timeSincePress > config.delaySeconds;
                if (res) isDelay = false;
                return res;
            }
            else
            {
                bool res = timeSinceInput > config.secondsPerInput;
                // Subtracting rather than zeroing keeps the overshoot, so the average rate holds.
                // For example, with 0.1 seconds counted, 0.0042 carries into the next interval.
                if (res) timeSinceInput -= config.secondsPerInput;
                return res;
            }
        }

        public bool IsDown()
        {
            return isTurboInputDown;
        }
    }
}
