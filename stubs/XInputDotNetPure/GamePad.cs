// A stand-in for XInputDotNetPure (XInput pad rumble): a device, so it does nothing.
namespace XInputDotNetPure
{
    public enum PlayerIndex { One, Two, Three, Four }
    public static class GamePad
    {
        public static void SetVibration(PlayerIndex a_playerIndex, float a_leftMotor, float a_rightMotor) { }
    }
}
