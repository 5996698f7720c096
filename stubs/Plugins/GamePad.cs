// Stand-in for the GamepadInput plug-in (namespace GamepadInput): the scripts only use its GamePad
// enums, to name the pad button, trigger, axis and pad index carried in their messages.
namespace GamepadInput
{
    public static class GamePad
    {
        // The first eight follow the pad's button order (the scripts' ButtonsManager_v2.Btn mirrors it);
        // None, "no button", comes after every real one.
        public enum Button { A, B, Y, X, RightShoulder, LeftShoulder, RightStick, LeftStick, Back, Start, None }

        public enum Trigger { LeftTrigger, RightTrigger, None }

        public enum Axis { LeftStick, RightStick, Dpad, None }

        // Any, then the pads numbered from one (the platform's pad 0 is One).
        public enum Index { Any, One, Two, Three, Four }
    }
}
